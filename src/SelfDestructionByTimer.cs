/*
 * Destroys its game object AutoDestrTime seconds after each enable; the delay is editable in the
 * Inspector and defaults to one second.
 */
using UnityEngine;
using System.Collections;

public class SelfDestructionByTimer : MonoBehaviour 
{
	[SerializeField] private float AutoDestrTime = 1f;

	void OnEnable()
	{
		StartCoroutine(SelfDestrByTimer(AutoDestrTime));
	}

	private IEnumerator SelfDestrByTimer(float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
