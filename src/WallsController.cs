/// <summary>
/// Each destroyed wall adds one to the shown crash count.
/// </summary>
public class WallsController : CrashCounter
{
    public static WallsController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void WallDestructed()
    {
        AddCrash();
    }
}
