/*
 * A hero that stores damage taken as energy and spends it on spell 1. Spell 1 sets the hero's dmg
 * to the stored energy, zeroes the energy, and fires the child weapon every 1.5 s until
 * stopAllSpell runs after SPELL1_DURATION. Spell 2 puts a JellyManShield on each teammate gathered
 * at start for SPELL2_DURATION. While either spell is running, hurts add no energy. For p2 the AI
 * alternates the spells.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroJellyMan : Hero {
	public GameObject jellyCube;
	public int energy=0;
	
	public AudioClip audioSpell1;
	public AudioClip audioSpell2;
	public float SPELL1_DURATION=1f;
    public float SPELL2_DURATION=6f;
    
    private bool spelling1=false;
    private bool spelling2=false;
    private int aiSpellCast = 1;
    
    protected Weapon weapon;
	private List<CharacterBasic> teammateCharBasics;
	
	private bool stopSpell1=false;
	private int spell1Loop=0;
	#region implementation of the Hero: №
    protected override void Awaked()
    {
        this.weapon =this.transform.Find("weapon").GetComponent<Weapon>();
    }
    
    /// <summary>
    /// Teammates, the hero included, are gathered once when started. Characters spawned later get
    /// no shield, and destroyed ones compare equal to null and are skipped in callJellyShield.
    /// </summary>
    protected override void Started(){
    	this.teammateCharBasics=new List<CharacterBasic>();
   		CharacterBasic[] allCharBasics=FindObjectsOfType<CharacterBasic>();
   		foreach(CharacterBasic cb in allCharBasics){
   			if(cb.tag.Equals(this.tag)){
   				this.teammateCharBasics.Add(cb);
   			}
   		}
    }
    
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
        this.spelling1=true;
        
        // Clearing a leftover stop flag keeps the new burst from ending at its first step.
        if(this.stopSpell1)
        {
            this.stopSpell1=false;
        }
        this.emitBullet();
        
        // With the default 1 s duration and 1.5 s spacing, the burst fires once at the cast. The
        // next step, at 1.5 s, finds the stop and ends.
        this.Invoke("stopAllSpell",this.SPELL1_DURATION);
        
        this.audio.clip=this.audioSpell1;
        this.audio.Play();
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
        this.spelling2=true;
        this.callJellyShield();
        
        this.audio.clip=this.audioSpell2;
        this.audio.Play();
    }//castSpell2

    public override void startHeroAI()
    {
    	this.StartCoroutine(this.aiCast(1f));
    }
    #endregion 
    
	
	private IEnumerator aiCast(float delay){
		yield return new WaitForSeconds(delay);
		float nextDelay=0;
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
	
	#region energy.
    public override void onHurted(int dmgTaken)
    {
    	// Energy grows only while neither spell is active. After taking 30 and then 20 damage, the
    	// next spell 1 fires with dmg 50.
    	if(this.spelling1||this.spelling2)return;
        if(this.anim!=null){
            this.anim.SetTrigger("attack1");
        }
        this.energy+=dmgTaken;
    }//onHurted.
    
    #endregion
    #region emit bullet attack:
    private void emitBullet()
    {
        // The hero's own dmg is overwritten here and keeps that value after the burst.
        this.dmg=this.energy;
        this.energy=0;
        if(this.anim!=null){
            this.anim.SetTrigger("attack1");
        }
        // A loop of an earlier burst, which may not have seen its stop yet, ends at its next step.
        this.StartCoroutine(this.attackRepeatly(++this.spell1Loop));
    }//emitBullet Method.
    
    private IEnumerator attackRepeatly(int loop)
    {
        if (loop != this.spell1Loop) yield break;
        if (!this.stopSpell1)
        {
            if (this.state == Hero.State.Attack && this.weapon!=null)
            {
                this.weapon.setPlayerSide(this.tag == "p1");
                this.weapon.CastAttack(this.dmg);
                
                yield return new WaitForSeconds(1.5f);
                this.StartCoroutine(this.attackRepeatly(loop));
            }

        }else{
            // The step that sees the stop clears it, so it does not end the next burst.
            this.stopSpell1=false;
        }
    }
    #endregion 
    
    private void stopAllSpell(){
		this.stopSpell1=true;
		this.spelling1=false;
		this.spell1Ready=true;
    }
    
    #region job spell 2:
    private void callJellyShield(){
        if(this.anim!=null)
        {
            this.anim.SetTrigger("attack2");
        }
		foreach(CharacterBasic ccbb in this.teammateCharBasics){
			if(ccbb!=null)
			{
				GameObject jellyCubeInstance=(GameObject)GameObject.Instantiate(this.jellyCube);
				// The cube takes the teammate's local scale before parenting, then sits at the
				// teammate's origin.
				jellyCubeInstance.transform.localScale=ccbb.transform.localScale;
				jellyCubeInstance.transform.parent=ccbb.transform;
				jellyCubeInstance.transform.localPosition=Vector3.zero;
				JellyManShield jms=jellyCubeInstance.GetComponent<JellyManShield>();
				jms.activeDuration=this.SPELL2_DURATION;
				jms.linkedChar=ccbb;
			}
		}
        this.StartCoroutine(this.restoreFromSpell2());
    }
    
    private IEnumerator restoreFromSpell2(){
		// spell2Ready returns only after the shield duration, 6 s by default, so spell 2 cannot
		// overlap itself.
		yield return new WaitForSeconds(this.SPELL2_DURATION);

        if(this.anim!=null)
        {
            this.anim.SetTrigger(CharacterBasic.ANIM_TRIGGER_STAND);
        }
        this.spelling2=false;
        this.spell2Ready=true;
    }
    #endregion 
}
