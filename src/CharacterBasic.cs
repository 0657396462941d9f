using UnityEngine;
using System.Collections;

/// <summary>
/// Character basic.
/// 与游戏相关的角色的基类。
/// </summary>
public class CharacterBasic : MonoBehaviour 
{
	public enum State
	{
		Stand,    // 站立
		Attack, //攻击
		Walk,   //行走
	}
	
	public static string STUN_PREFAB_DIZZY = "stun_dizzy_star";
	public static string STUN_PREFAB_FREEZE = "stun_ice";
	public static string STUN_PREFAB_BUBBLE = "no ready yet";
	
	public const string ANIM_TRIGGER_STAND = "stand";
	public const string ANIM_TRIGGER_ATTACK = "attack";
	public const string ANIM_TRIGGER_WALK = "walk";
	
	public const string STUN_PREFAB_DIR = "characters/";
	public const float ANIM_DYING_TIME = 0.2f;
	
	/// <summary>
	/// The bar is 22 px at full hp. The half-width, 11, centres it on GroundCheck and is also the
	/// threshold for turning red.
	/// </summary>
	private const float barMaxLength = 22.0f;
	private const float barMaxLengthHalf = 11.0f;
	
    public int fullHp;
	public int hp = 5;
	public int dmg = 1;
	
	public float walkSpeed = 1.0f;
	public float mass = 10.0f;
	public float rotationZ;
	
	public bool canRoatable = true;
	
	public float attackSpeed = 7.0f;
	
	[HideInInspector]
	public float attackRandomStartDelay;
	
	public AudioClip audioDie;
	
	protected Animator anim;
	protected CharacterHurtNotification hitNotifier;
	protected State state;
	
	protected float moveVelocityX;
	protected float attackTimeInterval;
	
	protected bool died;
	protected GameObject stunObj;
	
	public bool isInvulerable;
	
	//characterHpBar will call these;
    public bool showHpBar;
	protected bool neverShowBar;
	protected Texture2D hpBarSprite;
	protected Texture2D hpBarSpriteRed;
	protected Texture2D hpBarSpriteBg;
	protected Transform groundCheck;
	protected float screenHeight;
	protected Camera cam;
	
	void Awake ()
	{
		// Treats values under 0.1 as unset. A random 0.1–0.5 s delay means units spawned together
		// start attacking at different moments.
		if (attackRandomStartDelay < 0.1f) {
			attackRandomStartDelay = Random.Range(0.1f, 0.5f); //set default if not initialized
		}
		
		anim = GetComponent<Animator>();
		GameObject hitNotificationGo = GameObject.Find("_HitNotification");
		if (hitNotificationGo) {
			hitNotifier = hitNotificationGo.GetComponent<CharacterHurtNotification>();
		}
		
		hpBarSprite = Resources.Load("GUI/hp-progress-1px", typeof(Texture2D)) as Texture2D;
		hpBarSpriteRed = Resources.Load("GUI/hp-progress-1px red", typeof(Texture2D)) as Texture2D;
		hpBarSpriteBg = Resources.Load("GUI/hp-trans-1px", typeof(Texture2D)) as Texture2D;
		groundCheck = transform.Find("GroundCheck");
		// Cached once, so a screen resize after Awake is not reflected in the bar's y position.
		screenHeight = Screen.height;
		cam = Camera.main;
		Awaked();
	}//end Awake
	
	// Use this for initialization
	void Start () {
		// fullHp is taken from whatever hp holds at Start. setHp called before Start gives the
		// same result.
		fullHp = hp;
		attackTimeInterval = attackSpeedToTimeInterval(attackSpeed);
		Started();
	}//end Start
	
	/// <summary>
	/// 参考stackoverflow.com问题http://stackoverflow.com/questions/20700379/hp-bar-on-top-of-enemy-sprite-is-always-on-the-ground-2d-android-unity-game  
	/// <para>从另外一个gameobject读取位置不会导致child的坐标变化（child并不是另一个gameObject的真正的child）</para>
	/// </summary>
	void OnGUI()
	{
		if (neverShowBar) {
			return;
		}
		
		if (showHpBar == false) {
			return;
		}
		
		// Units without a GroundCheck child never draw a bar.
		if (groundCheck == null) {
			return;
		}
		
		Vector3 worldPositionOff = cam.WorldToScreenPoint (groundCheck.position);
		
		// the hp bar's position, property x & y must be float, not int, to avoid flashing on screen
		worldPositionOff.x -= barMaxLengthHalf;
		
		// For example, hp 3 of fullHp 5 gives 3/5*22 = 13.2 px. Negative hp clamps to 0 width.
		float bar = Mathf.Max((float)hp/(float)fullHp*barMaxLength, 0);
		
		Rect rectBar = new Rect (
			worldPositionOff.x, 
			screenHeight - worldPositionOff.y,
			bar,
			4);
		
		// The background is 24x6, one pixel larger on each side than the full 22x4 bar.
		Rect rectBarBg = new Rect (
			worldPositionOff.x - 1, 
			screenHeight - worldPositionOff.y - 1,
			24,
			6);
		
		GUI.DrawTexture(rectBarBg, hpBarSpriteBg);
		
		//is draw red or red bar
		if (bar >= barMaxLengthHalf) {
			GUI.DrawTexture(rectBar, hpBarSprite);
		}
		else {
			GUI.DrawTexture(rectBar, hpBarSpriteRed);
		}
	}//end OnGUI()
	
	void FixedUpdate() {
		if (died == false) {
			// While alive, horizontal velocity is forced back to moveVelocityX on every physics
			// step. After death the body moves freely under physics.
			if (rigidbody2D.velocity.x != moveVelocityX) {
				//if velocity x != 0, player will be moving for ever
				rigidbody2D.velocity = new Vector2(moveVelocityX, rigidbody2D.velocity.y);
			}
		}
		FixedUpdated();
	}
	
	/// <summary>
	/// The layer must share the tag's name. Children get the same layer, so their collisions follow
	/// the side too.
	/// </summary>
	public void setTag(string newTag) {
		tag = newTag;
		gameObject.layer = LayerMask.NameToLayer(newTag);
		//set layer for all its children
		Transform[] ts = gameObject.GetComponentsInChildren<Transform>();
		if (ts != null) {
			foreach (Transform t in ts) {
				t.gameObject.layer = gameObject.layer;
			}
		}
		
		// Prefabs face right by default. Every tag other than "p1" is flipped to face left.
		if (tag != "p1") { //default is for player
			flipToFacingLeft();
		}
	}//end setTag
	
	public void setHp(int theHp) {
		// Resets both values, so the unit is back at full health.
		fullHp = hp = theHp;
	}//end setHp
	
	//attack/s
	public void setAttackSpeed(float atkSpeed) {
		attackSpeed = atkSpeed;
		attackTimeInterval = attackSpeedToTimeInterval(attackSpeed);
	}//end setAttackSpeed
	
	public State getState() {
		return state;
	}
	
	//stand
	public void setStateStand() {
		state = State.Stand;
		moveVelocityX = 0.0f;
		
		if (anim != null) {
			anim.SetTrigger(ANIM_TRIGGER_STAND);
		}
		stateChanged();
	}//end setStateStand
	
	//walk
	public void setStateWalk() {
		state = State.Walk;
		// The sign of localScale.x sets the direction, and its size scales the speed. For example,
		// scale.x -2 with walkSpeed 1 gives -2.
		moveVelocityX = walkSpeed * transform.localScale.x;
		
		if (anim != null) {
			anim.SetTrigger(ANIM_TRIGGER_WALK);
		}
		
		stateChanged();
	}//end setStateWalk
	
	//starts official attack task
	public virtual void startAIAction() {
	}//end startAIAction
	
	//attack, the chracter now starts to attack
	public virtual void startAttack() {
		baseStartAttack();
	}//end startAttack
	
	/// <summary>
	/// Stops the unit, then resumes it by calling startAttack after the given time. A pending
	/// resume is cancelled first, so the latest stun's duration wins.
	/// </summary>
	public virtual void setStateStun(string stunPrefabType, float time) {
		
		setStateStand();
		
		if (IsInvoking ("startAttack")) {
			CancelInvoke ("startAttack");
		}
		Invoke ("startAttack", time);	//call startAttack to make AI normal
		
		GameObject stunPrefab = Resources.Load (STUN_PREFAB_DIR + stunPrefabType) as GameObject;
		Vector3 stunPosition = Vector3.zero;
		if (stunPrefabType == STUN_PREFAB_DIZZY) {
			if (groundCheck != null) {
				// The dizzy effect sits 0.8 above the GroundCheck point. Other stun types stay at
				// the local origin.
				stunPosition.y = groundCheck.localPosition.y + 0.8f;
				stunPosition.x = groundCheck.localPosition.x;
			}
		}
		else if (stunPrefabType == STUN_PREFAB_FREEZE) {
			
		}
		
		//a stun is already existed
		if (stunObj != null) {
			Destroy(stunObj);
		}
		stunObj = Instantiate (stunPrefab) as GameObject;
		stunObj.transform.parent = this.transform;
		stunObj.transform.localPosition = stunPosition;
		stunObj.transform.localScale 
			= new Vector3(transform.localScale.x*1.1f, transform.localScale.y*1.1f, stunObj.transform.localScale.z);
		
		stateChanged();
	}//end setStateStun
	
	public void startStun(float time) {
	}//end startStun
	
	//got harmed
	//@param dmg is the original "given" damage, but it might cott MANY negative player's life
	public void hurt(int dmg) {
		// Dead or invulnerable units ignore damage entirely, including the hit notification.
		if (died || isInvulerable) {
			return;
		}
		
		//I am not sure why it sometimes throws not defined error....
		if (hitNotifier) {
			hitNotifier.notifyHurt(transform, this, dmg);
		}
		
		// hp can go below zero. die runs only once, because once died is set every later hurt
		// returns early. onHurted still runs for the killing hit.
		hp -= dmg;
		if (hp <= 0) {
			die();
		}
		
		onHurted(dmg);
	}//end hurt

	//the core func has been hurted
	public virtual void onHurted(int dmgTaken) {
	}//end onHurted
	
	//the character dies	
	public void die() {
		// Standing zeroes moveVelocityX before died is set. From then on, FixedUpdate stops
		// overriding velocity, so the knock-back force below takes effect.
		setStateStand();	//stop all actions
		died = true;
		
		CircleCollider2D circleCollider = GetComponent<CircleCollider2D>();
		if (circleCollider != null) {
			// Colliders become triggers so the corpse falls through other units and the ground.
			circleCollider.isTrigger = true;
		}
		BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
		if (boxCollider != null) {
			boxCollider.isTrigger = true;
		}
		
		//circle is null && box is null
		if (circleCollider == null && boxCollider == null) {
			// A polygon collider is only switched when the unit has neither a circle nor a box
			// collider.
			PolygonCollider2D polygonCollider = GetComponent<PolygonCollider2D>();
			if (polygonCollider != null) {
				polygonCollider.isTrigger = true;
			}
		}
		
		rigidbody2D.gravityScale = 1.0f;
		rigidbody2D.mass = 0.1f;
		rigidbody2D.fixedAngle = false;
		rigidbody2D.isKinematic = false;
		// The push goes against the facing direction: a right-facing unit flies left and up, and
		// spins.
		rigidbody2D.AddForce (new Vector2(-180.0f * transform.localScale.normalized.x, 100.0f));
		rigidbody2D.AddTorque(50.0f * transform.localScale.normalized.x);
		
		if (name == "brick_turbo(Clone)") {
			GameObject.Find("_CarHandler").GetComponent<CarMoveHandler>().removeTurboNumber(tag == "p1");
		}
		
		audio.clip = audioDie;
		audio.Play();
	}//end die
	
	//I have considered to use SpriteDisappear.cs,but it did not work for me
	//the spriteDisappear script will destroy the object when the sprite is totally transparent
	//use coroutine to destroy it,and also give delay time to make some animation
	public IEnumerator destroyGameObject(float delaySeconds){
		// Has to be started with StartCoroutine; calling it directly does nothing.
		yield return new WaitForSeconds(delaySeconds);
		if(gameObject != null){
			Destroy(gameObject);
		}
	}//end destroyGameObject
	
	//时间间隔单位：秒
	public float attackSpeedToTimeInterval(float attackSpeed) {
		// Zero or negative speed gives an interval of 1e8 s, which in practice means it never
		// attacks.
		if (attackSpeed <= 0) {
			return 1.0e8f;
		}
		
		int from_attackSpeed_to_seconds_per_attack = 10;	//10次/s
		float min_seconds_per_attack = 0.5f;	//最短间隔时间 秒
		
		// The interval is 10 / attackSpeed seconds, with a 0.5 s minimum. For example, speed 7
		// gives about 1.43 s, and any speed of 20 or more gives 0.5 s.
		return Mathf.Max(
			1.0f / attackSpeed * from_attackSpeed_to_seconds_per_attack, 
			min_seconds_per_attack
		);
	}//end attackSpeedToTimeInterval
	
	/// <summary>
	/// Starting an attack ends any stun visual. This is also how setStateStun's delayed startAttack
	/// clears the effect.
	/// </summary>
	protected void baseStartAttack() {
		//a stun is already existed
		if (stunObj != null) {
			Destroy(stunObj);
		}
	}//end baseStartAttack
	
	protected virtual void Awaked() {
		//children child can override this method
	}
	
	protected virtual void Started() {
		//children child can override this method
	}
	
	protected virtual void FixedUpdated() {
		//children child can override this method
	}
	
	//try to flip the sprite, just change localScale, don't use any form of rotation
	private void flipToFacingLeft() {
		Vector3 scale = transform.localScale;
		// Flips only when facing right, so calling it twice does not turn the unit back. The z
		// rotation is mirrored so a tilted sprite stays tilted the same way on screen.
		if (scale.x > 0) {	//left side
			scale.x *= -1;
			transform.localScale = scale;
			transform.rotation = Quaternion.Euler (new Vector3(0.0f, 0.0f, -transform.rotation.eulerAngles.z));
		}
	}
	
	//notify to AI
	//将此character切换为一个state
	public virtual void stateChanged() {
		//default do nothing
	}

}//end class CharacterBasic
