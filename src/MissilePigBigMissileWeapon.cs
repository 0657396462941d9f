/*
 * Splits the big missile into three bullets. After castAttackDelayTime the coroutine spawns them
 * at the shoot point, fans them out and destroys the parent object.
 */
using UnityEngine;
using System.Collections;

public class MissilePigBigMissileWeapon : Weapon {

	public float emitAngleDiff = 10.0f;

	public override void CastAttack(int dmg)
	{
		StartCoroutine(shoot(dmg));
	}
	
	private IEnumerator shoot(int dmg)
	{
		yield return new WaitForSeconds(castAttackDelayTime);
		Vector3 shootPosition = transform.position + shootPointOffset;

		GameObject[] bulletIns = new GameObject[3];
		// The outer bullets sit 0.06 above and below the shoot point at z 0; the middle one keeps
		// the shoot point's z.
		bulletIns[0] = Instantiate(bullet, new Vector3(shootPosition.x, shootPosition.y + 0.06f, 0), Quaternion.identity) as GameObject;
		bulletIns[1] = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;
		bulletIns[2] = Instantiate(bullet, new Vector3(shootPosition.x, shootPosition.y - 0.06f, 0), Quaternion.identity) as GameObject;


		for (int i = 0; i < bulletIns.Length; i++) {
			Bullet instanceScript = bulletIns[i].GetComponent<Bullet>();
			instanceScript.dmg = dmg;
			instanceScript.setPlayerSide(leftSide);
			// The angle is i*emitAngleDiff - 2*emitAngleDiff/2, centred on the middle bullet. With the
			// default 10 this gives -10, 0 and 10 degrees.
			instanceScript.setQuaternionZ(i * emitAngleDiff - (bulletIns.Length - 1) * emitAngleDiff/2);


			instanceScript.tag = "bullet";
		}

		// Destroying the parent also removes this weapon, so it comes after the bullets exist. If
		// the object is destroyed during the delay, the coroutine stops and no bullets appear.
		Destroy(transform.parent.gameObject);
	}
}
