using UnityEngine;

public class ArrowScript : MonoBehaviour {

    // Use this for initialization
    void Awake () {
        // Starts hidden; something else must activate it before it points anywhere.
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void LateUpdate () {

        // Only turns toward the current checkpoint, which must be set once shown.
        if (enabled)
        {
            transform.rotation = Quaternion.LookRotation(CPController.Instance.currCP.position - transform.position);
        }
	}
}
