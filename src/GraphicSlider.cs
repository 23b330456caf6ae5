/*
 * Binds a UI slider to the engine quality level. On start it chooses level 0 for a first launch
 * and otherwise the current level, then shows its name and applies it.
 */
using UnityEngine;

public class GraphicSlider : MonoBehaviour {

    public int qualityLevel;
    public  UnityEngine.UI.Slider qualitySlider;
    public  UnityEngine.UI.Text qualityName;
    

    void Start () {
        if (PlayerPrefs.GetInt("FirstLaunch", 1) == 1)
        {
            qualitySlider.value = 0;
        }
        else
        {
            qualitySlider.value = QualitySettings.GetQualityLevel();
        }
        DisplayQualityName();
        ChangeQualityLevel();
        Debug.Log(qualityLevel);
    }
	
	public void ChangeQualityLevel()
    {
        // Skips the call when the level already matches; the false argument leaves expensive
        // changes such as anti-aliasing unapplied.
        if (QualitySettings.GetQualityLevel() != qualitySlider.value)
        {
            QualitySettings.SetQualityLevel((int)qualitySlider.value, false);
        }
    }

    public void DisplayQualityName()
    {
        // Only slider values 0, 1 and 2 have names; any other value leaves the text as it was.
        switch ((int)qualitySlider.value)
        {

            case 0:
                qualityName.text = "low";
                break;

            case 1:
                qualityName.text = "medium";
                break;

            case 2:
                qualityName.text = "high";
                break;
        }
    }

    void Update () {

	}
}
