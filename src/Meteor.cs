using UnityEngine;

/// <summary>
/// One falling rock of the meteor shower spell; the shower prefab holds several as children.
/// AbilityCast sets dmg and the side. It falls by moveVelocity (mirrored for the enemy side by
/// setPlayerSide), hurts the first opposing unit it meets and bursts on the ground. It passes the
/// top and side walls, so it can start above the screen. The shower object goes with its last
/// meteor.
/// </summary>
public class Meteor : Bullet {

	private bool exploded;

	protected override void onTriggerEnterBetweenBulletAndCharacter(Collider2D coll, string collTag) {
		// A burst meteor stays a moment for its animation but hurts no one else.
		if (exploded)
			return;
		base.onTriggerEnterBetweenBulletAndCharacter(coll, collTag);
	}

	protected override void onTriggerEnterBetweenBulletAndWall(Collider2D coll, string collTag) {
		if (collTag == "wallBot") {
			explose();
		}
	}

	public override void explose() {
		if (exploded)
			return;
		exploded = true;
		base.explose();
	}

	void OnDestroy() {
		Transform shower = transform.parent;
		if (shower == null)
			return;
		foreach (Meteor meteor in shower.GetComponentsInChildren<Meteor>()) {
			if (meteor != this)
				return;
		}
		Destroy(shower.gameObject);
	}
}
