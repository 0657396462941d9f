/*
 * Lets a character soak up hits taken by nearby allies. On start it registers with the shared hurt
 * notifier. When another character with the same tag is hurt inside the halo circle, that
 * character's hp is given back and this character takes the damage instead. It unregisters on
 * destroy so the notifier stops calling it.
 */
using UnityEngine;
using System.Collections;

public class AbsorbSurroundingDmg : MonoBehaviour, CharacterHurtNotification.HurtedEvent {
	
	private Transform transform;
	private CircleCollider2D cColl;
	private float haloRadius;
	private CharacterBasic mCharacterBasic;
	private ArrayList lastColliders;
	
	private CharacterHurtNotification notification;
	
	// Use this for initialization
	void Start () {
		transform = GetComponent<Transform>();
		cColl = transform.Find("halo").GetComponent<CircleCollider2D>();
		SpriteRenderer haloSprite = transform.Find("halo").GetComponent<SpriteRenderer>();
		// World-space halo radius is the sprite width times the collider radius, so a width of 2
		// and a radius of 0.5 give 1.
		haloRadius = Mathf.Abs(haloSprite.bounds.size.x * cColl.radius);
		mCharacterBasic = GetComponent<CharacterBasic>();
		
		notification = GameObject.Find("_HitNotification").GetComponent<CharacterHurtNotification>();
		notification.registerHurtEvent(this);
	}
	
	void OnDestroy () {
		notification.unregisterHurtEvent(this);
	}

	public void whenHurted(Transform charTransform, CharacterBasic charBasic, int dmg) {
		if (charTransform == transform) {
			return;
		}
		if (charTransform.tag.Equals(tag)) {
			Vector2 center = (Vector2)transform.position + cColl.center;
			float distance = Vector2.Distance(center, charTransform.position);
			if (distance <= haloRadius) {
				charBasic.hp += dmg;
				mCharacterBasic.hurt(dmg);
			}
		}
	}
}
