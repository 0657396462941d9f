using UnityEngine;

/// <summary>
/// The row of page dots under the island map: one child dot (SpriteRenderer) per page, in page
/// order. The current page's dot is shown highlighted.
/// </summary>
public class MapDots : MonoBehaviour {

	/// <summary>
	/// Swapped in only when both are set; otherwise the dots keep their sprite and only the
	/// colour changes.
	/// </summary>
	public Sprite spriteNormal;
	public Sprite spriteCurrent;

	public Color colorNormal = new Color(1f, 1f, 1f, 0.4f);
	public Color colorCurrent = Color.white;

	/// <summary>
	/// page is 0-based, e.g. 2 highlights the third child. A page with no dot leaves every dot
	/// normal.
	/// </summary>
	public void setPageNumber(int page) {
		for (int i = 0; i < transform.childCount; i++) {
			SpriteRenderer dot = transform.GetChild(i).GetComponent<SpriteRenderer>();
			if (dot == null)
				continue;
			bool current = i == page;
			if (spriteNormal != null && spriteCurrent != null) {
				dot.sprite = current ? spriteCurrent : spriteNormal;
			}
			dot.color = current ? colorCurrent : colorNormal;
		}
	}
}
