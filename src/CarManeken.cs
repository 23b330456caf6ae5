using UnityEngine;

/// <summary>
/// The dummy seated in the car.
/// </summary>
public class CarManeken : MonoBehaviour
{
    public GameObject Maneken;
}
