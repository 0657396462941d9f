/*
 * For targetDelay seconds the bullet drifts at a third of its starting horizontal speed; after
 * that each physics step aims it at the opposing core. The core is looked up once in Start, so a
 * later change of playerSide does not retarget it.
 */
using UnityEngine;
using System.Collections;

public class CoreTargetMovementDelay : MonoBehaviour {

	private GameObject coreObj;
	private bool playerSide;
	private Bullet bb;
	private bool canTarget;
	private Vector2 driftVelocity;
	public float targetDelay = 1f;

	void Start () {
		bb = transform.GetComponent<Bullet> ();

		playerSide = bb.playerSide;

		string carContainerName = playerSide ? "Car Container p2" : "Car Container p1";
		
		// Requires the container and its core child to exist when Start runs.
		coreObj = GameObject.Find (carContainerName).transform.Find ("core(Clone)").gameObject;


		StartCoroutine (setCanTarget ());

		driftVelocity = rigidbody2D.velocity;
		// A start velocity of (6, 0) gives a drift of (2, 0); on the non-player side x is then
		// negated.
		driftVelocity.x = driftVelocity.x / 3f;
		if (!playerSide) { 
			driftVelocity.x *= -1;
		}
	}

	void FixedUpdate () {
		if (canTarget) {
			if (coreObj != null) {
				
				Vector3 testVector = coreObj.transform.position - transform.position;

				float angle = Vector3.Angle (Vector3.right, testVector);
 
				if (testVector.y < 0) { // if not angle it should rotate into the negetives 
					angle = -Mathf.Abs (angle);
				} else {
					angle = Mathf.Abs (angle);
				}

				bb.setQuaternionZ (angle);
			}
		} else {
			// Reapplied every step during the delay, holding the bullet at the drift velocity.
			rigidbody2D.velocity = driftVelocity;
		}
	}

	private IEnumerator setCanTarget() {
		yield return new WaitForSeconds (targetDelay);
		canTarget = true;
	}

}
