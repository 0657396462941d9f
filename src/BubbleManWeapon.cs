/*
 * After the cast delay, fires one bullet placed under the holder's parent with the given damage,
 * aim and side. Each shot's SnoozerGhostMovement gets a sinTag that counts up.
 */
using UnityEngine;
using System.Collections;

public class BubbleManWeapon : WeaponShoot {
		
		private int sinTag = 1;
	
		override public void CastAttack (int dmg) {
				StartCoroutine(shoot(dmg));
		}
		
		private IEnumerator shoot (int dmg) {
				yield return new WaitForSeconds(castAttackDelayTime);
				
				Vector3 shootPosition = transform.position + shootPointOffset;
				
				GameObject bulletInstance = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;
				bulletInstance.transform.parent = transform.parent.parent;
				Bullet instanceScript = bulletInstance.GetComponent<Bullet>();
				instanceScript.dmg = dmg;
				float quaternionZ = leftSide ? rootTransform.rotation.eulerAngles.z : -rootTransform.rotation.eulerAngles.z;
				instanceScript.setQuaternionZ(quaternionZ);
				instanceScript.setPlayerSide(leftSide);
				instanceScript.tag = "bullet";
				
				SnoozerGhostMovement snoozerGhostMovement = bulletInstance.GetComponent<SnoozerGhostMovement>();
				// Post-increment: the first shot from this weapon gets 1, the second 2, and so on.
				snoozerGhostMovement.sinTag = sinTag++;
		}
}
