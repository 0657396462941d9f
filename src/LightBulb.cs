/*
 * Plays its lit idle animation when hurt, whatever the damage amount.
 */
using UnityEngine;

public class LightBulb : CharacterBasic {
    private string ANIM_IDLE_LIGHT = "stand_lighting";

    public override void onHurted(int dmgTaken)
    {
        if(this.anim)
            this.anim.SetTrigger(ANIM_IDLE_LIGHT);
    }

}
