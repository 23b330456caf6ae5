/// <summary>
/// Counts desert crashes: each object or trigger crash adds one to the shown count.
/// </summary>
public class DesertGameCntrl : CrashCounter
{
    public static DesertGameCntrl Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ObjectCrash()
    {
        AddCrash();
    }

    public void TriggerCrash()
    {
        AddCrash();
    }
}
