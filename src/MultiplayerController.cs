using System.Collections.Generic;
using System.Text;
using GooglePlayGames;
using UnityEngine.SceneManagement;
/// <summary>
/// Online play through the Play Games real-time room: matchmaking against one other player, the two
/// players' ids and names that GameController reads, and the messages between the two sides.
/// </summary>
public class MultiplayerController : RealTimeMultiplayerListener
{
    public static readonly MultiplayerController Instance = new MultiplayerController();

    public string firstPlayerId;
    public string secondPlayerId;
    public string MyName;
    public string OtherPlayerName;
    // The other player's last message; GameController handles it and sets it back to null.
    public string dataReceive;

    /// <summary>
    /// Called by the menu's play button in online mode; scene 1 loads once the room holds both players.
    /// </summary>
    public void StartMatchMaking()
    {
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(this);
    }
    public string GetMyParticipantId()
    {
        return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
    }
    public void SendMyUpdate(string text)
    {
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(Encoding.UTF8.GetBytes(text));
    }
    public void LeaveRoom()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }
    public void OnRoomConnected()
    {
        // Both sides list the participants in the same order, so they agree on who is first.
        List<Participant> players = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
        int me = players[0].ParticipantId == GetMyParticipantId() ? 0 : 1;
        firstPlayerId = players[0].ParticipantId;
        secondPlayerId = players[1].ParticipantId;
        MyName = players[me].DisplayName;
        OtherPlayerName = players[1 - me].DisplayName;
        SceneManager.LoadScene(1);
    }
    public void OnRealTimeMessageReceived(string senderId, byte[] data)
    {
        dataReceive = Encoding.UTF8.GetString(data);
    }
}
