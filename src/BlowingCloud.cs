using UnityEngine;
using System.Collections;

/// <summary>
/// The snow spell: a cloud that blows snow over the other side and freezes all of its units
/// for a while (they stand still and stop attacking, then carry on), then goes. The prefab is
/// placed for the player's cast; the enemy's cast mirrors it across x = 0.
/// </summary>
public class BlowingCloud : MonoBehaviour {

	/// <summary>
	/// Set by AbilityCast right after Instantiate, so it is read from Start on.
	/// </summary>
	[HideInInspector]
	public bool isPlayerSide;

	public float freezeDelay = 0.5f;
	public float freezeTime = 3f;
	/// <summary>
	/// How long the cloud stays after the freeze.
	/// </summary>
	public float lifeTime = 1.5f;

	IEnumerator Start() {
		if (!isPlayerSide) {
			Vector3 pos = transform.position;
			pos.x *= -1;
			transform.position = pos;
		}

		yield return new WaitForSeconds(freezeDelay);
		freezeEnemies();

		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	/// <summary>
	/// Every living unit of the other side ("p2" for the player's cast, "p1" for the enemy's) is
	/// stunned with the ice effect.
	/// </summary>
	private void freezeEnemies() {
		string enemyTag = isPlayerSide ? "p2" : "p1";
		CharacterBasic[] allCharBasics = FindObjectsOfType<CharacterBasic>();
		foreach (CharacterBasic cb in allCharBasics) {
			if (cb.tag == enemyTag && cb.hp > 0) {
				cb.setStateStun(CharacterBasic.STUN_PREFAB_FREEZE, freezeTime);
			}
		}
	}
}
