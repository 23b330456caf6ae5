using UnityEngine;

public class checkPointTrigger : MonoBehaviour {

	void OnTriggerEnter (Collider other) {

        // The bot is enabled whenever anything enters while the counter is zero, player or not.
        if (CPController.Instance.CPCounter == 0)
            BotLoader.Instance.EnableBot();

        // if player
        if (other.GetComponentInParent<Transform>().tag == "Player") {

            // The last index is Length minus one, so with five checkpoints, index four ends the
            // course.
            if (CPController.Instance.CPCounter < CPController.Instance.CheckPoints.Length - 1) { // checl if we havent reached last cp

                CPController.Instance.NextCP(); // move cp to the next one

            } else { //if we did

                // UICAM is shown before LevelSelect runs.
                CPController.Instance.UICAM.SetActive (true);
                MenuManager.Instance.LevelSelect (); // back to menu
            }

        }
	}
}
