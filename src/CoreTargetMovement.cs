/*
 * Steers the Bullet on this object toward the other side's core on every physics step. The core is
 * found in the opposing car container and looked up again whenever the bullet's playerSide
 * changes.
 */
using UnityEngine;

public class CoreTargetMovement : MonoBehaviour {

	private GameObject coreObj;
	private bool playerSide;
	private Bullet bb;

	void Start () {
		bb = transform.GetComponent<Bullet> ();
		findCore ();
	}

	void Update() {
		if (playerSide != bb.playerSide) {
			findCore ();
		}
	}

	void FixedUpdate () {
		if (coreObj != null) {
			
			Vector3 testVector = coreObj.transform.position - transform.position;

			float angle = Vector3.Angle (Vector3.right, testVector);

			// Vector3.Angle is unsigned, from 0 to 180, so the sign comes from y: a target at (1,
			// -1) gives -45.
			if (testVector.y < 0) { // if not angle it should rotate into the negetives 
				angle = -Mathf.Abs (angle);
			} else {
				angle = Mathf.Abs (angle);
			}

			bb.setQuaternionZ(angle);
		}
	}

	private void findCore () {
		playerSide = bb.playerSide;
		
		string carContainerName = playerSide ? "Car Container p2" : "Car Container p1";
		
		coreObj = GameObject.Find (carContainerName).transform.Find ("core(Clone)").gameObject;

		// Forces x scale positive on the non-player side, undoing the flip setPlayerSide applies
		// there, so the sprite follows the rotation set in FixedUpdate.
		if (!playerSide) {
			Vector3 localScaleCopy = transform.localScale;
			localScaleCopy.x = Mathf.Abs(localScaleCopy.x);

			transform.localScale = localScaleCopy;
		}
	}
}
