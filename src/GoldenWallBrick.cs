using UnityEngine;

/// <summary>
/// A standing piece that blocks the other side's shots, such as a brick of the golden wall spell
/// or the spark men's electric net. It is a Bullet tagged "bullet", so opposing shots that enter
/// it are traded against its hp (see Bullet's bullet-to-bullet rule) and it goes when its hp runs
/// out. Unlike a shot it stays put: walls and units do nothing to it.
/// Needs a collider and a kinematic Rigidbody2D, whose velocity Bullet sets (to zero, with no
/// moveVelocity).
/// </summary>
public class GoldenWallBrick : Bullet {

	protected override void onTriggerEnterBetweenBulletAndWall(Collider2D coll, string collTag) {
	}

	protected override void onTriggerEnterBetweenBulletAndCharacter(Collider2D coll, string collTag) {
	}
}
