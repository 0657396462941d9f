/*
 * Explodes by stopping the bomb, firing the explode trigger when an Animator exists, and
 * scheduling its own removal. It also spawns a BigBombExplosion that immediately damages enemies
 * with this bomb's dmg and side.
 */
using UnityEngine;

public class BigBomberBomb : Bullet {
	
	public GameObject bigBombExplosion;
	
	public override void explose () {
		Animator animController = GetComponent<Animator>();
		if (animController != null) {
			animController.SetTrigger(ANIM_TRIGGER_EXPLODE);
		}
		
		rigidbody2D.velocity = Vector2.zero;
		
		StartCoroutine(destroyMeWithDelay(explosionAnimTime));
		
		GameObject instance = Instantiate(bigBombExplosion, transform.position, Quaternion.identity) as GameObject;
		BigBombExplosion bigBombExplosionScript = instance.GetComponent<BigBombExplosion>();
		bigBombExplosionScript.hurtCharacters(dmg, playerSide);
		
	}
}
