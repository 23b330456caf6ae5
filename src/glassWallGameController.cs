/// <summary>
/// Each WallCrash call adds one to the shown crash count.
/// </summary>
public class glassWallGameController : CrashCounter
{
    public static glassWallGameController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void WallCrash()
    {
        AddCrash();
    }
}
