/*
 * After castAttackDelayTime, places a bubble shield at the origin of the weapon's parent and gives
 * it the weapon's side.
 */
using UnityEngine;
using System.Collections;

public class UmbrellaManWeapon : Weapon {

	public GameObject bubbleShield;

	public override void CastAttack(int dmg)
	{
		StartCoroutine(shoot(dmg));
	}
	
	private IEnumerator shoot(int dmg)
	{
		yield return new WaitForSeconds(castAttackDelayTime);

		GameObject bubble = Instantiate(bubbleShield) as GameObject;
		bubble.transform.parent = transform.parent;
		bubble.transform.localPosition = Vector3.zero;

		BubbleRebound br = bubble.GetComponent<BubbleRebound>();
		br.playerSide = leftSide;
		if ( !br.playerSide ) {
			// Only the right side's bubble has its local scale reset to one; the left side's
			// bubble keeps the scale it had after reparenting.
			bubble.transform.localScale = Vector3.one;
		}
	}
}
