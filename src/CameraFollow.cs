using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    // Update is called once per frame
    void Update()
    {
        // With no target assigned the camera keeps its last rotation.
        if (target != null)
        {
            transform.LookAt(target);

        }
    }
}
