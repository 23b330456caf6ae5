/*
 * Passes every collider entry into this trigger to the wall game controller.
 */
using UnityEngine;

public class preWalltrigger : MonoBehaviour {

	void OnTriggerEnter () {
		
		Debug.Log("car entered the trigger");
		ManyWallsCTGameController.Instance.WallCollision();
	}
}
