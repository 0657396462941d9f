using UnityEngine;

public class SpriteInOrder : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every instance. Each new one takes the next sprite, wrapping at
	/// its own sprites.Length, also when a longer array left the index past its end.
	/// </summary>
	private static int index = 0;

	public Sprite[] sprites;

	void Awake () {
	}
	
	void Start ()
	{
		GetComponent<SpriteRenderer>().sprite = sprites[index % sprites.Length];
		
		index ++;
		if (index >= sprites.Length) {
			index = 0;
		}
	}
}
