using UnityEngine;
using System.Collections;

/// <summary>
/// 20140303 created
/// When touch wall it brokes
/// When touch character character -> hurt
/// When touch bullet bullet -> hurt
/// When touch other laser nothing happens
///
/// Flaws:
/// 1. When touch ball character or bullet, sometimes it is hard to detecting
///
/// NOTE :
/// LineRenderer uses transform normally, but sprite uses position,
/// That is why transform.position does not consist with sprite position
/// </summary>
[RequireComponent (typeof (LineRenderer))]
public class LaserHorizontal : MonoBehaviour {

	/// <summary>
	/// Beam that grows along x by laserSpeed every 0.03 s until it meets an opposing fighter or
	/// shot, then holds and hurts it every 0.5 s.
	/// </summary>
	private LineRenderer lineR;
	private GameObject currentTouchingObject;
	private string currentTag;
	/// <summary>
	/// World-space tip; only its x is drawn, and y follows the emitter.
	/// </summary>
	private Vector2 frontEnd;
	private bool isExplosionActive;

	public int dmg = 1;
	public bool leftPlayerSide = true;
	public string sortingLayerName = "foregound";
	public int layerOrder = 1;
	public Transform explosion;
	/// <summary>
	/// Units per 0.03 s step, about 67 units per second.
	/// </summary>
	private float laserSpeed = 2f;
	
	void Awake() {
		lineR = GetComponent<LineRenderer>();

		lineR.renderer.sortingLayerName = sortingLayerName;
        lineR.renderer.sortingOrder = layerOrder;
	}

	void Start() {
		lineR.SetPosition(0, transform.position);
		lineR.SetPosition(1, transform.position);

		frontEnd = transform.position;

		StartCoroutine(laserMovingForward());

		// hurt object which currently hitted every 0.5 second
		InvokeRepeating("hurtGameObject", 0f, 0.5f);
	}

	/// <summary>
	/// Enables the explosion once, then moves it to the tip each frame while blocked; explosion
	/// must be assigned.
	/// </summary>
	private void showExplosion() {
		if (!isExplosionActive) {
			explosion.gameObject.SetActive (true);
			isExplosionActive = true;
		}

		// Placed at the emitter's y because the beam is drawn horizontally.
		explosion.position = new Vector3 (frontEnd.x, transform.position.y, 0f);
	}

	private void hideExplosion() {
		if (isExplosionActive) {
			explosion.gameObject.SetActive (false);
			isExplosionActive = false;
		}
	}

	void Update () {
		Vector3 laserDirection = transform.right;

		if (!leftPlayerSide) {
			laserDirection.x *= -1;
		}

		// The ray reaches only to the current tip, so nothing beyond the grown beam is hit.
		float frontEndDistance = Vector2.Distance(transform.position, frontEnd);

		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, laserDirection, frontEndDistance);

		if (hits != null && hits.Length > 0) {
			for (int i = 0; i < hits.Length; i++) {
				Collider2D hit = hits[i].collider;

				if (hit != null) {
					string hitTag = hit.tag;

					// Only the opposing fighter or an opposing shot blocks; anything else, walls
					// included, lets the beam keep growing. Opposing shots must carry a Bullet.
					if ((leftPlayerSide && hitTag == "p2" ) ||
					    (!leftPlayerSide && hitTag == "p1") ||
					    (hitTag == "bullet" && // is playerAndEnemyBullet
						hit.GetComponent<Bullet>().playerSide != leftPlayerSide) ) {

						// let last hit position of laser to hit exactly the object
						frontEnd = hits [i].point;
						hurtCollider (hit);
						showExplosion ();
						break;
					} else {
						// Clears the target and hides the explosion, but the loop goes on so a
						// later blocker still wins.
						currentTouchingObject = null;
						hideExplosion ();
					}
				} else {
					currentTouchingObject = null;
					hideExplosion ();
				}
			}
		} else {
			currentTouchingObject = null;
			hideExplosion ();
		}

		lineR.SetPosition(0, transform.position);
		lineR.SetPosition(1, new Vector3(frontEnd.x, transform.position.y, 0f));
	}

	/// <summary>
	/// Restarts itself every 0.03 s and advances the tip only while nothing is touched. OnDestroy
	/// stops it.
	/// </summary>
	private IEnumerator laserMovingForward() {
		
		float loopTime = 0.03f;
		yield return new WaitForSeconds(loopTime);
		
		int rightDirection = 1;
		if (! leftPlayerSide) { 
			rightDirection *= -1;
		}
		
		if (currentTouchingObject == null) {
			float temp = frontEnd.x;
			frontEnd.x = frontEnd.x + ( rightDirection * laserSpeed );
		}
		
		StartCoroutine(laserMovingForward());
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
		}
	}

	/// <summary>
	/// Same tick rules as the all-direction laser: a shot loses 1 hp, a fighter loses dmg, and the
	/// reference is dropped at hp 0.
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

			// the same reason as above, but I don't test whether it will hurt at this moment
			if (characterScript == null) {
				currentTouchingObject = null;
				return;
			}

			characterScript.hurt(dmg);

			if (characterScript.hp <= 0) {
				currentTouchingObject = null;
			}
		}
	}

	private void OnDestroy() {
		StopAllCoroutines ();
		// Stops both the growth coroutine and the damage timer.
		CancelInvoke();
	}
}
