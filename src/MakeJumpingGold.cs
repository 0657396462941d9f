/*
 * Spawns gold copies one after another once startJumping is called. Each coroutine waits a random
 * 0.05 to 0.2 s, then creates an active copy under this object's parent with a random z rotation
 * up to 270 degrees and a scale of 0.5 to 1. It then starts the next one, until stopJumping ends
 * the chain.
 */
using UnityEngine;
using System.Collections;

public class MakeJumpingGold : MonoBehaviour {
	public GameObject jumpingGold;
	public float intervalRangeFrom = 0.05f;
	public float intervalRangeTo = 0.2f;

	void Start () {
		
	}
	
	public void startJumping(){
		StartCoroutine(this.createJumpingGold( Random.Range(intervalRangeFrom, intervalRangeTo)) );
	}

	public void stopJumping(){
		StopAllCoroutines();
	}

	IEnumerator createJumpingGold(float delay){

		yield return new WaitForSeconds(delay);

		float rotate = Random.Range(0f, 270f);
		GameObject gameObj = Instantiate(jumpingGold, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, rotate))) as GameObject;
		gameObj.transform.parent = transform.parent;
		gameObj.SetActive(true);

		float scale = Random.Range(0.5f, 1f);
		gameObj.transform.localScale = new Vector3(scale, scale, 1);

		//recreate
		StartCoroutine(createJumpingGold((Random.Range(intervalRangeFrom, intervalRangeTo))));
	}
}
