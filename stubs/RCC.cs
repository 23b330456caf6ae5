// Stand-in for the car-physics package (the RCC_* classes): only the members that the game's
// scripts call. It moves no car: the host sets a car's speed and position as physics would.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, CINEMATIC, TOP }

    public CameraMode cameraMode;

    public void ChangeCamera(CameraMode mode)
    {
        cameraMode = mode;
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    /// <summary>km/h</summary>
    public float speed;
    public bool canControl = true;
}

public class RCC_AICarController : MonoBehaviour { }

public class RCC_Settings
{
    public enum BehaviorType { Standard, Simulator }

    public static RCC_Settings Instance = new RCC_Settings();
    public BehaviorType behaviorType;
}

public class RCC_CustomizerExample : MonoBehaviour
{
    public void LoadStats()
    {
        Debug.Log("RCC_CustomizerExample: no saved car setup to load");
    }
}
