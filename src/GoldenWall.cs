using UnityEngine;
using System.Collections;

/// <summary>
/// The golden wall spell: a wall of GoldenWallBrick children put up in front of its own side
/// for a while, blocking the other side's shots brick by brick, then the rest of it goes. The
/// prefab is placed for the player's cast; the enemy's cast mirrors it across x = 0.
/// </summary>
public class GoldenWall : MonoBehaviour {

	/// <summary>
	/// Set by AbilityCast right after Instantiate, so it is read from Start on.
	/// </summary>
	[HideInInspector]
	public bool isPlayerSide;

	public float lifeTime = 8f;

	IEnumerator Start() {
		GoldenWallBrick[] bricks = GetComponentsInChildren<GoldenWallBrick>();
		if (!isPlayerSide) {
			Vector3 pos = transform.position;
			pos.x *= -1;
			transform.position = pos;
			// The bricks' offsets are mirrored too, so the wall keeps its shape facing the other way.
			foreach (GoldenWallBrick brick in bricks) {
				Vector3 localPos = brick.transform.localPosition;
				localPos.x *= -1;
				brick.transform.localPosition = localPos;
			}
		}

		foreach (GoldenWallBrick brick in bricks) {
			brick.setPlayerSide(isPlayerSide);
		}

		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}
}
