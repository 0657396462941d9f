/*
 * After castAttackDelayTime, spawns the bullet prefab as a CharacterBasic rather than a Bullet,
 * gives it the caller's damage and the parent's tag, pushes it upward and starts its AI.
 */
using UnityEngine;
using System.Collections;

public class CloudManCloudShoot : Weapon {

	public override void CastAttack(int dmg) {
		StartCoroutine (shoot (dmg));
	}

	private IEnumerator shoot(int dmg) {
		yield return new WaitForSeconds (castAttackDelayTime);

		Vector3 shootPosition = transform.position; 
		shootPosition += shootPointOffset;

		GameObject cloudInstance;
        cloudInstance = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;

        CharacterBasic instanceScript = cloudInstance.GetComponent<CharacterBasic>();
        instanceScript.dmg = dmg;
        instanceScript.setTag( transform.parent.tag );
		instanceScript.rigidbody2D.AddForce(new Vector2(0f, 3f));
		instanceScript.startAIAction();
	}
}
