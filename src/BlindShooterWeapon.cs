/*
 * After the cast delay, fires a spread of four bullets from one fixed point, 0.05 seconds apart,
 * each with the given damage and side.
 */
using UnityEngine;
using System.Collections;

public class BlindShooterWeapon : Weapon {
		
		private Transform rootTransform;
	
		// Use this for initialization
		void Awake () {
				rootTransform = transform.root;
		}
		
		override public void CastAttack (int dmg) {
				StartCoroutine(shoot(dmg));
		}
		
		private IEnumerator shoot (int dmg) {
				yield return new WaitForSeconds(castAttackDelayTime);
				
				Vector3 shootPosition = transform.position + shootPointOffset;
				
				int totalBullets = 4;
				
				for (int i = 0; i < totalBullets; i++) {
						yield return new WaitForSeconds(0.05f);
						GameObject bulletInstance = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;
						Bullet instanceScript = bulletInstance.GetComponent<Bullet>();
						instanceScript.dmg = dmg;
						
						// Integer math makes the angles step down by 10 from 20: i = 0..3 gives
						// 20, 10, 0, -10.
						float bulletAngle = i * -10 + totalBullets * 10 / 2;
						// The right side negates both the spread angle and the root rotation,
						// mirroring the fan.
						float quaternionZ = leftSide ? bulletAngle + rootTransform.rotation.eulerAngles.z : -bulletAngle - rootTransform.rotation.eulerAngles.z;
						
						instanceScript.setQuaternionZ(quaternionZ);
						instanceScript.setPlayerSide(leftSide);
						instanceScript.tag = "bullet";
				}
		}
}
