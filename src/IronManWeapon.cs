/*
 * Fires a fan of totalBullets shots after castAttackDelayTime, one every emitTimeInterval, with
 * angles stepping from fromAngle toward toAngle and negated for the non-left side.
 */
using UnityEngine;
using System.Collections;

public class IronManWeapon : Weapon {
	
	public int totalBullets = 8;
	public float emitTimeInterval;
	public float fromAngle = 45f;
	public float toAngle = -45f;
	
	private Transform rootTransform;
	private float angleStep;

	void Awake() {
		rootTransform = transform.root;
	}
	
	public override void CastAttack(int dmg) {
		// Dividing by totalBullets means toAngle is never reached: 8 bullets from 45 to -45 step
		// by -11.25, so the last angle is -33.75.
		angleStep = (toAngle - fromAngle) / totalBullets;
		StartCoroutine (shoot (dmg));
	}
	
	private IEnumerator shoot(int dmg) {
        // delay time
        yield return new WaitForSeconds (castAttackDelayTime);

        // Taken once, so every shot of the volley leaves from where it began.
        Vector3 shootPosition = transform.position + shootPointOffset;
		for (int i = 0; i < totalBullets; i++) {
			yield return new WaitForSeconds(emitTimeInterval);
			GameObject bulletInstance;
			bulletInstance = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;

			Bullet instanceScript = bulletInstance.GetComponent<Bullet>();
			instanceScript.dmg = dmg;

			float bulletAngle = i * angleStep + fromAngle;
			float quaternionZ = leftSide ? bulletAngle : -bulletAngle;

			instanceScript.setQuaternionZ(quaternionZ);
			instanceScript.setPlayerSide(leftSide);
			instanceScript.tag = "bullet";
		}
	}



	
}
