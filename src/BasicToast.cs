using UnityEngine;

/// <summary>
/// Short message on the prefab "GUI/Basic Toast", drawn with OnGUI in the middle of the screen.
/// Set it up with the chained setters, then commit() shows it for the duration and destroys it.
/// </summary>
public class BasicToast : MonoBehaviour {
	
	/// <summary>
	/// In front of the screens (0) and the dialogs; a toast has nothing to click.
	/// </summary>
	private const int GUI_DEPTH = -3;
	
	private string msg = "";
	private Vector2 size = new Vector2(400, 250);
	private float duration = 2f;
	private bool committed = false;
	
	public BasicToast setMsg (string msg) {
		this.msg = msg;
		return this;
	}
	
	/// <summary>
	/// Width and height in screen pixels.
	/// </summary>
	public BasicToast setSize (Vector2 size) {
		this.size = size;
		return this;
	}
	
	/// <summary>
	/// Seconds the toast stays on screen after commit.
	/// </summary>
	public BasicToast setDuration (float duration) {
		this.duration = duration;
		return this;
	}
	
	public void commit () {
		committed = true;
		Destroy(gameObject, duration);
	}
	
	void OnGUI () {
		if (!committed) return;
		
		GUI.depth = GUI_DEPTH;
		
		Rect rect = new Rect((Screen.width - size.x) * 0.5f, (Screen.height - size.y) * 0.5f, size.x, size.y);
		GUI.Box(rect, "");
		GUI.Label(rect, msg);
	}
}
