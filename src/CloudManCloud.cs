/*
 * A flying shooter that fires two weapons together on each attack tick and drifts sideways at
 * walkSpeed. It stops rising once it reaches the height of the scene object "CloudMaxHeight". It
 * destroys itself when it touches a wall trigger.
 */
using UnityEngine;
using System.Collections;

public class CloudManCloud : CharacterShoot {
	
	private float maxHeight;

	protected Weapon weapon2;
	
	public CloudManCloud() {
		
	}//end CloudManCloud
	
	protected override void Awaked() {
		// Both children "weapon" and "weapon2" must exist, because neither lookup is checked for
		// null.
		weapon = transform.Find("weapon").GetComponent<Weapon>();
		weapon2 = transform.Find("weapon2").GetComponent<Weapon>();
		this.neverShowBar = true;
	}
	
	override public void startAIAction() {
		startAttack();
		moveVelocityX = walkSpeed * transform.localScale.x;
		
		GameObject cloudMaxHeight = GameObject.Find("CloudMaxHeight");
		// maxHeight is 0 until this line runs, so before then FixedUpdated caps rising at y = 0.
		maxHeight = cloudMaxHeight.transform.position.y;
	}
	
	protected override void FixedUpdated() {
		if (transform.position.y >= maxHeight) {
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
		}
	}
	
	public void attackRepeat() {
		StartCoroutine(attackRepeatly());
	}//end attackRepeat
	
	IEnumerator attackRepeatly() {
		// The loop ends once state leaves Attack, for example after setStateStand.
		if (state == State.Attack) {
			weapon.setPlayerSide(tag == "p1");
			weapon.CastAttack(dmg);
			weapon2.setPlayerSide(tag == "p1");
			weapon2.CastAttack(dmg);
			
			yield return new WaitForSeconds(attackTimeInterval);
			
			//back to loop
			StartCoroutine(attackRepeatly());		
		}
	}//end attackRepeatly

	void OnTriggerEnter2D(Collider2D coll)	{
		if(coll.tag == "wallTop" || coll.tag == "wallBot"){
			Destroy(gameObject);
		}else if(coll.tag == "wallLeft" || coll.tag == "wallRight") {
			StartCoroutine (killObject(1.0f));
		}
	}
	
	IEnumerator killObject (float time) {
		yield return new WaitForSeconds (time);
		Destroy (gameObject);
	}
}//end CloudManCloud
