using UnityEngine;

public class BigEye : CharacterShoot {

	public BigEye() {
		
	}//end BigEye
	
	/// <summary>
	/// Fires the laser once per entry into Attack, with no repeat loop and no random start delay.
	/// </summary>
	public override void startAttack() {
		base.baseStartAttack();
		
		// Returns early when already attacking, so a second laser is never cast on top of the
		// first.
		if (state == State.Attack) {
			return;
		}
		state = State.Attack;
		
		if (state == State.Attack) {
			//laser do not need start up time
			weapon.setPlayerSide(tag == "p1");
			weapon.CastAttack(dmg);
			
			if (anim != null) {
				anim.SetTrigger("stand1");
			}
			//no need to repeat attack, since the continous laser already does DPS
		}
	}//end startAttack
	
	/// <summary>
	/// Any switch to Stand removes the laser, and a cast still waiting for its delay is dropped.
	/// That includes stun and death, because both call setStateStand.
	/// </summary>
	public override void stateChanged() {
		if (state == State.Stand) {
			BigEyeWeapon weaponInstance = weapon as BigEyeWeapon;
			weaponInstance.StopAllCoroutines();
			if (weaponInstance.laserInstance != null) {
				Destroy(weaponInstance.laserInstance.gameObject);
			}
		}
	}
}
