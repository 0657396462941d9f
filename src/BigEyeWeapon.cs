/*
 * After the cast delay, spawns a LaserHorizontal under the weapon's parent with the given damage
 * and side. At most one laser is kept: each cast destroys the previous one first, and destroying
 * the weapon also destroys the current laser.
 */
using UnityEngine;
using System.Collections;

public class BigEyeWeapon : Weapon {
	
	public GameObject laser;
	public GameObject laserInstance;
	
	private Transform rootTransform;
	
	// Use this for initialization
	void Start () {
		rootTransform = transform.root;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	override public void CastAttack (int dmg) {
		StartCoroutine(shoot(dmg));
	}
	
	private IEnumerator shoot (int dmg) {
		yield return new WaitForSeconds(castAttackDelayTime);
		
		Vector3 shootPosition = transform.position + shootPointOffset;
		
		if (laserInstance != null) {
			Destroy(laserInstance.gameObject);
		}
		laserInstance = 
				Instantiate(laser, shootPosition, Quaternion.identity) as GameObject;
		// As a child of the weapon's parent, the laser moves along with that transform.
		laserInstance.transform.parent = transform.parent;
		LaserHorizontal instanceScript = laserInstance.GetComponent<LaserHorizontal>();
		instanceScript.dmg = dmg;
		instanceScript.leftPlayerSide = leftSide;
	}
	
	void OnDestroy () {
		if (laserInstance != null) {
			Destroy(laserInstance.gameObject);
		}
	}
}
