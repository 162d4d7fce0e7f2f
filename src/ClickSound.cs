/*
 * Plays a click sound on demand and mutes it each frame unless the "Sound" preference is "On",
 * which Awake sets when the key has no value yet.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour
{
    void Awake()
    {
        if (PlayerPrefs.GetString("Sound") == string.Empty)
        {
            PlayerPrefs.SetString("Sound", "On");
        }
    }
    void Update()
    {
        if (PlayerPrefs.GetString("Sound") == "On")
        {
            gameObject.GetComponent<AudioSource>().mute = false;
        }
        else
        {
            gameObject.GetComponent<AudioSource>().mute = true;
        }
    }
    public void Audioplay()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }
}
