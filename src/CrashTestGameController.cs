using UnityEngine;

/// <summary>
/// Scene controller for the wall crash test. impactBehaviour hands it the approach speed, the
/// level's result, and hides its controls when the driver is ejected.
/// </summary>
public class CrashTestGameController : MonoBehaviour
{
    public static CrashTestGameController Instance;
    public GameObject controls;
    public GameObject dashboard;
    public GameObject rangeSlider;
    public GameObject pauseBtn;
    float crashSpeed;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The approach speed in km/h. One higher than the saved best becomes the best that levelSelect
    /// reads.
    /// </summary>
    public float speed
    {
        get { return crashSpeed; }
        set
        {
            crashSpeed = value;
            if ((int)value > PlayerPrefs.GetInt("CrashTestWallMaxSpeed", 0))
            {
                PlayerPrefs.SetInt("CrashTestWallMaxSpeed", (int)value);
            }
        }
    }
}
