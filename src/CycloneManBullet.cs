/*
 * Bullet that, besides exploding and hurting the character it hits, knocks it back with a force of
 * 1000 toward the side's direction and 800 upward.
 */
using UnityEngine;

public class CycloneManBullet : Bullet {

	public CycloneManBullet () {
	}

	protected override void onTriggerEnterBetweenBulletAndCharacter(Collider2D coll, string collTag) {
		explose ();
		
		CharacterBasic chara = coll.transform.GetComponent<CharacterBasic> ();
		chara.hurt (dmg);

		float forward = playerSide ? 1000 : -1000;
		coll.rigidbody2D.AddForce(new Vector2 (forward, 800f));
	}
}
