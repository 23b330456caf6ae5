/*
 * Reports every collision on this object to the walls controller.
 */
using UnityEngine;

public class GarageWallHit : MonoBehaviour {

	void OnCollisionEnter () 
	{
		WallsController.Instance.WallDestructed();
	}
}
