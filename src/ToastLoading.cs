using UnityEngine;

public class ToastLoading : MonoBehaviour 
{
	/// <summary>
	/// A single flag shared by all toasts. Disabling or destroying any one of them clears it even
	/// if another is still showing.
	/// </summary>
	public static bool isActive;
	
	[HideInInspector]
	public int GUI_DEPTH = -1;
	
	public GUIStyle styleLabel;
	public Texture2D bg;
	public Texture2D[] loadingFrames;
	
	public string loadingMsg = "Loading . . .";
	public int framesPerSecond = 6;
	public bool showBg = true;
	public bool resetInput = true;
	
	void OnEnable()
	{
		ToastLoading.isActive = true;
	}
	
	void OnDestroy()
	{
		ToastLoading.isActive = false;
	}
	
	void OnDisable()
	{
		ToastLoading.isActive = false;
	}

	void OnGUI ()
	{
		GUI.depth = GUI_DEPTH;
		
		// Determine the rect to draw the bg on
	
		float w = Screen.width * 0.5f; // 50% screen width
		// On a 1920x1080 screen the background is 960x540 at (480,270), and the icon is 384 px
		// wide.
		float h = Screen.height * 0.5f; // 50% screen height
		float x = (Screen.width - w) * 0.5f; // Center x
		float y = (Screen.height - h) * 0.5f; // Center y
		
		// draw the bg
		if (showBg) 
			GUI.DrawTexture(new Rect(x, y, w, h), bg);
		
		// Determine the rect of loading icon inside the bg
		float iconSize = w * 0.4f; // 40% of bg's width
		float iconX = x + (w - iconSize) * 0.5f;
		// The 0.35 factor places the icon above the background's vertical center, leaving room for
		// the label.
		float iconY = y + (h - iconSize) * 0.35f;
		
		// Determine the current frame in the animation
		int frame = (int) (Time.timeSinceLevelLoad * framesPerSecond);
		// loadingFrames must be non-empty, since the frame index is taken modulo its length.
		frame = frame % loadingFrames.Length;
		
		// draw the current frame
		GUI.DrawTexture(new Rect(iconX, iconY, iconSize, iconSize), loadingFrames[frame]);
		
		// Draw the loading message
		float labelHeight = iconSize * 0.5f; // half of the icon's size
		float labelSizeX = w * 0.7f;
		float labelX = x + (w - labelSizeX) * 0.5f;
		float labelY = iconY + iconSize * 0.8f;
		GUI.Label(new Rect(labelX, labelY, labelSizeX, labelHeight), loadingMsg, styleLabel);
		
	}
	
	/// <summary>
	/// With resetInput on, input axes are cleared every frame for as long as the toast is enabled.
	/// </summary>
	void Update()
	{
		if (resetInput)
			Input.ResetInputAxes();
	}
}
