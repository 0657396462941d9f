/*
 * Defines a single-bullet weapon: after castAttackDelayTime it spawns one bullet at the offset
 * shoot point, aimed by the root object's rotation.
 */
using UnityEngine;
using System.Collections;

public class WeaponShoot : Weapon {

	protected Transform rootTransform;
	
	void Awake()
	{
		// The root is cached once, so the aim follows the top-level object's rotation.
		rootTransform = transform.root;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	public override void CastAttack(int dmg)
	{
		StartCoroutine(shoot(dmg));
	}
	
	private IEnumerator shoot(int dmg)
	{
		yield return new WaitForSeconds(castAttackDelayTime);
		Vector3 shootPosition = transform.position + shootPointOffset;
		GameObject bulletInstance = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;
		Bullet instanceScript = bulletInstance.GetComponent<Bullet>();
		instanceScript.dmg = dmg;
		// eulerAngles.z runs from 0 to 360, so a root tilted -30 reads 330. The left side fires at
		// 330, the root's own angle, and the right side at -330, which is +30, the mirror.
		float quaternionZ = leftSide?rootTransform.rotation.eulerAngles.z : -rootTransform.rotation.eulerAngles.z;
		instanceScript.setQuaternionZ(quaternionZ);
		instanceScript.setPlayerSide(leftSide);
		instanceScript.tag = "bullet";
	}
}
