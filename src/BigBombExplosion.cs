/*
 * Deals area damage once when hurtCharacters is called, then destroys its own object after
 * animDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class BigBombExplosion : MonoBehaviour {
	
	public float animDuration = 1.0f;
	
	public void hurtCharacters(int dmg, bool leftPlayerSide) {
		CircleCollider2D	circleCollider = GetComponent<CircleCollider2D>();
		// The radius is scaled by the x scale only, so a 0.5 collider on an object scaled 3
		// reaches 1.5 units.
		Collider2D [] colliders = 
			Physics2D.OverlapCircleAll(transform.position, circleCollider.radius * transform.localScale.x);
			
		foreach (Collider2D coll in colliders) {
			string tag = coll.tag;
			// Only the opposing side is hit: the left side damages p2, the right side damages p1,
			// and colliders without CharacterBasic are skipped.
			if ((tag == "p1" && !leftPlayerSide) || (tag == "p2" && leftPlayerSide)) {
				CharacterBasic	cBasic = coll.transform.GetComponent<CharacterBasic>();
				if (cBasic != null) {
					cBasic.hurt(dmg);
				}
			}
		}
		
		StartCoroutine(killObject(animDuration));
	}
	
	private IEnumerator killObject (float time) {
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
