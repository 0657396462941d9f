/*
 * Plays the hurt animation trigger on every hit, whatever the damage.
 */
using UnityEngine;

public class UmbrellaMan : CharacterShoot {
    public const string ANIM_TRIGGER_HURT = "hurt";

    public override void onHurted(int dmgTaken)
    {
        if(this.anim)
            this.anim.SetTrigger(ANIM_TRIGGER_HURT);
    }
}
