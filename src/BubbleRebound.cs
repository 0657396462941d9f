/*
 * When a bullet from the other side enters the trigger, the bullet is switched to this object's
 * side and this object is destroyed.
 */
using UnityEngine;

public class BubbleRebound : MonoBehaviour {
		
	public bool playerSide;
	
	void OnTriggerEnter2D (Collider2D	coll) {
			if (coll.tag == "bullet") {
					Bullet instanceScript = coll.gameObject.GetComponent<Bullet>();
					if (playerSide != instanceScript.playerSide) {
							instanceScript.setPlayerSide(playerSide);
							Destroy(gameObject);
					}
			}
	}
}
