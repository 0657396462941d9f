/*
 * When this ball is hurt, it spawns a shield object at its position, tags it for the ball's side,
 * and gives it ballShieldHp as both current and full hp.
 */
using UnityEngine;

public class BallShieldManBall : Bullet {
	
	public GameObject ballShieldObject;
	public int ballShieldHp;
	
	override protected void onJustHurted (int dmgTaken) {
		GameObject obj = Instantiate(ballShieldObject, transform.position, Quaternion.identity) as GameObject;
		CharacterBasic cBasic = obj.GetComponent<CharacterBasic>();
		cBasic.setTag	(playerSide ? "p1" : "p2");
		cBasic.hp = ballShieldHp;
		cBasic.fullHp = ballShieldHp;
	}
	
}
