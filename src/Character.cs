using UnityEngine;

/// <summary>
/// The driver's ragdoll, ejected from the car.
/// </summary>
public class Character : MonoBehaviour
{
    public Rigidbody hips;
}
