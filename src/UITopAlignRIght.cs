/*
 * On Awake, sets this object's x to the screen's right edge minus the width of the gem bar's "bar"
 * sprite.
 */
using UnityEngine;

public class UITopAlignRIght : MonoBehaviour {
	public UITopAlignRIght() 
	{
		
	}
	
	void Awake() 
	{
		Renderer rend = this.transform.Find("gem_bar").Find("bar").GetComponent<SpriteRenderer>();
		float alignRightX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - rend.bounds.size.x;
		
		Vector3 pos = transform.position;
		pos.x = alignRightX;
		transform.position = pos;
	}
}
