/*
 * Adds one to the controller's crash count per collision, including repeat hits.
 */
using UnityEngine;

public class wallCounter : MonoBehaviour {

	void OnCollisionEnter () {
		
		ManyWallsCTGameController.Instance.CrashedWallsCount++;
	}
}
