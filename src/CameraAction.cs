/*
 * A coroutine sweeps the object's stored position, stepping Z by 0.05 and Y by -0.02 about every
 * 0.01 seconds, and Update applies it each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraAction : MonoBehaviour {

	private float transformX, transformY, transformZ;
	private float lastZ;
	private float dY = -0.02f, dZ = 0.05f;

	private bool zoom = true;


	void Awake(){
		transformX = transform.position.x;
		transformY = transform.position.y;
		transformZ = transform.position.z;
	}

	// Use this for initialization
	void Start () {
			StartCoroutine (adjustZSlowly());
	}
	
	// Update is called once per frame
	void Update () {
	
			transform.position = new Vector3 (transformX, transformY, transformZ);
	}

	IEnumerator adjustZSlowly(){
		yield return new WaitForSeconds (0.01f);
	
		if (zoom) {//dịch camera đi
			transformY += dY;
			transformZ += dZ;
		} else {
			transformY -= dY;
			transformZ -= dZ;
		}
		// Z rises until it reaches -10, then falls until -28, then rises again.
		if (transformZ >= -10f) {
			zoom = !zoom;
		}
		if (transformZ <= -28f) {
				zoom = !zoom;
		}

		// Each step starts the next one, so the motion never stops.
		StartCoroutine (adjustZSlowly());

	}

}
