using UnityEngine;

public class SpriteInOrder : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every instance. Each new one takes the next sprite, wrapping at
	/// its own sprites.Length.
	/// </summary>
	private static int index = 0;

	public Sprite[] sprites;

	void Awake () {
	}
	
	void Start ()
	{
		GetComponent<SpriteRenderer>().sprite = sprites[index];
		
		index ++;
		if (index >= sprites.Length) {
			index = 0;
		}
	}
}
