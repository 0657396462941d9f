/*
 * At Start, sets the sprite's x to the camera's right screen edge minus half the sprite width
 * minus 0.3 world units.
 */
using UnityEngine;

public class UIPanelAlignRight : MonoBehaviour {
	// Use this for initialization
	void Start () {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();	
		float celLenW = sr.bounds.size.x;
		
		float RightX = Camera.main.ScreenToWorldPoint(new Vector3 (
			Screen.width,
			0,
			0)).x - celLenW / 2 - 0.3f;
			
		Vector3 NewPosition = transform.position;
		NewPosition.x = RightX;
		transform.position = NewPosition;
	}
}
