using UnityEngine;

/// <summary>
/// Battle camera control ("CameraControl"): two fingers pinch to zoom the camera in and out, and
/// a car crash shakes the view for a moment.
/// </summary>
public class CameraZoomPinch : MonoBehaviour {

	/// <summary>
	/// Orthographic size change per pixel of change in the fingers' distance.
	/// </summary>
	public float zoomSpeed = 0.01f;
	/// <summary>
	/// The starting view is the widest; pinching in can show down to 1/maxZoomIn of it.
	/// </summary>
	public float maxZoomIn = 2f;

	public float shakeTime = 0.3f;
	public float shakeAmount = 0.15f;

	private Camera cam;
	private float maxSize;
	private float minSize;

	private float shakeTimeLeft;
	private Vector3 positionBeforeShake;

	void Start() {
		// The camera is on this object, or else the main camera.
		cam = camera != null ? camera : Camera.main;
		maxSize = cam.orthographicSize;
		minSize = maxSize / maxZoomIn;
	}

	void Update() {
		if (Input.touchCount == 2) {
			pinch(Input.GetTouch(0), Input.GetTouch(1));
		}

		if (shakeTimeLeft > 0f) {
			shakeTimeLeft -= Time.deltaTime;
			if (shakeTimeLeft > 0f) {
				transform.position = positionBeforeShake + (Vector3)(Random.insideUnitCircle * shakeAmount);
			} else {
				transform.position = positionBeforeShake;
			}
		}
	}

	/// <summary>
	/// Fingers moving apart zoom in, moving together zoom out, within minSize..maxSize.
	/// </summary>
	private void pinch(Touch touch0, Touch touch1) {
		Vector2 touch0Before = touch0.position - touch0.deltaPosition;
		Vector2 touch1Before = touch1.position - touch1.deltaPosition;
		float distanceBefore = (touch0Before - touch1Before).magnitude;
		float distanceNow = (touch0.position - touch1.position).magnitude;

		cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + (distanceBefore - distanceNow) * zoomSpeed, minSize, maxSize);
	}

	/// <summary>
	/// Shakes this object for shakeTime, then puts it back. A crash during a shake starts the
	/// time again from the same resting position.
	/// </summary>
	public void screenEarthquakeCrash() {
		if (shakeTimeLeft <= 0f) {
			positionBeforeShake = transform.position;
		}
		shakeTimeLeft = shakeTime;
	}
}
