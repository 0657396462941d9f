using UnityEngine;

/// <summary>
/// 20140323 created for raycasting collisions for the laser
/// </summary>
[RequireComponent (typeof (LineRenderer))]
public class LaserAllDirection : MonoBehaviour {

	/// <summary>
	/// Beam from the emitter at quaternionZ to the first blocking collider. What it touches is hurt
	/// every 0.5 s.
	/// </summary>
	private LineRenderer lineR;
	private GameObject currentTouchingObject;
	private string currentTag;

	public int dmg = 1;
	public bool leftPlayerSide = true;
	public string sortingLayerName = "foregound";
	public int layerOrder = 1;
	public float quaternionZ = 45f;
	
	void Awake() {
		lineR = GetComponent<LineRenderer>();

		lineR.renderer.sortingLayerName = sortingLayerName;
        lineR.renderer.sortingOrder = layerOrder;
	}

	void Start () {

		lineR.SetPosition(0, transform.position);
		lineR.SetPosition(1, transform.position);

		// hurt object which currently hitted every 0.5 second
		InvokeRepeating("hurtGameObject", 0f, 0.5f);
	}

	void Update () {
		// Far point 50000 units out at quaternionZ, with x mirrored for the right side. At that
		// length, its normalized value works as the ray direction.
		Vector2 hitPos = getRotatedLinePosition (transform.position, Quaternion.Euler(0,0,quaternionZ), 50000.0f);
		if (!leftPlayerSide) { 
			hitPos.x *= -1;
		}

		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, hitPos.normalized, Mathf.Infinity);

		if (hits != null && hits.Length > 0) {
			for (int i = 0; i < hits.Length; i ++) {
				Collider2D hit = hits[i].collider;

				if (hit != null) {
					string hitTag = hit.tag;

					// Pass-through colliders: the laser's own fighter, background, and own-side
					// shots. Any "bullet" collider must carry a Bullet.
					if (((leftPlayerSide && hitTag == "p1" ) ||
                         (!leftPlayerSide && hitTag == "p2") ||
                         hitTag == "bg" ||
                         (hitTag == "bullet" && // is playerAndEnemyBullet
						hit.GetComponent<Bullet>().playerSide == leftPlayerSide) )) {

						// not to block the character
						// or laser not go for the background
						lineR.SetPosition(1, hitPos);
						// The loop goes on, so a blocker further along still sets the target.
						currentTouchingObject = null;

					} else {
						// auto calculate the distance of expand line from front
						// when it touch a sphere object
						CircleCollider2D sphere = hit.transform.GetComponent<CircleCollider2D>();
						float expandDistance;
						// A blocking object needs a CircleCollider2D or a BoxCollider2D on its
						// transform.
						if (sphere != null) { 
							expandDistance = leftPlayerSide ? sphere.radius * 0.3f : -sphere.radius * 0.3f;
						} else {
							BoxCollider2D quad = hit.transform.GetComponent<BoxCollider2D>();
							expandDistance = leftPlayerSide ? quad.size.x * 0.3f : -quad.size.x * 0.3f;
						}

						// let last hit position of laser to hit exactly the object
						lineR.SetPosition(1, hits[i].point);
						hurtCollider(hit);

						// Stops at the first blocker, so nothing behind it is touched.
						break;
					}
				} else {
					currentTouchingObject = null;

					lineR.SetPosition(1, hitPos);
				}
			}
		} else {
			lineR.SetPosition(1, hitPos);

			currentTouchingObject = null;
		}

		// Start point updated every frame so the beam follows the emitter.
		lineR.SetPosition(0, transform.position);
	}

	private Vector2 getRotatedLinePosition(Vector2 from, Quaternion angle, float distance) {
		Vector3 from3 = new Vector3 (1f, 0f, 0f);
		Vector2 target = (angle * (from3)).normalized;
		target.Scale(new Vector2 (100000, 100000));

		target = Vector2.ClampMagnitude (target, distance);
		target = target + from;

		return target;
	}

	private void hurtCollider(Collider2D collider) {
		GameObject hitObject = collider.transform.gameObject;

		string objectTag = hitObject.tag;
		if (objectTag == "bullet") {
			currentTouchingObject = hitObject;
			currentTag = objectTag;

		} else if (objectTag == "p1" || objectTag == "p2") {
			currentTouchingObject = hitObject;
			currentTag = objectTag;

		} else if (objectTag == "wallRight" ||
		           objectTag == "wallLeft" ||
		           objectTag == "wallTop" ||
		           objectTag == "wallBot") {

			// bullet if in the wall, won't hurt it
			currentTouchingObject = hitObject;
			currentTag = objectTag;
		}
	}

	/// <summary>
	/// Timer tick: a touched shot loses 1 hp and a fighter loses dmg. The reference is dropped at
	/// hp 0 so a dead target is not hit again.
	/// </summary>
	private void hurtGameObject() {
		if (currentTouchingObject == null) { 
			return;
		}

		if (currentTag == "bullet") {
			Bullet bulletScript = currentTouchingObject.GetComponent<Bullet>();

			// when shot own bullet, it crashed
			// cause by this if statement is not here
			if (bulletScript != null) { 
				bulletScript.hurt(1);

				if (bulletScript.hp <= 0) {
					currentTouchingObject = null;
				}
			}

		} else if (currentTag == "p1" || currentTag == "p2") {
			CharacterBasic characterScript = currentTouchingObject.GetComponent<CharacterBasic>();
			characterScript.hurt(dmg);

			if (characterScript.hp <= 0) {
				currentTouchingObject = null;
			}
		}
	}

	private void OnDestroy() {
		Debug.Log("laser->OnDestroy() called");
		StopAllCoroutines ();
		// Stops the hurtGameObject timer along with the object.
		CancelInvoke();
	}
}
