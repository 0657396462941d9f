/*
 * A hero that, on spell 1, fires its child weapon repeatedly for a fixed time and, on spell 2,
 * places a shield on each same-tag character. Spell 1 runs as a chain of coroutines: each one
 * fires once, waits attackTimeInterval and starts the next. A loop number and a stop flag end the
 * chain. For p2 the AI alternates the spells, waiting the cooldown of the one just tried.
 */
using UnityEngine;
using System.Collections;

public class HeroIronMan : Hero {
    public GameObject ironManShield;
	public AudioClip audioSpell2;
	
	public float SPELL1_DURATION = 2f;
    public float SPELL2_SHEILD_ENLARGE_TIME = 0.78f;
	public float SPELL2_SHEILD_SHRINK_TIME = 0.8f;
	public float SPELL2_SHEILD_ACTIVE_TIME = 5f;
	
	private int aiSpellCast = 1;
	protected Weapon weapon;

	private bool stopSpell1=false;
	private int spell1Loop=0;
	
	#region implementation of the Hero: №
    protected override void Awaked()
    {
        // Find returns null when there is no child named weapon, and the GetComponent call on that
        // null throws, so the object needs that child.
        this.weapon =this.transform.Find("weapon").GetComponent<Weapon>();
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
        this.StartCoroutine(this.raiseHandAndAttack());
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
	
	/// <summary>
	/// Waits one frame. Clears any leftover stop flag so the new loop is not ended at once, then
	/// starts firing and schedules the stop after SPELL1_DURATION (2 s by default). The loop of an
	/// earlier cast, which may not have seen its stop yet, ends at its next step.
	/// </summary>
	private IEnumerator raiseHandAndAttack()
    {
        yield return false;
        if (this.stopSpell1)
        {
            this.stopSpell1 = false;
        }
        this.StartCoroutine(this.attackRepeatly(++this.spell1Loop));

        // stopAllSpell is called by name after SPELL1_DURATION. It makes spell 1 ready again and
        // raises the flag that the loop checks.
        this.Invoke("stopAllSpell", this.SPELL1_DURATION);
    }
    
    private IEnumerator attackRepeatly(int loop)
    {
        // A loop whose number is not the latest stops here, so only the newest cast keeps firing.
        if (loop != this.spell1Loop) yield break;
        if (!this.stopSpell1)
        {
            // Leaving Attack or losing the weapon ends the loop without clearing stopSpell1; the
            // next cast clears it in raiseHandAndAttack.
            if (this.state == Hero.State.Attack && this.weapon!=null)
            {
                this.weapon.setPlayerSide(this.tag == "p1");
                this.weapon.CastAttack(this.dmg);

                if (this.anim != null)
                {
                    this.anim.SetTrigger("attack1_emit");
                }
                
                
                yield return new WaitForSeconds(this.attackTimeInterval);
                this.StartCoroutine(this.attackRepeatly(loop));
            }

        }else{
            // The step that sees the stop clears the flag again, so the flag does not end a later
            // loop.
            this.stopSpell1=false;
        }
    }
    private void stopAllSpell(){
    	this.spell1Ready=true;
		this.stopSpell1=true;
    }    
    
   	private IEnumerator makeShields(){
        if (this.anim != null)
        {
            this.anim.SetTrigger("attack2");
        }  	
   		// Each same-tag character, the hero included, gets a shield at its origin, with linkedChar
   		// and the timings set on the shield script.
   		CharacterBasic[] allCharBasics=FindObjectsOfType<CharacterBasic>();
   		foreach(CharacterBasic teammate in allCharBasics){
   			if(teammate!=null)
   			{
   				if(teammate.tag==this.tag){//是队友的话：
   					GameObject shield=(GameObject)GameObject.Instantiate(this.ironManShield);
	                shield.transform.parent = teammate.transform;
	                shield.transform.localPosition = Vector3.zero;
	                IronManShield script = shield.GetComponent<IronManShield>();
	                script.linkedChar = teammate;
                    script.SPELL2_SHEILD_ENLARGE_TIME =this.SPELL2_SHEILD_ENLARGE_TIME;
					script.SPELL2_SHEILD_ACTIVE_TIME = this.SPELL2_SHEILD_ACTIVE_TIME;
   				}
   			}
   			
   		}
        this.spell2Ready=true;
        // The stand trigger fires after the enlarge time plus the active time, 5.78 s by default.
        yield return new WaitForSeconds(this.SPELL2_SHEILD_ENLARGE_TIME+this.SPELL2_SHEILD_ACTIVE_TIME);
        if(this.anim!=null){
            this.anim.SetTrigger(CharacterBasic.ANIM_TRIGGER_STAND);
        }
    }
    
}
