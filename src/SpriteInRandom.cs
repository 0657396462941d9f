/*
 * Picks one sprite at random in Awake; the integer Random.Range excludes sprites.Length, so any
 * element can be chosen.
 */
using UnityEngine;

public class SpriteInRandom : MonoBehaviour {

	public Sprite[] sprites;
	
	// Use this for initialization
	void Awake () {
		int i = Random.Range(0, sprites.Length);
		GetComponent<SpriteRenderer>().sprite = sprites[i];
	}
	
	void Start () {
	}
	
	void Update () {
	
	}
}
