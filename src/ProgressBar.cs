/*
 * Shows a progress fraction through a shader mask and a percent label. The label is hidden only at
 * exactly zero.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	
	public ClipShaderControl shaderControl;
	public GUIText displayPercent;
	public float progress = 0;
	
	void Awake() {
		this.setProgress(0);
	}
	
	public void setProgress(float percent) {
		if (percent == 0) {
			this.displayPercent.gameObject.SetActive(false);
		}
		else {
			this.displayPercent.gameObject.SetActive(true);
		}
		this.progress = percent;
		shaderControl.setMask(percent);
		// A value of 0.256 shows as "25.6%".
		displayPercent.text = (percent * 100).ToString("0.0") + "%";
	}
	
}
