/*
 * Keeps launching a randomly chosen firework at a random interval between the two range values
 * until stop is called.
 */
using UnityEngine;
using System.Collections;

public class WinFireworkRandom : MonoBehaviour {
	public GameObject[] fireworks;
	public float initIntervalRangeFrom = 0.3f;
	public float initIntervalRangeTo = 2f;

	// Use this for initialization
	void Start () {
		float firstFiretime = Random.Range(initIntervalRangeFrom, initIntervalRangeTo);
		StartCoroutine(createFirework(firstFiretime));
	}

	public void stop(){
		StopAllCoroutines();
	}

	IEnumerator createFirework(float delay){
		
		yield return new WaitForSeconds(delay);
		int index = Random.Range(0, fireworks.Length);

		float fireworkPosY = Camera.main.orthographicSize;	//size is height
		float fireworkPosX = fireworkPosY * Camera.main.aspect;
		// orthographicSize is half the view height, and multiplying it by aspect gives half the
		// width. With size 5 and aspect 1.6, points fall in x -8 to 8 and y -5 to 5, measured from
		// the world origin.
		fireworkPosY = Random.Range( -fireworkPosY, fireworkPosY );
		fireworkPosX = Random.Range( -fireworkPosX, fireworkPosX );
		
		GameObject ff = Instantiate(fireworks[index], new Vector3(fireworkPosX, fireworkPosY, 0), Quaternion.identity) as GameObject;
		ff.transform.parent = transform;
		ff.SetActive(true);

		float t = Random.Range(initIntervalRangeFrom, initIntervalRangeTo);
		StartCoroutine(createFirework(t));
	}
}
