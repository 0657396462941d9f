/*
 * After SPELL2_SHEILD_ENLARGE_TIME, makes linkedChar invulnerable for SPELL2_SHEILD_ACTIVE_TIME,
 * then starts the shrink animation and ends invulnerability; linkedChar and both times must be set
 * before Start.
 */
using UnityEngine;
using System.Collections;

public class IronManShield : MonoBehaviour {

	[HideInInspector]
	public float SPELL2_SHEILD_ENLARGE_TIME;
	[HideInInspector]
	public float SPELL2_SHEILD_ACTIVE_TIME;
	
	[HideInInspector]
	public CharacterBasic linkedChar;

	void Start () {
		StartCoroutine (action ());
	}
	
	private IEnumerator action() {
		yield return new WaitForSeconds (SPELL2_SHEILD_ENLARGE_TIME);
		// when shield is BIGGEST

		linkedChar.isInvulerable = true;
		
		yield return new WaitForSeconds (SPELL2_SHEILD_ACTIVE_TIME);
		
		GetComponent<Animator>().SetTrigger("shrink");
		linkedChar.isInvulerable = false;
	}
}
