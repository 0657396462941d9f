/*
 * Bullet whose hp is given back right after each hit, so hurt never destroys it.
 */
using UnityEngine;

public class DuckLaser : Bullet {

	protected override void onJustHurted (int dmgTaken) {
		hp += dmgTaken;
	}
}
