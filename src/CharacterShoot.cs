using UnityEngine;
using System.Collections;

public class CharacterShoot : CharacterBasic {
	
	protected Weapon weapon;

	public CharacterShoot() {
	}
	
	protected override void Awaked() {
		Transform weaponTrans = transform.Find("weapon");
		if (weaponTrans != null) {
			weapon = weaponTrans.GetComponent<Weapon>();
		}
	}//end Awaked

	protected override void FixedUpdated() {
		
	}
	
	public override void startAIAction() {
		startAttack();
	}//end startAIAction

	//attack, the chracter now starts to attack
	public override void startAttack() {
		base.baseStartAttack();
		if (state == State.Attack) {
			return;
		}
		state = State.Attack;
		
		Invoke("attackRepeat", attackRandomStartDelay);
	}//end startAttack
	
	public void attackRepeat() {
		StartCoroutine(attackRepeatly());
	}//end attackRepeat
	
	/// <summary>
	/// Each pass starts a fresh coroutine. The loop ends at the first pass where the state is no
	/// longer Attack or there is no weapon.
	/// </summary>
	IEnumerator attackRepeatly() {
		if (state == State.Attack && weapon != null) {
			weapon.setPlayerSide(tag == "p1");
			weapon.CastAttack(dmg);
			if (anim != null) {
				anim.SetTrigger(ANIM_TRIGGER_ATTACK);
			}
			yield return new WaitForSeconds(attackTimeInterval);
			
			//back to loop
			StartCoroutine(attackRepeatly());		
		}
	}//end attackRepeatly
}//end class CharacterShoot
