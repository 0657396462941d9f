using UnityEngine;
using System.Collections;

/// <summary>
/// Once the shield has grown for SPELL2_SHEILD_ENLARGE_TIME, doubles the shielder's attack speed
/// for SPELL2_SHEILD_ACTIVE_TIME, then triggers the shrink animation.
/// </summary>
public class EveShield : MonoBehaviour {

	[HideInInspector]
	public float SPELL2_SHEILD_ENLARGE_TIME;
	[HideInInspector]
	public float SPELL2_SHEILD_ACTIVE_TIME;
	
	[HideInInspector]
	public CharacterBasic shielder;

	void Start () {
		StartCoroutine (shieldAction ());
	}

	private IEnumerator shieldAction() {
		yield return new WaitForSeconds (SPELL2_SHEILD_ENLARGE_TIME);
		// when shield is BIGGEST

		float originalAttackSpeed = shielder.attackSpeed;
		shielder.setAttackSpeed(originalAttackSpeed * 2f);

		yield return new WaitForSeconds (SPELL2_SHEILD_ACTIVE_TIME);

		// Restores the saved value rather than halving it, so a speed of 1 goes to 2 and back to
		// exactly 1.
		shielder.setAttackSpeed (originalAttackSpeed);

		GetComponent<Animator>().SetTrigger("shrink");
	}
}
