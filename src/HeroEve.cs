/*
 * A hero whose first spell spawns a UFO carrying the hero's damage, side tag and lifetime, and
 * whose second spell puts a glass shield on each character with the same tag. A cast is refused
 * when its spell is not ready. Outside Attack it is also refused and reported through the
 * callback. For p2 the AI alternates the two spells, waiting the cooldown of the spell just tried.
 */
using UnityEngine;
using System.Collections;

public class HeroEve : Hero {
	public GameObject UFO;
   	public GameObject glassShield;
    public float SPELL1_DURATION = 6f;
    public float SPELL2_SHEILD_ENLARGE_TIME = 0.78f;
	public float SPELL2_SHEILD_SHRINK_TIME = 0.8f;
	public float SPELL2_SHEILD_ACTIVE_TIME = 5f;
	
	public AudioClip audioSpell2;
	
	private int aiSpellCast = 1;

	#region implementation of the Hero: №
    public override void castSpell1()
    {
        if(!this.spell1Ready)return;
        if(this.state!=State.Attack)
        {
            if (this.callback != null)
            {
                this.callback.heroCannotAttack(string.Empty, this.state);
            }
            return;
        }

        this.spell1Ready=false;
        this.callUFO();
    }//castSpell1

    public override void castSpell2()
    {
        if(!this.spell2Ready)return;
        if(this.state!=State.Attack)
        {
            if (this.callback != null)
            {
                this.callback.heroCannotAttack(string.Empty, this.state);
            }
            return;
        }
        this.spell2Ready=false;
        this.StartCoroutine(this.makeShields());
        
        audio.clip=audioSpell2;
        audio.Play();
    }//castSpell2

    public override void startHeroAI()
    {
    	this.StartCoroutine(this.aiCast(1f));
    }
    #endregion 

	private IEnumerator aiCast(float delay){
		yield return new WaitForSeconds(delay);
		float nextDelay=0;
		// aiSpellCast toggles between 1 and 2. A cast refused for readiness or state still flips
		// it and still waits that spell's cooldown.
		if(this.aiSpellCast==1){
			this.castSpell1();
			nextDelay=this.spell1CoolDown;
			this.aiSpellCast=2;
		}else{
			this.castSpell2();
			nextDelay=this.spell2CoolDown;
			this.aiSpellCast=1;
		}
		this.StartCoroutine(this.aiCast(nextDelay));
	}
	
    private void callUFO(){
    	if(this.anim != null)
        {
            this.anim.SetTrigger("attack1");
        }
        GameObject ufoInstance=(GameObject)GameObject.Instantiate(this.UFO);
        EveUFO ufo=ufoInstance.GetComponent<EveUFO>();
        ufo.dmg=this.dmg;
        ufo.tag=this.tag;
        ufo.destroyTime=this.SPELL1_DURATION;
        // Readiness is restored as soon as the UFO is spawned, so a player can cast again straight
        // away; the UFO's lifetime is SPELL1_DURATION.
        this.spell1Ready=true;
    }//callUFO method.
    
   	private IEnumerator makeShields(){
        if (this.anim != null)
        {
            this.anim.SetTrigger("attack2");
        }  	
   		// Every CharacterBasic with the same tag, the hero included, gets a shield parented at its
   		// origin, so the shield moves with its wearer. The timings are copied onto each shield
   		// script.
   		CharacterBasic[] allCharBasics=FindObjectsOfType<CharacterBasic>();
   		foreach(CharacterBasic teammate in allCharBasics){
   			if(teammate.tag==this.tag){//是队友的话：
   				GameObject shield=(GameObject)GameObject.Instantiate(this.glassShield);
                shield.transform.parent = teammate.transform;
                shield.transform.localPosition = Vector3.zero;
                EveShield script = shield.GetComponent<EveShield>();
                script.shielder = teammate;

                script.SPELL2_SHEILD_ENLARGE_TIME =this.SPELL2_SHEILD_ENLARGE_TIME;
                script.SPELL2_SHEILD_ACTIVE_TIME = this.SPELL2_SHEILD_ACTIVE_TIME;
   			}
   		}
        this.spell2Ready=true;
        // The stand trigger waits for the enlarge time plus the active time, 0.78 + 5 = 5.78 s by
        // default; the shrink time is not included.
        yield return new WaitForSeconds(this.SPELL2_SHEILD_ENLARGE_TIME+this.SPELL2_SHEILD_ACTIVE_TIME);
        if(this.anim!=null){
            this.anim.SetTrigger(CharacterBasic.ANIM_TRIGGER_STAND);
        }
    }
    
}
