/*
 * Bullet that explodes on a character and stuns it for stunDuration seconds without dealing any
 * damage.
 */
using UnityEngine;

public class FacelessBulletStun : Bullet {
	
	public float stunDuration = 3f;
	
	protected override void onTriggerEnterBetweenBulletAndCharacter(Collider2D coll, string collTag) {
		explose();
		
		CharacterBasic chara = coll.transform.GetComponent<CharacterBasic>();
		chara.setStateStun (CharacterBasic.STUN_PREFAB_DIZZY, stunDuration);
	}
}
