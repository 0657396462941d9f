/*
 * Every frame, places this GUIText at positionRef's viewport position.
 */
using UnityEngine;

public class GUITextWorldToViewPort2 : MonoBehaviour
{

	public Transform positionRef;

	private void Update ()
	{
		guiText.transform.position = Camera.main.WorldToViewportPoint (positionRef.position);
	}
}
