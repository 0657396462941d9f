/*
 * Drives a big missile enemy. Once its AI starts, it attacks, moves in the direction it faces, and
 * climbs at an upward speed that falls by a fixed step each second.
 */
using UnityEngine;
using System.Collections;

public class MissilePigBigMissile : CharacterShoot {

	private float moveUpSpeed = 1.6f;
	private float moveUpDy = 0.5f;

	protected override void Awaked ()
	{
		weapon = transform.Find("weapon").GetComponent<Weapon>();
	}

	public override void startAIAction ()
	{
		startAttack();

		moveVelocityX = walkSpeed * transform.localScale.x;

		StartCoroutine(moveUpWithDeccerlation());
	}

	protected override void FixedUpdated ()
	{
		// Sets only the vertical velocity on each physics step; x is kept from the rigidbody.
		rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, moveUpSpeed);
	}

	private IEnumerator moveUpWithDeccerlation()
	{
		// The speed drops before each wait: 1.1 at once, then 0.6 and 0.1 after one and two
		// seconds, then -0.4. The chain ends there, so the missile keeps sinking.
		moveUpSpeed -= moveUpDy;

		yield return new WaitForSeconds(1.0f);

		if (moveUpSpeed > 0)
		{
			StartCoroutine(moveUpWithDeccerlation());
		}
	}

	public void attackRepeat()
	{
	}

	private IEnumerator attackRepeatly()
	{
		if (state == CharacterBasic.State.Attack) {
			// A "p1" tag puts the weapon on the left side.
			weapon.setPlayerSide(tag == "p1");
			weapon.CastAttack(dmg);
			yield return new WaitForSeconds(attackTimeInterval);
		}
	}

	public void emitSmallMissiles()
	{
		StartCoroutine(attackRepeatly());
	}


	public void destroyMe()
	{
	}
}
