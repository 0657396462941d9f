using UnityEngine;

/// <summary>
/// On a brick made by BrickerWorkerWeapon: when the brick is destroyed, its slot in the weapon's
/// allBricks is set to null, so the weapon sees the brick gone and makes a new one.
/// </summary>
public class MonsterBrickDestroyNotifier : MonoBehaviour {

	/// <summary>
	/// The brick's position in caller.allBricks, set by the weapon when it adds the brick.
	/// </summary>
	[HideInInspector]
	public int indexInArrayList;
	[HideInInspector]
	public BrickerWorkerWeapon caller;

	/// <summary>
	/// The slot is only cleared while it still holds this brick, and nothing is done once the
	/// weapon itself is gone.
	/// </summary>
	void OnDestroy() {
		if (caller == null || caller.allBricks == null)
			return;
		if (indexInArrayList < 0 || indexInArrayList >= caller.allBricks.Count)
			return;
		if ((object)caller.allBricks[indexInArrayList] == (object)gameObject) {
			caller.allBricks[indexInArrayList] = null;
		}
	}
}
