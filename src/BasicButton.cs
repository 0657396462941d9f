using UnityEngine;

/// <summary>
/// Tap target in world space. A touch (or mouse press) that begins inside the rect calls
/// onTouchDown; lifting it inside calls onTouchUp with the button's id. Lifting it outside only
/// undoes the pressed look. A disabled button ignores touches.
/// </summary>
public class BasicButton : MonoBehaviour {
	
	/// <summary>
	/// The id of the last button a tap was released on. -1 matches no button, so nothing counts as
	/// tapped before the first tap (TutorialSceneController waits for id 0).
	/// </summary>
	public static int GlobalTappedButtonId = -1;
	
	private const float JELLY_PRESS_SCALE = 1.15f;
	private const float JELLY_DURATION = 0.3f;
	
	public int id;
	public OnTouchListener listener;
	/// <summary>
	/// When true, the input is cleared after this button handles a press or a release, so the
	/// scripts that run after it in the same frame don't read the same tap.
	/// </summary>
	public bool manuallyResetInputAxes = false;
	public AnimType performAnimType = AnimType.None;
	/// <summary>
	/// The sprite is swapped to spriteActive while pressed and to spriteNormal on release. With
	/// no spriteNormal the sprite from before the press comes back. Null spriteActive: no swap.
	/// </summary>
	public Sprite spriteNormal;
	public Sprite spriteActive;
	
	
	/* PRIVATE TOUCH FIELDS */
	private Rect rect;
	private bool hasRect = false;
	private bool touchedInRect = false;
	
	
	/* PRIVATE ANIMATION FIELDS */
	private Sprite spriteBeforePress;
	private bool spriteSwapped = false;
	private Vector3 originalScale;
	private bool scaleChanged = false;
	private float jellyTime = -1f;
	
	void Start () {
		// Buttons added with AddComponent get their rect here too. The rect is in world units and
		// does not follow the button when it moves: callers call resetRect after moving it.
		resetRect();
	}
	
	void OnDisable () {
		// A button switched off in the middle of a press goes back to its normal look.
		touchedInRect = false;
		showNormal();
		restoreScale();
	}
	
	void Update () {
		animateJelly();
		
		// A BasicDialog on screen takes the taps; nothing under it is pressed.
		if (BasicDialog.isAnyShown())
		{
			if (touchedInRect)
			{
				touchedInRect = false;
				showNormal();
				restoreScale();
			}
			return;
		}
		
		if (!hasRect)
		{
			// No renderer had a size at Start (e.g. the object was scaled to 0): try again.
			resetRect();
			if (!hasRect) return;
		}
		
		if (Camera.main == null) return;
		
		// Detect Touch
		if (Input.touches.Length > 0)
		{
			// Only the first touch is considered.
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				if (contains(touch.position))
					touchDown();
			}
			else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touchedInRect)
			{
				touchUp(touch.phase == TouchPhase.Ended && contains(touch.position));
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			if (contains(Input.mousePosition))
				touchDown();
		}
		else if (Input.GetMouseButtonUp(0) && touchedInRect)
		{
			touchUp(contains(Input.mousePosition));
		}
	}
	
	/// <summary>
	/// Takes the rect again from the current bounds: the object's renderer, else its Collider2D,
	/// else the renderers of its children. Call it after moving or scaling the button.
	/// </summary>
	public void resetRect () {
		// The jelly scale is not part of the button's size.
		Vector3 animScale = transform.localScale;
		if (scaleChanged) transform.localScale = originalScale;
		
		Bounds bounds;
		hasRect = findBounds(out bounds);
		if (hasRect)
			rect = new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
		
		transform.localScale = animScale;
	}
	
	bool findBounds (out Bounds bounds) {
		Renderer ownRenderer = GetComponent<Renderer>();
		if (ownRenderer != null && ownRenderer.enabled && hasSize(ownRenderer.bounds))
		{
			bounds = ownRenderer.bounds;
			return true;
		}
		
		Collider2D ownCollider = GetComponent<Collider2D>();
		if (ownCollider != null && ownCollider.enabled && hasSize(ownCollider.bounds))
		{
			bounds = ownCollider.bounds;
			return true;
		}
		
		bool found = false;
		bounds = new Bounds();
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			if (!r.enabled || !hasSize(r.bounds)) continue;
			if (found) bounds.Encapsulate(r.bounds);
			else bounds = r.bounds;
			found = true;
		}
		return found;
	}
	
	static bool hasSize (Bounds b) {
		return b.size.x > 0f && b.size.y > 0f;
	}
	
	/// <summary>
	/// The rect is in world space, so the screen point is converted through the main camera.
	/// </summary>
	bool contains (Vector3 screenPoint) {
		return rect.Contains(Camera.main.ScreenToWorldPoint(screenPoint));
	}
	
	void touchDown () {
		touchedInRect = true;
		showActive();
		if (performAnimType == AnimType.Jelly) jellyDown();
		
		if (listener != null) listener.onTouchDown(gameObject, id);
		if (manuallyResetInputAxes) Input.ResetInputAxes();
	}
	
	void touchUp (bool inside) {
		touchedInRect = false;
		showNormal();
		jellyUp();
		
		if (inside)
		{
			GlobalTappedButtonId = id;
			if (listener != null) listener.onTouchUp(gameObject, id);
			if (manuallyResetInputAxes) Input.ResetInputAxes();
		}
	}
	
	void showActive () {
		if (spriteActive == null || spriteSwapped) return;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer == null) return;
		spriteBeforePress = spriteRenderer.sprite;
		spriteRenderer.sprite = spriteActive;
		spriteSwapped = true;
	}
	
	void showNormal () {
		if (!spriteSwapped) return;
		spriteSwapped = false;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer == null) return;
		spriteRenderer.sprite = spriteNormal != null ? spriteNormal : spriteBeforePress;
	}
	
	/// <summary>
	/// Jelly: the button swells while pressed, then wobbles back to its own scale in 0.3 s.
	/// </summary>
	void jellyDown () {
		if (!scaleChanged)
		{
			originalScale = transform.localScale;
			scaleChanged = true;
		}
		jellyTime = -1f;
		transform.localScale = new Vector3(originalScale.x * JELLY_PRESS_SCALE, originalScale.y * JELLY_PRESS_SCALE, originalScale.z);
	}
	
	void jellyUp () {
		if (scaleChanged) jellyTime = 0f;
	}
	
	void animateJelly () {
		if (jellyTime < 0f) return;
		jellyTime += Time.deltaTime;
		if (jellyTime >= JELLY_DURATION)
		{
			restoreScale();
			return;
		}
		// Starts at the pressed size and swings around the original size, dying out.
		float t = jellyTime / JELLY_DURATION;
		float k = 1f + (JELLY_PRESS_SCALE - 1f) * Mathf.Cos(t * 3f * Mathf.PI) * (1f - t);
		transform.localScale = new Vector3(originalScale.x * k, originalScale.y * k, originalScale.z);
	}
	
	void restoreScale () {
		jellyTime = -1f;
		if (!scaleChanged) return;
		transform.localScale = originalScale;
		scaleChanged = false;
	}
	
	public enum AnimType
	{
		None,
		Jelly
	}
	
	public interface OnTouchListener
	{
		void onTouchUp(GameObject button, int buttonId);
		void onTouchDown(GameObject button, int buttonId);
	}
}
