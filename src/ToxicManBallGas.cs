/*
 * Defines a gas cloud that damages opposing characters inside a circle again and again, starting
 * as soon as startHurt is called.
 */
using UnityEngine;
using System.Collections;

public class ToxicManBallGas : MonoBehaviour {

	private CircleCollider2D cCol;
	public float gasRadius = 1.0f;

	void start()
	{
		cCol = GetComponent<CircleCollider2D>();
	}

	public void startHurt(int dmg, bool leftPlayerSide, float hurtRate)
	{
		StartCoroutine(startHurtCharacters(dmg, leftPlayerSide, hurtRate));
	}

	private IEnumerator startHurtCharacters(int dmg, bool leftPlayerSide, float hurtRate)
	{
		hurtCharacters(dmg, leftPlayerSide);
		yield return new WaitForSeconds(hurtRate);
		// Each pass hurts first, then waits hurtRate and starts a fresh coroutine, so the damage
		// repeats for as long as the object lives.
		StartCoroutine(startHurtCharacters(dmg, leftPlayerSide, hurtRate));
	}

	private void hurtCharacters(int dmg, bool leftPlayerSide)
	{
		// The radius scales with x scale, so a gasRadius of 1.0 at scale 2 reaches 2 units.
		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, gasRadius * transform.localScale.x);
		foreach (Collider2D col in cols) {
			string tag = col.tag;
			// A true leftPlayerSide hurts "p2" tags and false hurts "p1". Each matching collider
			// that has a CharacterBasic is hurt once per pass.
			if ( (tag == "p1" && !leftPlayerSide) ||
			    (tag == "p2" && leftPlayerSide)  ) {

				CharacterBasic basicCharacter = col.transform.GetComponent<CharacterBasic>();
				if (basicCharacter != null) {
					basicCharacter.hurt(dmg);
				}
			}
		}
	}
}
