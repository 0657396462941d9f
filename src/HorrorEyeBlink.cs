/*
 * Makes a sprite blink: after a random 2 to 7 second wait it hides the sprite for
 * eyeCloseDuration, and the next wait starts at the same moment.
 */
using UnityEngine;
using System.Collections;

public class HorrorEyeBlink : MonoBehaviour
{
	private float blinkInterval;
	public float eyeCloseDuration;
	private SpriteRenderer sprite;

	// Use this for initialization
	void Awake ()
	{
		sprite = GetComponent<SpriteRenderer>();
	}
	
	void Start ()
	{
		StartCoroutine(blink());
	}
	
	private IEnumerator blink()
	{
		blinkInterval = Random.Range(2f, 7f);
		yield return new WaitForSeconds(blinkInterval);
		
		if (sprite != null)
		{
			StartCoroutine(closeEye());
			// Each cycle starts a fresh coroutine, and the loop stops once the sprite is missing.
			StartCoroutine(blink());
		}
	}
	
	private IEnumerator closeEye()
	{
		sprite.enabled = false;
		yield return new WaitForSeconds(eyeCloseDuration);
		sprite.enabled = true;
		
	}
}
