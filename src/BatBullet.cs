/*
 * On hitting a character, the bullet explodes, hurts that character by dmg, and heals its caller
 * by the same amount, capped at the caller's full hp.
 */
using UnityEngine;

public class BatBullet : Bullet {
	
	public CharacterBasic caller;
	
	override protected void onTriggerEnterBetweenBulletAndCharacter (Collider2D coll, string collTag) {
		explose ();
		CharacterBasic cBasic = coll.transform.GetComponent<CharacterBasic>();
		cBasic.hurt(dmg);
		if (caller != null) {
			caller.hp = Mathf.Min(caller.hp + dmg, caller.fullHp);
		}
	}
}
