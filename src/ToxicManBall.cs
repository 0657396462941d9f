/*
 * Defines a toxic bullet: when it explodes it plays its animation, stops, schedules its own
 * removal and leaves a damaging gas cloud.
 */
using UnityEngine;

public class ToxicManBall : Bullet {
	
	public GameObject toxicGasObject;

	public override void explose()
	{
		Animator animator = GetComponent<Animator>();
		if (animator != null) {
			animator.SetTrigger(ANIM_TRIGGER_EXPLODE);
		}
		
		rigidbody2D.velocity = Vector2.zero;
		StartCoroutine(destroyMeWithDelay(explosionAnimTime));
		
		GameObject toxicGasIns = Instantiate(toxicGasObject, transform.position, Quaternion.identity) as GameObject;
		// The cloud is parented to the opposing car container ("p2" when playerSide is true), so
		// it moves with that container.
		if (playerSide) {
			toxicGasIns.transform.parent = GameObject.Find("Car Container p2").transform;
		} else {
			toxicGasIns.transform.parent = GameObject.Find("Car Container p1").transform;
		}
		
		ToxicManBallGas toxicGas = toxicGasIns.GetComponent<ToxicManBallGas>();
		// The cloud hurts once every 1.0 seconds.
		toxicGas.startHurt(dmg, playerSide, 1.0f);
	}
	
}
