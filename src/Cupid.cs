using UnityEngine;
using System.Collections;

/// <summary>
/// The cupid spell: a cupid that flies over its own side and heals all of its living units by a
/// share of their full hp (never above full), then goes. The prefab is placed for the player's
/// cast; the enemy's cast mirrors it across x = 0.
/// </summary>
public class Cupid : MonoBehaviour {

	/// <summary>
	/// Set by AbilityCast right after Instantiate, so it is read from Start on.
	/// </summary>
	[HideInInspector]
	public bool isPlayerSide;

	public float healDelay = 0.5f;
	/// <summary>
	/// Share of each unit's fullHp healed, e.g. 0.3 heals a 100 hp unit by 30.
	/// </summary>
	public float healPercent = 0.3f;
	public float lifeTime = 1.5f;

	IEnumerator Start() {
		if (!isPlayerSide) {
			Vector3 pos = transform.position;
			pos.x *= -1;
			transform.position = pos;
		}

		yield return new WaitForSeconds(healDelay);
		healTeammates();

		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	private void healTeammates() {
		string myTag = isPlayerSide ? "p1" : "p2";
		CharacterBasic[] allCharBasics = FindObjectsOfType<CharacterBasic>();
		foreach (CharacterBasic cb in allCharBasics) {
			if (cb.tag == myTag && cb.hp > 0) {
				// At least 1, so units with a small fullHp are healed too.
				int healAmt = Mathf.Max(1, (int)(cb.fullHp * healPercent));
				cb.hp = Mathf.Min(cb.hp + healAmt, cb.fullHp);
			}
		}
	}
}
