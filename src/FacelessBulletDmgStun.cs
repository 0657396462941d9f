/*
 * Bullet that explodes on a character, deals its damage, then stuns it with the dizzy prefab for
 * stunDuration seconds.
 */
using UnityEngine;

public class FacelessBulletDmgStun : Bullet {

	public float stunDuration = 3f;

	protected override void onTriggerEnterBetweenBulletAndCharacter(Collider2D coll, string collTag) {
		explose();
		
		CharacterBasic chara = coll.transform.GetComponent<CharacterBasic>();
		chara.hurt(dmg);
		chara.setStateStun (CharacterBasic.STUN_PREFAB_DIZZY, stunDuration);
	}
}
