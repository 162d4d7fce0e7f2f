using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Scene 0's menu: its buttons set the preferences GameController reads, and Play starts the game.
/// </summary>
public class MenuController : MonoBehaviour
{
    void Start()
    {
        // RestartGame sets Restart to 1 so that a new game with the same settings begins at once.
        if (PlayerPrefs.GetInt("Restart") == 1)
        {
            SceneManager.LoadScene(1);
        }
    }
    // 1 against the computer, 2 two players on one device, 3 online.
    public void SetMode(int mode)
    {
        PlayerPrefs.SetInt("Mode", mode);
    }
    public void SetDifficulty(int difficulty)
    {
        PlayerPrefs.SetInt("Difficulty", difficulty);
    }
    // Images count from 1.
    public void SetPlayerImage1(int image)
    {
        PlayerPrefs.SetInt("PlayerImage1", image);
    }
    public void SetPlayerImage2(int image)
    {
        PlayerPrefs.SetInt("PlayerImage2", image);
    }
    public void SoundButton()
    {
        PlayerPrefs.SetString("Sound", PlayerPrefs.GetString("Sound") == "On" ? "Off" : "On");
    }
    public void Play()
    {
        if (PlayerPrefs.GetInt("Mode") == 3)
        {
            MultiplayerController.Instance.StartMatchMaking();
        }
        else
        {
            SceneManager.LoadScene(1);
        }
    }
}
