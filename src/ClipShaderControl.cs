using UnityEngine;

/// <summary>
/// Shows only part of a sprite through its clip shader: the renderer's material gets the shown
/// fraction, 0 (nothing) to 1 (all), measured from the left.
/// </summary>
public class ClipShaderControl : MonoBehaviour {

	/// <summary>
	/// The clip shader's float property that holds the shown fraction.
	/// </summary>
	public const string SHADER_MASK = "_Mask";

	[HideInInspector]
	public float mask = 1f;

	/// <summary>
	/// Clamped to 0..1. Uses renderer.material, so each bar clips on its own copy of the material.
	/// </summary>
	public void setMask(float percent) {
		mask = Mathf.Clamp01(percent);
		renderer.material.SetFloat(SHADER_MASK, mask);
	}
}
