using UnityEngine;

/// <summary>
/// Lists the pieces of a construction (car and characters) with their hp: a name, the hp, and an
/// hp bar as long as the piece's share of the strongest piece. Drawn over the panel's sprite.
/// </summary>
public class TroopDetailPanel : MonoBehaviour {

	private string[] names = new string[0];
	private int[] hps = new int[0];
	private int maxHp;

	private Texture2D hpBarTexture;
	private Texture2D hpBarBgTexture;

	/// <summary>
	/// hp is the piece's base hp, read with the same arguments as the fight history and the fight
	/// point dialog. A piece with no description shows its type id.
	/// </summary>
	public void setData(CharacterSimpleData[] items) {
		if (items == null)
			items = new CharacterSimpleData[0];
		CharacterDataDb charDataDb = CharacterDataDb.getInstance();
		CharacterDescriptionDb descriptionDb = new CharacterDescriptionDb();

		names = new string[items.Length];
		hps = new int[items.Length];
		maxHp = 0;
		for (int i = 0; i < items.Length; i++) {
			CharacterDescription description = descriptionDb.getCharacterDescription(items[i].id);
			names[i] = description != null ? description.name : items[i].id.ToString();
			hps[i] = charDataDb.getCharacterData(items[i], false, -1).hp;
			maxHp = Mathf.Max(maxHp, hps[i]);
		}
	}

	void OnGUI() {
		if (names.Length == 0)
			return;
		if (hpBarTexture == null) {
			hpBarTexture = Resources.Load("GUI/hp-progress-1px", typeof(Texture2D)) as Texture2D;
			hpBarBgTexture = Resources.Load("GUI/hp-trans-1px", typeof(Texture2D)) as Texture2D;
		}

		Rect area = screenArea();
		// Rows share the panel's height, at most 6% of the screen each.
		float rowHeight = Mathf.Min(area.height / names.Length, Screen.height * 0.06f);
		float nameWidth = area.width * 0.45f;
		float barWidth = area.width * 0.4f;
		for (int i = 0; i < names.Length; i++) {
			float y = area.y + rowHeight * i;
			GUI.Label(new Rect(area.x, y, nameWidth, rowHeight), names[i]);

			Rect barRect = new Rect(area.x + nameWidth, y + rowHeight * 0.25f, barWidth, rowHeight * 0.5f);
			GUI.DrawTexture(barRect, hpBarBgTexture);
			float share = maxHp > 0 ? (float)hps[i] / maxHp : 0f;
			GUI.DrawTexture(new Rect(barRect.x, barRect.y, barRect.width * share, barRect.height), hpBarTexture);

			GUI.Label(new Rect(barRect.xMax, y, area.width - nameWidth - barWidth, rowHeight), hps[i].ToString());
		}
	}

	/// <summary>
	/// The panel sprite's bounds on screen in GUI coordinates (y down), or a box around the
	/// panel's position when it has no renderer.
	/// </summary>
	private Rect screenArea() {
		Camera cam = Camera.main;
		if (renderer != null) {
			Bounds b = renderer.bounds;
			Vector3 min = cam.WorldToScreenPoint(b.min);
			Vector3 max = cam.WorldToScreenPoint(b.max);
			return new Rect(min.x, Screen.height - max.y, max.x - min.x, max.y - min.y);
		}
		Vector3 p = cam.WorldToScreenPoint(transform.position);
		float w = Screen.width * 0.3f;
		float h = Screen.height * 0.5f;
		return new Rect(p.x - w * 0.5f, Screen.height - p.y - h * 0.5f, w, h);
	}
}
