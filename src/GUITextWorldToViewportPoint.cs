using UnityEngine;

public class GUITextWorldToViewportPoint : MonoBehaviour
{	
	void Start ()
	{
		refreshPosition ();	
	}

	/// <summary>
	/// Converts the position in place, so a second call projects a value that is already in
	/// viewport space.
	/// </summary>
	public void refreshPosition ()
	{	
		//converts texts world position ot viewport position(0,0 is left bottom, 1,1 is right top)
		guiText.transform.position = Camera.main.WorldToViewportPoint (guiText.transform.position);
	}
}
