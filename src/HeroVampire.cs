/*
 * A hero that sends bats across the field on spell 1 and, when hurt while not casting, heals
 * teammates. Started finds the walls, the core and the heal circle's parts and gathers same-tag
 * characters. Spell 1 emits a bat every emitTimeInterval from one wall at the core's height,
 * sweeping the angle until stopSpell1 runs after SPELL1_DURATION. Spell 2 does nothing, and the p2
 * AI casts only spell 1, every spell1CoolDown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroVampire : Hero {
	
    public GameObject healCircle;
	public float SPELL1_DURATION=8f;
    public GameObject batBullet;
    public float dmgPortionToHealAmt=1f;
	public float emitTimeInterval=0.2f;
    public float fromAngle=45;
    public float toAngle=-45;
    public float angleDiff=-10;
    
    private bool isSpelling1=false;
    private int spell1Loop=0;
	private Animator healAnim;
	private CircleCollider2D healCollider;
	private SpriteRenderer healSpriteRenderer;
	
	private List<CharacterBasic> teammateCharBasics;
	private float healRadius;
	
	private float leftMostPosX;
	private float rightMostPosX;
	private float corePosY;
	private float currentAngle;
	
	#region implementation of the Hero: №
    protected override void Started(){
    	// Bats start 1 unit inside each wall. Scene objects named wallLeft, wallRight and
    	// core(Clone) must exist when started.
    	this.leftMostPosX=GameObject.Find("wallLeft").transform.position.x+1;
    	this.rightMostPosX=GameObject.Find("wallRight").transform.position.x-1;
    	this.corePosY=GameObject.Find("core(Clone)").transform.position.y;
		this.healAnim=this.healCircle.GetComponent<Animator>();
		this.healCollider=this.healCircle.GetComponent<CircleCollider2D>();
		this.healSpriteRenderer=this.healCircle.GetComponent<SpriteRenderer>();
		// The heal reach scales the collider radius by the circle sprite's width, so a radius of
		// 0.5 on a sprite 4 units wide gives 2 units.
		this.healRadius=this.healCollider.radius*this.healSpriteRenderer.bounds.size.x;
		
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
        this.isSpelling1=true;
        this.callBats();
        
        this.audio.Play();
    }//castSpell1

    public override void castSpell2()
    {
    }//castSpell2

    public override void startHeroAI()
    {
    	this.StartCoroutine(this.aiCast(1f));
    }
    #endregion 
	
	private IEnumerator aiCast(float delay){
		yield return new WaitForSeconds(delay);
		this.castSpell1();
		this.StartCoroutine(this.aiCast(this.spell1CoolDown));
	}

    #region FX animation of the bats.
    
    private void callBats()
    {
        this.currentAngle=this.fromAngle;
        if(this.anim!=null)
        {
            this.anim.SetTrigger("attack1");
        }
        
        
        // A loop of an earlier cast, which may not have seen its stop yet, ends at its next step.
        this.StartCoroutine(this.attackRepeatly(++this.spell1Loop));
        this.Invoke("stopSpell1",this.SPELL1_DURATION);
    }

    private IEnumerator attackRepeatly(int loop)
    {
        if(this.isSpelling1 && loop==this.spell1Loop){
            if(this.state==State.Attack){
                yield return new WaitForSeconds(this.emitTimeInterval);
                GameObject batInstance=(GameObject)GameObject.Instantiate(this.batBullet);
                BatBullet bullet=batInstance.GetComponent<BatBullet>();
                bullet.dmg=this.dmg;
                bullet.caller=this;
                if(this.tag=="p1"){
                    // A p1 hero launches from the right wall and a p2 hero from the left, both at
                    // the core's height; any other tag keeps the prefab's position.
                    bullet.transform.position=new Vector3(this.rightMostPosX,this.corePosY,0);
                    bullet.moveVelocity.x=-Mathf.Abs(bullet.moveVelocity.x);
                }else if(this.tag=="p2"){
                    bullet.transform.position=new Vector3(this.leftMostPosX,this.corePosY,0);
                    bullet.moveVelocity.x=-Mathf.Abs(bullet.moveVelocity.x);
                }
                
                // p1 bats take the negated angle, and every bat is flipped horizontally by
                // negating its x scale.
                float quaternionZ=(this.tag=="p1")?-currentAngle:currentAngle;
                bullet.setQuaternionZ(quaternionZ);
                bullet.setPlayerSide(this.tag=="p1");
                bullet.tag="bullet";

                Vector3 scale=bullet.transform.localScale;
                scale.x=-scale.x;
                bullet.transform.localScale=scale;

                // Here fromAngle is the upper bound and toAngle the lower. With 45, -45 and -10,
                // bats go out at 45, 35 and down to -35. Then -45 reaches the lower bound, so the
                // step turns to +10 and the angle returns to -35, which repeats before the climb.
                this.currentAngle+=this.angleDiff;
                if(this.currentAngle>=this.fromAngle||this.currentAngle<=this.toAngle){
                    this.angleDiff=-this.angleDiff;
                    this.currentAngle+=angleDiff;
                }

                this.StartCoroutine(this.attackRepeatly(loop));
            }
        }
    }

    private void stopSpell1(){
    	this.isSpelling1=false;
		this.spell1Ready=true;
    }
    #endregion
    #region vampire job Heal the team.
    public override void onHurted(int dmgTaken)
    {
    	if(this.isSpelling1)return;
        if(this.healAnim!=null){
            this.healAnim.SetTrigger("blink");
        }
		// The centre is the hero's position plus the collider offset, while healRadius was
		// measured once when started.
		Vector2 healCircleCenter=(Vector2)this.transform.position + this.healCollider.center;
		foreach(CharacterBasic team in this.teammateCharBasics){
			if(team!=null){
				float dist=Vector2.Distance(healCircleCenter,(Vector2)team.transform.position);
				if(dist<=this.healRadius){
					// The heal is the hero's own dmg times the portion, not the damage taken. dmg
					// 12 with portion 1.5 gives 18, so hp 90 of 100 becomes 100.
					team.hp=(int)Mathf.Min(team.hp+this.dmg*this.dmgPortionToHealAmt,team.fullHp);
				}
			}
		}
    }
    #endregion 
}
