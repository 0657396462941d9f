/*
 * Rotates its object one degree about z each fixed update, wrapping at 360.
 */
using UnityEngine;

public class InfintiveRotate : MonoBehaviour {
	float angle;
	
	void FixedUpdate () {
		
		transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,angle));
		angle+=1;
		angle%=360;
	}
}
