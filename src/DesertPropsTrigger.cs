/*
 * Ignores trigger entries for the first five seconds, then reports the first later entry to the
 * controller and destroys itself three seconds afterwards.
 */
using UnityEngine;
using System.Collections;
public class DesertPropsTrigger : MonoBehaviour
{
	bool triggered = true;

    void Start()
    {
		StartCoroutine(Untrigger());
	}
	
	IEnumerator Untrigger()
	{
		yield return new WaitForSeconds(5f);
		triggered = false;
	}
	
    void OnTriggerEnter()
    {
		if(!triggered)
		{
			// Sets the flag back to true, so later entries are ignored.
			triggered = !triggered;
			Debug.Log(transform.name + "Destroyed");
			DesertGameCntrl.Instance.TriggerCrash();
			StartCoroutine(Clear());
		}
    }
	
	IEnumerator Clear()
	{
		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
	}
}
