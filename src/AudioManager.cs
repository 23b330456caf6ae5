using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SoundManager.SetMusicVolume(PlayerPrefs.GetInt("MusicVolume", 20) / 100f);
    }

    /// <summary>
    /// Takes the raw slider value, 0 to 100, saves it for MusicVolumeSlider and sets the music to
    /// volume / 100.
    /// </summary>
    public void SetVolume(float volume)
    {
        PlayerPrefs.SetInt("MusicVolume", (int)volume);
        SoundManager.SetMusicVolume(volume / 100);
    }
}
