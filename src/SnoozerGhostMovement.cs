/*
 * Adds a wave to a bullet's flight. Each frame, a sideways velocity of amplitude times cos or sin
 * of an advancing phase is turned to the bullet's angle and applied.
 */
using UnityEngine;

public class SnoozerGhostMovement : MonoBehaviour {
	
	private Vector3 vLastPos = Vector3.zero;
	
	public float CurveSpeed = 5.0f;

	public float amplitude = 8.0f;

	public int sinTag = 2;

	private float fTime = 0.0f;
	private Bullet bb = null;

	void Start () {
		
		vLastPos = transform.position;
		bb = gameObject.GetComponent<Bullet>();
	}
	
	
	void Update () {
		vLastPos = transform.position;
		
		fTime += Time.deltaTime * CurveSpeed;
		
		Vector3 v3NewMove = new Vector3(0.0f, 
		                                (sinTag % 2 == 0) ? Mathf.Cos(fTime) * amplitude : Mathf.Sin(fTime) * amplitude, 0);

		// Requires the Bullet found in Start. An even sinTag uses cosine and an odd one uses sine.
		// Summed over frames, the cosine velocity traces an offset of about amplitude/CurveSpeed,
		// which is 1.6 units with the defaults.
		v3NewMove = Quaternion.Euler(0,0,bb.quaternionZ) * v3NewMove;
	
		transform.position += v3NewMove * Time.deltaTime;
	}
}
