/*
 * Logs its name and reports each collision to the desert game controller.
 */
using UnityEngine;
public class DesertProps : MonoBehaviour
{
    void OnCollisionEnter()
    {
        Debug.Log(transform.name + "Destroyed");
        DesertGameCntrl.Instance.ObjectCrash();
    }
}
