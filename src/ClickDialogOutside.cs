using UnityEngine;

/// <summary>
/// Sits on a panel and calls clickDialogOutsideDelegate when the player taps outside it: a touch
/// (or mouse press) that begins and ends outside the panel's rect. The rect is the box around
/// every renderer of the panel and its active children, so a close button that sticks out of the
/// panel's background still counts as inside. A disabled component ignores taps.
/// </summary>
public class ClickDialogOutside : MonoBehaviour {
	
	/// <summary>
	/// While true, taps outside do nothing. The tutorials set it so their panels stay open.
	/// </summary>
	public static bool disabled = false;
	
	public ClickDialogOutsideDelegate clickDialogOutsideDelegate;
	
	/* PRIVATE TOUCH FIELDS */
	private Rect rect;
	private bool hasRect = false;
	private bool pressedOutside = false;
	
	void Start () {
		// The rect is in world units and does not follow the panel when it moves or scales:
		// callers call resetRect once their opening animation is over.
		resetRect();
	}
	
	void OnDisable () {
		pressedOutside = false;
	}
	
	void Update () {
		// A BasicDialog on screen takes the taps.
		if (disabled || BasicDialog.isAnyShown())
		{
			pressedOutside = false;
			return;
		}
		
		if (!hasRect)
		{
			// Nothing had a size yet (e.g. the panel pops up from scale 0): without a rect no tap
			// counts as outside.
			resetRect();
			if (!hasRect) return;
		}
		
		if (Camera.main == null) return;
		
		if (Input.touches.Length > 0)
		{
			// Only the first touch is considered.
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				pressedOutside = isOutside(touch.position);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				if (pressedOutside && isOutside(touch.position))
					tappedOutside();
				pressedOutside = false;
			}
			else if (touch.phase == TouchPhase.Canceled)
			{
				pressedOutside = false;
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			pressedOutside = isOutside(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (pressedOutside && isOutside(Input.mousePosition))
				tappedOutside();
			pressedOutside = false;
		}
	}
	
	/// <summary>
	/// Takes the rect again from the current bounds of the panel's renderers (or, with none, its
	/// Collider2D). Call it after moving or scaling the panel.
	/// </summary>
	public void resetRect () {
		bool found = false;
		Bounds bounds = new Bounds();
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			if (!r.enabled || !hasSize(r.bounds)) continue;
			if (found) bounds.Encapsulate(r.bounds);
			else bounds = r.bounds;
			found = true;
		}
		
		if (!found)
		{
			Collider2D ownCollider = GetComponent<Collider2D>();
			if (ownCollider != null && ownCollider.enabled && hasSize(ownCollider.bounds))
			{
				bounds = ownCollider.bounds;
				found = true;
			}
		}
		
		hasRect = found;
		if (hasRect)
			rect = new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
	}
	
	static bool hasSize (Bounds b) {
		return b.size.x > 0f && b.size.y > 0f;
	}
	
	/// <summary>
	/// The rect is in world space, so the screen point is converted through the main camera.
	/// </summary>
	bool isOutside (Vector3 screenPoint) {
		return !rect.Contains(Camera.main.ScreenToWorldPoint(screenPoint));
	}
	
	void tappedOutside () {
		if (clickDialogOutsideDelegate != null)
			clickDialogOutsideDelegate();
		// The tap is used up by closing the panel; the scripts after this one don't read it.
		Input.ResetInputAxes();
	}
}
