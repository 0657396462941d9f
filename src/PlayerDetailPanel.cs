using UnityEngine;

/// <summary>
/// Island panel with the player's own details (name, level, ranking score), opened from the level
/// bar. It slides in from the left screen edge until its left edge is at panelShowUpPosX, and a
/// tap outside it slides it back out, hides it and gives the map its input back.
/// </summary>
public class PlayerDetailPanel : MonoBehaviour {

	/// <summary>
	/// World x of the panel's left edge when shown. IslandGM sets it before showWithAnim(true).
	/// </summary>
	[HideInInspector]
	public float panelShowUpPosX;

	public float slideTime = 0.3f;

	private bool shown;
	private bool sliding;
	private float slideFromX;
	private float slideToX;
	private float slideProgress;

	private ClickDialogOutside clickDialogOutside;

	/// <summary>
	/// true slides the panel in from off screen; false slides it out and, once out, deactivates
	/// it and clears IslandGM.hasDialog.
	/// </summary>
	public void showWithAnim(bool show) {
		// Offsets of the panel's edges from its position, from what it draws (0 when it draws
		// nothing).
		float leftOffset = 0f;
		float rightOffset = 0f;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		if (renderers.Length > 0) {
			Bounds b = renderers[0].bounds;
			foreach (Renderer r in renderers)
				b.Encapsulate(r.bounds);
			leftOffset = transform.position.x - b.min.x;
			rightOffset = b.max.x - transform.position.x;
		}
		float screenLeftX = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
		float hiddenX = screenLeftX - rightOffset;
		float shownX = panelShowUpPosX + leftOffset;

		shown = show;
		if (show) {
			clickDialogOutside = GetComponent<ClickDialogOutside>();
			if (clickDialogOutside != null) {
				clickDialogOutside.clickDialogOutsideDelegate = quitPanel;
			}
			setX(hiddenX);
			slideFromX = hiddenX;
			slideToX = shownX;
		} else {
			slideFromX = transform.position.x;
			slideToX = hiddenX;
		}
		slideProgress = 0f;
		sliding = true;
	}

	void Update() {
		if (!sliding)
			return;
		slideProgress += slideTime > 0f ? Time.deltaTime / slideTime : 1f;
		setX(Mathf.Lerp(slideFromX, slideToX, slideProgress));
		if (slideProgress < 1f)
			return;

		sliding = false;
		if (shown) {
			// The tap-outside rect is taken where the panel came to rest.
			if (clickDialogOutside != null)
				clickDialogOutside.resetRect();
		} else {
			gameObject.SetActive(false);
			IslandGM islandGM = FindObjectOfType<IslandGM>();
			if (islandGM != null)
				islandGM.hasDialog = false;
		}
	}

	/// <summary>
	/// The details are drawn under the panel's position while it is shown, so they move with it.
	/// </summary>
	void OnGUI() {
		if (!shown)
			return;
		BasicInfo basicInfo = Singleton<BasicInfo>.Instance;
		Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
		float lineHeight = Screen.height * 0.06f;
		float width = Screen.width * 0.3f;
		float x = p.x - width * 0.5f;
		float y = Screen.height - p.y - lineHeight * 1.5f;
		GUI.Label(new Rect(x, y, width, lineHeight), basicInfo.userName);
		GUI.Label(new Rect(x, y + lineHeight, width, lineHeight), LocalizationText.GetText("Level") + ": " + basicInfo.level);
		GUI.Label(new Rect(x, y + lineHeight * 2, width, lineHeight), LocalizationText.GetText("Rank") + ": " + basicInfo.rankingScore);
	}

	private void quitPanel() {
		if (shown)
			showWithAnim(false);
	}

	private void setX(float x) {
		Vector3 pos = transform.position;
		pos.x = x;
		transform.position = pos;
	}
}
