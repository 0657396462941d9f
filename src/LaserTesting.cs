using UnityEngine;

/// <summary>
/// 20140321 Create this script to test Raycastsss
/// </summary>
public class LaserTesting : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a LineRenderer on this object; both ends start at the emitter.
		LineRenderer lineR = GetComponent<LineRenderer>();
		lineR.SetPosition(0, transform.position);
		lineR.SetPosition(1, transform.position);

		Quaternion rotation = Quaternion.Euler(0, 0, 45);

		Vector3 more = transform.position;
		more = rotation * more;

		Vector2 sum = more.normalized;
		
		
		Debug.Log("t2 is : " + sum);

		sum.Scale(new Vector2 (20000, 20000));

		sum = sum + (Vector2) transform.position;

		Vector2 rotatedLinePosition = getRotatedLinePosition(transform.position, rotation, 1000);

		// Far end at 45° from the emitter.
		lineR.SetPosition(1, rotatedLinePosition);
	}

	/// <summary>
	/// Rotates the unit x axis and places the point distance units from `from`; 1000 at 45° from the
	/// origin gives about (707, 707).
	/// </summary>
	private Vector2 getRotatedLinePosition(Vector2 from, Quaternion angle, float distance) {
		Vector3 from3 = new Vector3 (1f, 0f, 0f);
		Vector2 target = (angle * (from3)).normalized;
		target.Scale(new Vector2 (distance, distance));
		target = target + from;
		Debug.Log("ddddd : " + target);

		return target;
	}

	// Update is called once per frame
	void Update () {
	}

}
