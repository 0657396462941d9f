/*
 * Each cast fires one bullet after castAttackDelayTime, taking prefabs from facelessBullets in
 * turn. The bullet gets the caller's damage, the root's z angle mirrored for the non-left side,
 * and leftSide as its player side.
 */
using UnityEngine;
using System.Collections;

public class FacelessWeapon : Weapon {

	public GameObject[] facelessBullets;

	private Transform rootTransform;
	
	private int order = 0;

	void Awake() {
		rootTransform = transform.root;
	}
	
	public override void CastAttack(int dmg) { 
		StartCoroutine (shoot (dmg));
	}
	
	private IEnumerator shoot(int dmg) {
		yield return new WaitForSeconds (castAttackDelayTime);
		
		Vector3 shootPosition = transform.position + shootPointOffset;

		GameObject bulletInstance;
		// Needs at least one prefab in facelessBullets.
		bulletInstance = Instantiate(facelessBullets[order], shootPosition, Quaternion.identity) as GameObject;
		
		Bullet instanceScript = bulletInstance.GetComponent<Bullet>();
		instanceScript.dmg = dmg;

		float quaternionZ = leftSide ? rootTransform.rotation.eulerAngles.z : - rootTransform.rotation.eulerAngles.z;
		instanceScript.setQuaternionZ(quaternionZ);
		instanceScript.setPlayerSide(leftSide);
		instanceScript.tag = "bullet";

		// order persists between casts and wraps: with three prefabs, casts use 0, 1, 2, 0 and so
		// on.
		order ++;
		if (order == facelessBullets.Length) {
			order = 0;
		}
	}
}
