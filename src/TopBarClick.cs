/*
 * Makes one top-bar item clickable. Start builds a world-space rect spanning its "bar_icon" and
 * "plus-icon" children, and Update tests the first touch, or a mouse release, against that rect. A
 * touch inside enlarges both icons; releasing restores them and, if the touch is still inside,
 * sends barType to the listener. The mouse is checked only when there are no touches.
 */
using UnityEngine;

public class TopBarClick : MonoBehaviour {
	public const int BAR_GEM = 0;
	public const int BAR_GOLD = 1;
	public const int BAR_ENERGY = 2;
	public const int BAR_MASS = 3;
	
	private const float ENLARGE_SCALE = 1.35f;
	
	/// <summary>
	/// Must be one of the BAR_ constants; -1 or any other value makes clicks do nothing.
	/// </summary>
	public int barType = -1;
	public TopBarListener listener;
	
	
	/* PRIVATE TOUCH FIELDS */
	private Rect rect;
	
	/// <summary>
	/// Set when a touch begins or moves inside the rect, so only such touches are acted on when
	/// they end.
	/// </summary>
	private bool touchedInRect = false;
	
	
	/* PRIVATE ANIMATION FIELDS*/
	private Vector3 originalIconScale = Vector3.zero;
	/// <summary>
	/// Zero means the scale is not yet captured; touchDownAnim stores it on the first press, so
	/// repeated presses don't compound the enlargement.
	/// </summary>
	private Vector3 originalPlusScale = Vector3.zero;
	
	void Start () {
		rect = calcaulateRect(this.transform);
	}
	
	void Update () {
		// Detect Touch
		if (Input.touches.Length > 0) 
		{
			var touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
			{
				if (rect.Contains(Camera.main.ScreenToWorldPoint(touch.position)))
				{
					touchedInRect = true;
					touchDownAnim();
					Input.ResetInputAxes();
				}
			}
			else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touchedInRect) // Actuall action should be taken here
			{ 
				if (touchedInRect)
				{
					touchUpAnim();
					// A release outside the rect only undoes the enlargement and fires no event.
					if (rect.Contains(Camera.main.ScreenToWorldPoint(touch.position)))
					{
						this.performEvent();
						Input.ResetInputAxes();
					}
				}
				
				touchedInRect = false;
			}
		}
		else if (Input.GetMouseButtonUp(0) && rect.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
		{
			this.performEvent();
			Input.ResetInputAxes();
		}
	}
	
	/// <summary>
	/// The left, bottom and top edges come from the icon's bounds and the right edge from the plus
	/// icon. E.g. an icon centred at (0,0), 1 by 1, with the plus centred at x 3 and 0.5 wide,
	/// gives a rect at (-0.5,-0.5) that is 3.75 wide and 1 high.
	/// </summary>
	Rect calcaulateRect(Transform parentTransform) {
		Transform iconChild = parentTransform.Find("bar_icon");
		SpriteRenderer renderer = iconChild.GetComponent<SpriteRenderer>();
		float x = iconChild.transform.position.x - renderer.bounds.size.x / 2;
		float y = iconChild.transform.position.y - renderer.bounds.size.y / 2;
		float y2 = iconChild.transform.position.y + renderer.bounds.size.y / 2;
		
		Transform plusIconChild = parentTransform.Find("plus-icon");
		SpriteRenderer plusRenderer = plusIconChild.GetComponent<SpriteRenderer>();
		float x2 = plusIconChild.transform.position.x + plusRenderer.bounds.size.x / 2;
		
		return new Rect(x, y, Mathf.Abs(x2 - x), Mathf.Abs(y2 - y));
	}
	
	void touchDownAnim()
	{
		Transform iconChild = this.transform.Find("bar_icon");
		Transform plusChild = this.transform.Find("plus-icon");
		
		if (this.originalIconScale == Vector3.zero)
		{
			this.originalIconScale = iconChild.localScale;
		}
		if (this.originalPlusScale == Vector3.zero)
		{
			this.originalPlusScale = plusChild.localScale;
		}
		
		Vector3 enlargedIconScale = this.originalIconScale;
		Vector3 enlargedPlusScale = this.originalPlusScale;
		// Only x and y are scaled by 1.35; z is left unchanged.
		enlargedIconScale.x *= ENLARGE_SCALE;
		enlargedIconScale.y *= ENLARGE_SCALE;
		enlargedPlusScale.x *= ENLARGE_SCALE;
		enlargedPlusScale.y *= ENLARGE_SCALE;
		iconChild.localScale = enlargedIconScale;
		plusChild.localScale = enlargedPlusScale;
	}
	
	void touchUpAnim()
	{
		Transform iconChild = this.transform.Find("bar_icon");
		Transform plusChild = this.transform.Find("plus-icon");
		
		iconChild.localScale = this.originalIconScale;
		plusChild.localScale = this.originalPlusScale;
	}
	
	void performEvent()
	{
		if (this.barType == BAR_GEM)
		{
			if (this.listener != null) this.listener.onBarClicked(BAR_GEM);
		}
		else if (this.barType == BAR_GOLD)
		{
			if (this.listener != null) this.listener.onBarClicked(BAR_GOLD);
		}
		else if (this.barType == BAR_ENERGY)
		{
			if (this.listener != null) this.listener.onBarClicked(BAR_ENERGY);
		}
		else if (this.barType == BAR_MASS)
		{
			if (this.listener != null) this.listener.onBarClicked(BAR_MASS);
		}
	}
	
	public interface TopBarListener
	{
		void onBarClicked(int barType);
	}
}
