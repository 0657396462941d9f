/*
 * A timed flyer that starts at the height of "CloudMaxHeight", on the right edge for tag "p1" or
 * the left edge for "p2". It sweeps between x = -19.5 and 19.5 and fires a bullet every 0.2
 * seconds. After destroyTime seconds it destroys itself, which also ends both coroutines.
 */
using UnityEngine;
using System.Collections;

public class EveUFO : MonoBehaviour {
	
	public GameObject bullet;
	public Transform emitPos;
	public int dmg;
	public float absSpeed = 2f;
	public float destroyTime;
	
	private float leftMostX = -19.5f;
	private float rightMostX = 19.5f;
	private Vector3 currentPos;

	private float moveSpeedX;

	// Use this for initialization
	void Start () {
		float maxHeight = GameObject.Find("CloudMaxHeight").transform.position.y;
		
		if (this.tag == "p1") {
			currentPos = new Vector3(rightMostX, maxHeight, 1);
		}else if (this.tag == "p2") {
			currentPos = new Vector3(leftMostX, maxHeight, 1);
		}
		// With any other tag, currentPos stays at the origin, where moveSpeedX remains 0 and the
		// UFO never moves.
		this.transform.position = currentPos;
		
		StartCoroutine(emitBullet());
		StartCoroutine(destroyWithDelay());
	}
	
	// Update is called once per frame
	void Update () {
		// Reaching an edge snaps x 0.05 inside and reverses direction. Both starting positions sit
		// on an edge, so this sets the first speed.
		if(currentPos.x >= rightMostX){
			currentPos.x = rightMostX - 0.05f;
			moveSpeedX = -absSpeed;
		}else if(currentPos.x <= leftMostX) {
			currentPos.x = leftMostX + 0.05f;
			moveSpeedX = absSpeed;
		}
		// Lerp from 0 yields moveSpeedX times deltaTime when deltaTime is at most 1; at absSpeed 2
		// and a 0.02 s frame, that is 0.04 units.
		currentPos.x += Mathf.Lerp(0,moveSpeedX,Time.deltaTime);
		this.transform.position = currentPos;
	}
	
	IEnumerator emitBullet() {
		float timeInterval = 0.2f;
		
		yield return new WaitForSeconds(timeInterval);

		GameObject bulletInst = Instantiate(
			bullet, 
			emitPos.position, 
			Quaternion.identity) as GameObject;
		
		Bullet instanceScript = bulletInst.GetComponent<Bullet>();
		instanceScript.dmg = dmg;
		instanceScript.setPlayerSide(tag == "p1");
		instanceScript.tag = "bullet";
		
		StartCoroutine(emitBullet());	//loop
	}

	IEnumerator destroyWithDelay() {
		yield return new WaitForSeconds(destroyTime);
		Destroy(gameObject);
	}
}//end EveUFO
