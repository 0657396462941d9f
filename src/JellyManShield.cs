/*
 * Heals linkedChar every healUnitTime seconds, a quarter of fullHp spread over activeDuration,
 * then destroys the shield, which ends the self-restarting heal loop.
 */
using UnityEngine;
using System.Collections;

public class JellyManShield : MonoBehaviour {

	[HideInInspector]
	public float activeDuration;
	[HideInInspector]
	public CharacterBasic linkedChar;

	private float healAmtUnitTime;
	private float healFraction;
	private float healUnitTime = 0.5f;

	void Start () {
		StartCoroutine (action ());
		// Set after the coroutines start, which works because the first heal waits healUnitTime;
		// fullHp 100 over 5 seconds gives 25 / 10 ticks = 2.5 per tick.
		healAmtUnitTime = linkedChar.fullHp * 0.25f / (activeDuration / healUnitTime);
	}
	
	private IEnumerator action() {
		StartCoroutine(healPerUnitTime());

		yield return new WaitForSeconds (activeDuration);

		Destroy(gameObject);
	}

	private IEnumerator healPerUnitTime() {
		yield return new WaitForSeconds (healUnitTime);
		// hp is an int: the fraction left over is carried to the next tick.
		healFraction += healAmtUnitTime;
		linkedChar.hp = Mathf.Min(linkedChar.hp + (int) healFraction, linkedChar.fullHp);
		healFraction -= (int) healFraction;
		
		StartCoroutine(healPerUnitTime());
	}

}
