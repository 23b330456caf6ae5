using UnityEngine;

/// <summary>
/// Moves the camera smoothly, frame by frame, to the target's position plus offset.
/// </summary>
public class CameraSlide : MonoBehaviour
{
    public static CameraSlide Instance;
    public Vector3 offset;
    // Share of the remaining distance covered per second of scaled time.
    public float speed = 2f;
    Transform target;

    void Awake()
    {
        Instance = this;
    }

    public void StartSlide(Transform slideTarget)
    {
        target = slideTarget;
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position += (target.position + offset - transform.position) * Mathf.Clamp(speed * Time.deltaTime, 0f, 1f);
        }
    }
}
