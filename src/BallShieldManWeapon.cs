/*
 * Fires one BallShieldManBall after the cast delay, copying damage, aim angle and side onto it. It
 * also sets the ball's shield hp from the holder's full hp.
 */
using UnityEngine;
using System.Collections;

public class BallShieldManWeapon : WeaponShoot {
	
	private float ballShieldHpFactor = 0.5f;
	
	override public void CastAttack (int dmg) {
		StartCoroutine(shoot(dmg));
	}
	
	private IEnumerator shoot (int dmg) {
		yield return new WaitForSeconds(castAttackDelayTime);
		
		Vector3 shootPosition = transform.position + shootPointOffset;
		GameObject bulletInstance = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;
		BallShieldManBall instanceScript = bulletInstance.GetComponent<BallShieldManBall>();
		instanceScript.dmg = dmg;
		float quaternionZ = leftSide ? rootTransform.rotation.eulerAngles.z : -rootTransform.rotation.eulerAngles.z;
		instanceScript.setQuaternionZ(quaternionZ);
		instanceScript.setPlayerSide(leftSide);
		instanceScript.tag = "bullet";
		
		// The holder is this weapon's parent; a fullHp of 300 times 0.5 gives a shield of 150, and
		// the int cast drops any fraction.
		instanceScript.ballShieldHp = (int)(transform.parent.GetComponent<CharacterBasic>().fullHp * ballShieldHpFactor);
	}
}
