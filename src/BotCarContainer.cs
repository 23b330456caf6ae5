using UnityEngine;

/// <summary>
/// Holds the bot's car.
/// </summary>
public class BotCarContainer : MonoBehaviour
{
    public static BotCarContainer Instance;
    public Transform currCar;

    void Awake()
    {
        Instance = this;
    }
}
