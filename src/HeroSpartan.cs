/*
 * A hero with two timed spells. Spell 1 drops arrows from a fixed point at x 0 and the height of
 * the CloudMaxHeight object, one every emitTimeInterval, sweeping their angle between fromAngle
 * and toAngle. Spell 2 hides the ring, shows the enlarge light and sets which side its
 * BulletEnlarge belongs to. Each spell is undone by a method called by name after its duration.
 * For p2 the AI alternates the two spells.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroSpartan : Hero {

    public float emitTimeInterval=0.2f;
    public GameObject arrowBullet;
    public float SPELL1_DURATION=6f;
    public float SPELL2_DURATION=6f;

    public float fromAngle=30;
    public float toAngle=90;
    public float angleDiff=-10;
	
	public GameObject ring;
	public GameObject enlargeLight;
	
	public AudioClip audioSpell1;
	public AudioClip audioSpell2;
	
	private float topMostPosY;
	private float midX;
	
	private float currentAngle;
	
	private bool spelling1=false;
	private int spell1Loop=0;
	private bool spelling2=false;
	private int aiSpellCast = 1;
	
	private List<CharacterBasic> teammateCharBasics;
	
	#region implementation of the Hero: №
    protected override void Started(){
    	this.teammateCharBasics=new List<CharacterBasic>();
   		CharacterBasic[] allCharBasics=FindObjectsOfType<CharacterBasic>();
   		foreach(CharacterBasic cb in allCharBasics){
   			if(cb.tag.Equals(this.tag)){
   				this.teammateCharBasics.Add(cb);
   			}
   		}

        // A scene object named CloudMaxHeight must exist when started; its y sets the height the
        // arrows drop from.
        this.topMostPosY=GameObject.Find("CloudMaxHeight").transform.position.y;
        this.midX=0;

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
        this.callArrows();
        
        this.audio.clip=this.audioSpell1;
        this.audio.Play();
        
        // stopSpell1 is called by name after SPELL1_DURATION, 6 s by default.
        this.Invoke("stopSpell1",this.SPELL1_DURATION);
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
        this.getAngry();
        
        this.audio.clip=this.audioSpell2;
        this.audio.Play();
        
        // stopSpell2 is called by name after SPELL2_DURATION and restores the ring, the light and
        // readiness.
        this.Invoke("stopSpell2",this.SPELL2_DURATION);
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
	
	#region arow call spell 1:

    
    private void callArrows()
    {
        // Each cast restarts the sweep at fromAngle, but angleDiff keeps whatever sign the last
        // volley left it with.
        this.currentAngle=this.fromAngle;
        if(this.anim!=null){
            this.anim.SetTrigger("attack1");
        }
        this.StartCoroutine(this.attackRepeatly(++this.spell1Loop));

    }

    /// <summary>
    /// Waits before each arrow, so the first arrow lands after 0.2 s by default. The volley ends at
    /// the first step where spelling1 is false, the state is not Attack or a later cast has begun.
    /// </summary>
    private IEnumerator attackRepeatly(int loop)
    {
        if(this.spelling1 && loop==this.spell1Loop){
            if(this.state==State.Attack){
                yield return new WaitForSeconds(this.emitTimeInterval);
                GameObject arrowInstance=(GameObject)GameObject.Instantiate(this.arrowBullet);
                Bullet bullet=arrowInstance.GetComponent<Bullet>();
                bullet.dmg=this.dmg;
                // Every arrow starts from the same point; only its rotation changes along the
                // sweep.
                bullet.transform.position=new Vector3(this.midX,this.topMostPosY,0);
                
                float quaternionZ=(this.tag=="p1")?this.currentAngle:currentAngle;
                
                bullet.setQuaternionZ(quaternionZ);
                bullet.setPlayerSide(this.tag=="p1");
                bullet.tag="bullet";

                // With the defaults 30, 90 and -10, arrows go out at 30, 30, 40, 50, 60, 70, 80,
                // 80, 70 and onward. Each bound turns the step, and the angle at the turn repeats.
                this.currentAngle+=this.angleDiff;
                // When either bound is reached, the step is reversed and applied once more, moving
                // the angle back inside. The bounds are the larger and the smaller of the two angles.
                if(this.currentAngle>=Mathf.Max(this.fromAngle,this.toAngle)||this.currentAngle<=Mathf.Min(this.fromAngle,this.toAngle)){
                    this.angleDiff=-this.angleDiff;
                    this.currentAngle+=angleDiff;
                }

                // Each step starts the next one, so a volley is a chain of coroutines rather than
                // one loop.
                this.StartCoroutine(this.attackRepeatly(loop));
            }
        }
    }

    /// <summary>
    /// The running loop ends at its next check, and spell 1 can be cast again at once: a new cast
    /// starts its own loop.
    /// </summary>
    private void stopSpell1(){
    	this.spelling1=false;
		this.spell1Ready=true;
    }
    #endregion 
    #region GetAngry spell2:
    private void getAngry(){
        if(this.anim!=null)
        {
            this.anim.SetTrigger("attack2");
        }
        // The ring and the enlarge light swap visibility for the spell's duration and are swapped
        // back in stopSpell2.
        this.ring.SetActive(false);
		this.enlargeLight.SetActive(true);
		BulletEnlarge be=this.enlargeLight.GetComponent<BulletEnlarge>();
		// The enlarge effect gets its side on every cast, following the hero's tag.
		be.isPlayerSide=this.tag=="p1";
    }

	private void stopSpell2(){
        if(this.anim!=null){
            this.anim.SetTrigger(CharacterBasic.ANIM_TRIGGER_STAND);
        }
		this.ring.SetActive(true);
		this.enlargeLight.SetActive(false);
		this.spelling2=false;
		this.spell2Ready=true;
    }       
    #endregion
}
