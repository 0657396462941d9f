using UnityEngine;
using System.Collections;

/// <summary>
/// The fish-trumpet spell: a gold fish blows its trumpet and the blast hurts every unit of the
/// other side by the spell's damage, then the fish goes. The prefab is placed for the player's
/// cast; the enemy's cast mirrors it across x = 0.
/// </summary>
public class GoldFish : MonoBehaviour {

	// The fish's id in AbilityCast and AbilityData.
	private const int ABILITY_TYPE = 4;

	/// <summary>
	/// Set by AbilityCast right after Instantiate, so it is read from Start on.
	/// </summary>
	[HideInInspector]
	public bool isPlayerSide;

	public float blowDelay = 0.5f;
	public float lifeTime = 1.5f;

	IEnumerator Start() {
		if (!isPlayerSide) {
			Vector3 pos = transform.position;
			pos.x *= -1;
			transform.position = pos;
		}

		yield return new WaitForSeconds(blowDelay);
		hurtEnemies();

		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	/// <summary>
	/// Like the meteors, the damage uses the local player's level for either side's cast.
	/// </summary>
	private void hurtEnemies() {
		int dmg = new AbilityData().demage(ABILITY_TYPE, Singleton<BasicInfo>.Instance.level);
		string enemyTag = isPlayerSide ? "p2" : "p1";
		CharacterBasic[] allCharBasics = FindObjectsOfType<CharacterBasic>();
		foreach (CharacterBasic cb in allCharBasics) {
			if (cb.tag == enemyTag) {
				cb.hurt(dmg);
			}
		}
	}
}
