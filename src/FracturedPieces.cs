/*
 * Each time the object is enabled, it is destroyed one second later.
 */
using UnityEngine;
using System.Collections;

public class FracturedPieces : MonoBehaviour {

	void OnEnable()
	{
		StartCoroutine(DelayedSelfDestroy());
	}

	IEnumerator DelayedSelfDestroy()
	{
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
}
