using UnityEngine;
using System.Collections;

/// <summary>
/// Modified 08 Feb, 2014 <br/>
/// PlayerBullet和EnemyBullet<br/>
/// Description : MegaMan的子彈
/// </summary>
public class Bullet : MonoBehaviour {

	/// <summary>
	/// Trigger name sent to the Animator in explose(); the bullet's animator controller has to
	/// define a trigger with this name.
	/// </summary>
	public const string ANIM_TRIGGER_EXPLODE = "explode";

	/// <summary>
	/// Values for bulletAndWallCollision; the wall handler compares against these exact numbers.
	/// </summary>
	public const int COLLIDE_DESTROY = 0;
	public const int COLLIDE_EMIT_FROM_SIDE_WALL_AND_DESTROY_WHEN_VERTICAL_WALL = 1;
	public const int COLLIDE_REBOUND = 2;

	public int hp = 1;

	public GameObject audioClipHit;
	public Vector2 moveVelocity;
	public float quaternionZ;
	
	public float explosionAnimTime;
	
	[HideInInspector]
	public int dmg;
	
	/// <summary>
	/// i.e. megaman's megabuster, snowman shoot snowball
	///
	/// Only has effect when collide with character
	///
	/// When collide with other bullets, count as one of the bullets is destroyed
	/// </summary>
	public bool playerSide;

	/// <summary>
	/// COLLIDE_EMIT_FROM_SIDE_WALL_AND_DESTROY_WHEN_VERTICAL_WALL
	///
	/// - Will be emitted from the other side wall when collide with the side wall
	///
	/// COLLIDE_DESTROY
	///
	/// - Destroy self when collide with the wall
	///
	/// COLLIDE_REBOUND
	///
	/// - Rebound from the wall
	/// </summary>
	public int bulletAndWallCollision;
	
	/// <summary>
	/// Count the wall collided number
	///
	/// Destroy it self when the number more than certain number
	/// </summary>
	private int wallCollidedNum;

	public int extraTag;

	/// <summary>
	/// Applies the inspector angle at spawn. Weapons call setQuaternionZ again after Instantiate,
	/// which overrides this.
	/// </summary>
	private void Awake() {
		setQuaternionZ(quaternionZ);
	}
	
	/*
	* When the megabuster hit the target
	* Let the target hurt by the dmg of the megabuster
	*/
	private void OnTriggerEnter2D(Collider2D coll) { 
		string collTag = coll.tag;

		// A shot only reacts to the opposing fighter: player-side shots hit "p2", the others hit
		// "p1". Touching its own side does nothing.
		if (collTag == "p1" || collTag == "p2") {
			if ((collTag == "p1" && !playerSide) ||
			    (collTag == "p2" && playerSide )) { 
				onTriggerEnterBetweenBulletAndCharacter(coll, collTag);
			}
		} else if (collTag == "wallRight" ||
                   collTag == "wallLeft" ||
                   collTag == "wallTop" ||
		           collTag == "wallBot") {
			onTriggerEnterBetweenBulletAndWall(coll, collTag);
		} else if (collTag == "bullet") {
			onTriggerEnterBetweenBulletAndBullet(coll, collTag);
		}
	}

	protected virtual void onTriggerEnterBetweenBulletAndCharacter(Collider2D coll, string collTag) {
		explose();
				
		CharacterBasic chara = coll.transform.GetComponent<CharacterBasic>();
		chara.hurt(dmg);
	}

	protected virtual void onTriggerEnterBetweenBulletAndWall(Collider2D coll, string collTag) { 
		if (bulletAndWallCollision == COLLIDE_DESTROY) {
			StartCoroutine (destroyMeWithDelay (1f));
		} else if (bulletAndWallCollision == COLLIDE_EMIT_FROM_SIDE_WALL_AND_DESTROY_WHEN_VERTICAL_WALL) {
			// Side-wall wrap. The first side hit moves the shot to the opposite wall, and landing
			// there raises the second hit, which is ignored. The third side hit destroys the shot,
			// and a top or bottom wall destroys it at once.
			if (collTag == "wallRight" || collTag == "wallLeft") {
				wallCollidedNum ++;
				if(wallCollidedNum == 1) {
					string collideWith = collTag == "wallRight" ? "wallLeft" : "wallRight";
					// The opposite wall is found by name under the wall's root, so the walls must
					// be named like their tags.
					Transform target = coll.transform.root.FindChild(collideWith);
					Vector3 positionCopy = transform.position;
					positionCopy.x = target.position.x;
					transform.position = positionCopy;
				} else if (wallCollidedNum == 2) {
					// do nuth
				} else {
					StartCoroutine(destroyMeWithDelay(1f));
				}
			} else {
				StartCoroutine(destroyMeWithDelay(1f));
			}
		} else if (bulletAndWallCollision == COLLIDE_REBOUND) {
			// NOTE. 現在每次只轉彎一次

			wallCollidedNum ++;
			// Each of the first six contacts flips the velocity component facing the wall. The
			// seventh removes the shot after 1 s.
			if (wallCollidedNum <= 6) {
				Vector2 velocityCopy = rigidbody2D.velocity;

				if (collTag == "wallRight" || collTag == "wallLeft") {
					velocityCopy.x = velocityCopy.x * -1;
				}
				if (collTag == "wallTop" || collTag == "wallBot") {
					velocityCopy.y = velocityCopy.y * -1;
				}

				rigidbody2D.velocity = velocityCopy;
			} else {
				StartCoroutine(destroyMeWithDelay(1f));
			}
		}
	}

	/// <summary>
	/// Both shots run this handler, so each loses 1 hp per contact, and 1 more when the other shot
	/// dies from it.
	/// </summary>
	protected virtual void onTriggerEnterBetweenBulletAndBullet(Collider2D coll, string collTag) {
		Bullet ob = coll.GetComponent<Bullet>();

		if (playerSide != ob.playerSide) {
			hurt(1, ob);
		}
	}

	/// <summary>
	/// Sets rotation and overwrites velocity; e.g. moveVelocity (5,0) at 90 gives (0,5).
	/// </summary>
	public void setQuaternionZ(float angleZ) { 
		quaternionZ = angleZ;

		transform.rotation = Quaternion.Euler(0f, 0f, quaternionZ);

		rigidbody2D.velocity = Quaternion.Euler(0f, 0f, quaternionZ) * moveVelocity;
	}

	/// <summary>
	/// If player side is false
	/// Then performs flip
	/// </summary>
	/// <param name="isPlayer">If set to <c>true</c> is player side.</param>
	public void setPlayerSide(bool isPlayer) { 
		playerSide = isPlayer;

		if (!playerSide) {
			// Only flips while scale.x is above -1, so a shot already mirrored at unit scale is
			// not flipped back.
			if(transform.localScale.x > -1f) { 
				flip();
			}
		}
	}

	/*
	*	Run hurt accoriing to the dmg, if hp <= 0, destroy the object
	*
	*	Also let the enemyBullet hurt 1
	*/
	protected void hurt(int dmg, Bullet enemyBullet) {
		hp -= dmg;

		onJustHurted(dmg);

		if (hp <= 0) {
			enemyBullet.hurt(1);

			Destroy(gameObject);
		}
	}

	/*
	*	Run hurt accoriing to the dmg, if hp <= 0, destroy the object
	*
	*/
	public void hurt(int dmg) { 
		hp -= dmg;

		onJustHurted(dmg);

		if (hp <= 0) {
			Destroy(gameObject);
		}
	}

	public virtual void explose() { 
		Animator anim = GetComponent<Animator>();
		if (anim != null) {
			anim.SetTrigger(ANIM_TRIGGER_EXPLODE);
		}
		rigidbody2D.velocity = Vector2.zero;
		Instantiate(audioClipHit);
		StartCoroutine(destroyMeWithDelay(explosionAnimTime));
	}

	protected IEnumerator destroyMeWithDelay(float delay) { 
		yield return new WaitForSeconds(delay);
		Destroy(gameObject);
	}

	/// <summary>
	/// Sprite takes the negated angle, while velocity uses the unmirrored angle with x negated. For
	/// example, (5,0) at 30 gives (-4.33,2.5).
	/// </summary>
	private void flip() {
		// Flip left right
		var scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;

		transform.rotation = Quaternion.Euler(0f, 0f, -quaternionZ);

		rigidbody2D.velocity = Quaternion.Euler(0f, 0f, quaternionZ) * moveVelocity;

		Vector2 velocityCopy = rigidbody2D.velocity;
		velocityCopy.x = - velocityCopy.x;
		rigidbody2D.velocity = velocityCopy;
	}

	/// <summary>
	/// Called after every hp change and before the death check, so subclasses can adjust hp here.
	/// </summary>
	protected virtual void onJustHurted(int dmgTaken) {

	}
}
