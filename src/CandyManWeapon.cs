/*
 * After castAttackDelayTime, fires the first three prefabs in bullets one by one, 0.2 seconds
 * apart, from the shoot point; each gets the caller's damage, the root's z angle (negated when
 * leftSide is false) and leftSide as its player side.
 */
using UnityEngine;
using System.Collections;

public class CandyManWeapon : Weapon {

	public GameObject[] bullets;
	
	private Transform rootTransform;

	void Awake() {
		rootTransform = transform.root;
	}

	public override void CastAttack(int dmg) {
		StartCoroutine (shoot (dmg));
	}

	private IEnumerator shoot(int dmg) {
		yield return new WaitForSeconds (castAttackDelayTime);
		Vector3 shootPosition = transform.position; 
		shootPosition += shootPointOffset;

		// Fixed at three, so bullets must hold at least three prefabs.
		int totalBullets = 3;
		for (int i = 0; i < totalBullets; i++) {
			GameObject bulletInstance;
            bulletInstance = Instantiate(bullets[i], shootPosition, Quaternion.identity) as GameObject;

            Bullet instanceScript = bulletInstance.GetComponent<Bullet>();
            instanceScript.dmg = dmg;

			float quaternionZ = leftSide ? rootTransform.rotation.eulerAngles.z : - rootTransform.rotation.eulerAngles.z;
			// Must run before setPlayerSide, because the flip done for the non-left side reads
			// quaternionZ.
			instanceScript.setQuaternionZ(quaternionZ);
            instanceScript.setPlayerSide(leftSide);
			instanceScript.tag = "bullet";

			yield return new WaitForSeconds(0.2f);
		}
	}
}
