/*
 * Logs its name and reports each collision to the glass wall controller.
 */
using UnityEngine;

public class glassesCounter : MonoBehaviour {

    void OnCollisionEnter () 
	{
        Debug.Log(transform.name + "Destroyed");
        glassWallGameController.Instance.WallCrash();
	}
}
