/*
 * Loads the saved "MusicVolume" value (default 20) into the slider on start and on every enable,
 * and passes slider changes to AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeSlider : MonoBehaviour {

	public Slider volumeSlider;

	void Start () {
        volumeSlider.value = PlayerPrefs.GetInt("MusicVolume", 20);
    }

    private void OnEnable()
    {
        volumeSlider.value = PlayerPrefs.GetInt("MusicVolume", 20);
    }

	public void SetMusicVolumeBySlider() {
		Debug.Log ("VolumeSlider value: "+volumeSlider.value+" VolumeSlider value/100: "+volumeSlider.value/100);
		AudioManager.Instance.SetVolume (volumeSlider.value);
		Debug.Log ("Music volume: "+SoundManager.GetMusicVolume());
	}
}
