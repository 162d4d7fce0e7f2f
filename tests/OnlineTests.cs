/*
 * Plays online matches with both seats in one process. The game joins through the menu's mode 3,
 * while this class listens as the other seat through its own RealTimeMultiplayer named RIVAL. The
 * rival sends dice values and replay words as UTF-8 text, and heard records what the game sends
 * back. Each test gets a newly found loopback port in ROOM_PORT, and Dispose leaves the room from
 * both seats before restoring the console. Until and Send run frames with short sleeps so that
 * messages have time to cross.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Online play through the menu, MultiplayerController and GameController, with the room's other seat
/// played by the test.
/// </summary>
public class OnlineTests : Play, RealTimeMultiplayerListener
{
    private readonly RealTimeMultiplayer other = new RealTimeMultiplayer("RIVAL");
    private readonly List<string> heard = new List<string>();

    public OnlineTests()
    {
        // Port 0 makes the system pick a free port; its number is read, published in ROOM_PORT and
        // released so the room can bind it.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Environment.SetEnvironmentVariable("ROOM_PORT", ((IPEndPoint)free.LocalEndpoint).Port.ToString());
        free.Stop();
    }

    public override void Dispose()
    {
        other.LeaveRoom();
        MultiplayerController.Instance.LeaveRoom();
        base.Dispose();
    }

    public void OnRoomConnected()
    {
    }

    public void OnRealTimeMessageReceived(string senderId, byte[] data)
    {
        heard.Add(Encoding.UTF8.GetString(data));
    }

    // Runs frames, giving the messages time to cross, until done holds.
    private static void Until(Func<bool> done)
    {
        // Gives up after at most 400 frames, 20 s of game time, and then the assertion fails.
        for (int i = 0; i < 400 && !done(); i++)
        {
            Engine.Frame(Step);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    private static GameController Meet()
    {
        // Waits until the seats have met and the game scene exists, then runs one more frame
        // before using the controller.
        Until(() => GameObject.Find("GameController"));
        Run(Step);
        return GameObject.Find("GameController").GetComponent<GameController>();
    }

    // Sends as the other seat and runs a second of frames, the message's time to cross included.
    private void Send(string message)
    {
        other.SendMessageToAll(Encoding.UTF8.GetBytes(message));
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame(Step);
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void TwoSeatsMeetTakeTurnsAndReplayEachRoll()
    {
        MenuController menu = Menu();
        other.CreateQuickGame(this);
        menu.SetMode(3);
        menu.SetDifficulty(2);
        menu.Play();
        GameController game = Meet();
        string me = MultiplayerController.Instance.MyName;
        Assert.Equal((me, "RIVAL"), (Text("Player1Box/name"), Text("Player2Box/name")));
        Assert.NotEqual("RIVAL", me);
        // The board is difficulty 1 even though the menu chose 2.
        Assert.NotNull(GameObject.Find("Snake_Leader/Difficulty1"));
        Run(4);
        Assert.Equal("RIVAL's TURN", Text("playerTurn/text"));

        TapDice();
        // The rival's "hello" and 7 are ignored, and a tap on this seat's dice during the rival's
        // turn sends nothing, so neither piece moves and heard stays empty.
        Send("hello");
        Send("7");
        Run(3);
        AssertOn(game, game.Player1, 0, 0);
        AssertOn(game, game.Player2, 0, 0);
        Assert.Empty(heard);

        // The rival's valid 5 moves its piece and hands the turn to this seat.
        Send("5");
        Run(6);
        AssertOn(game, game.Player2, 3, 6);
        Assert.Equal(me + "'s TURN", Text("playerTurn/text"));
        // Any roll but a six passes the turn back; the value rolled reaches the rival as text and
        // shows as Player1's score.
        Seed(r => r[0] != 6);
        TapDice();
        Until(() => heard.Count == 1);
        Assert.Equal("" + game.diceVal, heard[0]);
        Run(6);
        Assert.Equal("" + game.diceVal, Text("Player1Box/score"));
        Assert.Equal("RIVAL's TURN", Text("playerTurn/text"));

        // Three sixes in a row: up the ladder at (4,7) and on to the finish.
        for (int i = 0; i < 3; i++)
        {
            Send("6");
            Run(6);
        }
        AssertOn(game, game.Player2, 0, 9);
        Assert.Equal("YOU LOST", WinText());
        // Losing online shows no interstitial.
        Assert.DoesNotContain("[ad] interstitial", Printed());
    }

    [Fact]
    public void AReplayRequestIsAnsweredYesOrNo()
    {
        MenuController menu = Menu();
        menu.SetMode(3);
        menu.Play();
        other.CreateQuickGame(this);
        GameController game = Meet();
        Run(4);
        Assert.Equal(MultiplayerController.Instance.MyName + "'s TURN", Text("playerTurn/text"));
        Begin(game, "MovePlayer", 6, game.Player1, 6, 9);
        Run(4);
        Assert.Equal("YOU WIN", WinText());

        // The rival's replay request opens the panel; answering Yes sends "yes" and closes the win
        // screen.
        Send("play again");
        Assert.NotNull(GameObject.Find("WinScreen/ReplayPanel"));
        game.Yes();
        Until(() => heard.Contains("yes"));
        Assert.Null(GameObject.Find("WinScreen"));
        game = GameObject.Find("GameController").GetComponent<GameController>();

        // Online, RestartGame first asks the rival. The controller survives until "yes" arrives,
        // and then the scene is rebuilt with a new controller.
        game.RestartGame();
        Until(() => heard.Contains("play again"));
        Assert.True(game);
        Send("yes");
        Assert.False(game);
        Assert.NotNull(GameObject.Find("GameController"));

        // A "no" sends this seat back to the menu and leaves Restart at 0.
        Send("no");
        Assert.Null(GameObject.Find("GameController"));
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Equal(0, PlayerPrefs.GetInt("Restart"));
    }
}
