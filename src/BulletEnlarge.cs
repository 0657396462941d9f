/*
 * Trigger zone that enlarges same-side bullets once each; extraTag 100 marks a boosted bullet so
 * no zone boosts it again.
 */
using UnityEngine;

public class BulletEnlarge : MonoBehaviour {

	public bool isPlayerSide;
	public float scaleFactor = 2f;
	public float dmgFactor = 2f;

	void Start () {
	
	}

	void OnTriggerEnter2D (Collider2D coll) {
		string collTag = coll.tag;

		if (collTag == "bullet") { 
			Bullet collBullet = coll.GetComponent<Bullet>();
			if (collBullet.extraTag != 100) { 
				if ((collBullet.playerSide && isPlayerSide) || ((!collBullet.playerSide) && (!isPlayerSide))) { 
					// The cast truncates: dmg 3 with a dmgFactor of 1.5 gives 4.
					collBullet.dmg = (int) (collBullet.dmg * dmgFactor);
					coll.transform.localScale = coll.transform.localScale * scaleFactor;
					collBullet.extraTag = 100;
				}
			}
		}
	}
}
