/*
 * Keeps one background-music object alive across scene loads and mutes or unmutes it every frame
 * from the stored "Sound" preference.
 */
using UnityEngine;
public class BGSound : MonoBehaviour
{
    public static BGSound Instance;
    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            // Starts the AudioSource on whichever object is named BGSound.
            GameObject.Find("BGSound").GetComponent<AudioSource>().Play();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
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
}
