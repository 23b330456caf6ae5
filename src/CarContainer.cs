using UnityEngine;

/// <summary>
/// Holds the player's car.
/// </summary>
public class CarContainer : MonoBehaviour
{
    public static CarContainer Instance;
    public GameObject currCar;

    void Awake()
    {
        Instance = this;
    }
}
