/*
 * Destroys its own object destroyDelay seconds after Start runs.
 */
using UnityEngine;
using System.Collections;

public class BubbleManBubbleAutoDestroy : MonoBehaviour {
	
	public float destroyDelay;
	
	void Start () {
		StartCoroutine(killObject());
	}
	
	private IEnumerator killObject () {
		yield return new WaitForSeconds(destroyDelay);
		Destroy(gameObject);
	}
}
