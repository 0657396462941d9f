/*
 * Begins the dying-time destruction of any character tagged "p1" or "p2" that enters this trigger.
 */
using UnityEngine;

public class WallBottom : MonoBehaviour
{

	void OnTriggerEnter2D(Collider2D coll) {
		string tempTag = coll.tag;

		if (tempTag == "p1" || tempTag == "p2") {
			CharacterBasic c = coll.transform.GetComponent<CharacterBasic>();
			StartCoroutine(c.destroyGameObject(CharacterBasic.ANIM_DYING_TIME));
		}
	}
}
