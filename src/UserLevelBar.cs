using UnityEngine;

/// <summary>
/// The player's name, level and experience bar on the island map ("User Level").
/// </summary>
public class UserLevelBar : MonoBehaviour {

	public GUIText userNameText;
	public GUIText levelText;

	/// <summary>
	/// The fill of the bar. Its x scale before the first setBarPercent is the full bar; the
	/// sprite's pivot should be at its left end so it shrinks towards the left.
	/// </summary>
	public Transform bar;

	private float barFullScaleX;
	private bool barFullScaleKept;

	public void setUserName(string userName) {
		userNameText.text = userName;
	}

	public void setLevel(int level) {
		levelText.text = level.ToString();
	}

	/// <summary>
	/// percent is the completed fraction of the level, 0..1 (clamped), e.g. 0.25 shows a quarter
	/// of the bar.
	/// </summary>
	public void setBarPercent(float percent) {
		if (!barFullScaleKept) {
			barFullScaleX = bar.localScale.x;
			barFullScaleKept = true;
		}
		Vector3 scale = bar.localScale;
		scale.x = barFullScaleX * Mathf.Clamp01(percent);
		bar.localScale = scale;
	}
}
