/*
 * Heals characters on the same side as its parent, on a repeating timer. Start reads the side from
 * the parent's tag, takes the heal amount from the parent's CharacterBasic dmg and the period from
 * its attack speed, then starts a coroutine. Each run waits one period, heals every matching
 * character inside the circle up to full hp, and starts itself again. Update keeps the object on
 * the parent's position.
 */
using UnityEngine;
using System.Collections;

public class HealerHeal : MonoBehaviour {
	private bool playerSide;
	private int healAmt;
	private float healTimeInterval;
	
	
	private Transform parentTransform;
	// Use this for initialization
	void Start () {
		parentTransform=transform.parent;
		playerSide=parentTransform.tag=="p1";
		CharacterBasic cb=transform.parent.GetComponent<CharacterBasic>();
		this.healAmt=cb.dmg;
		this.healTimeInterval=cb.attackSpeedToTimeInterval(cb.attackSpeed);
		
		this.StartCoroutine(healConstantly());
		
	}//start callback.
	
	private IEnumerator healConstantly(){
		yield return new WaitForSeconds(this.healTimeInterval);
		CircleCollider2D cColl=this.GetComponent<CircleCollider2D>();
		// The search radius scales the collider radius by the rendered width, so a radius of 0.5
		// on a renderer 2 units wide covers 1 unit.
		Collider2D[] cColls=Physics2D.OverlapCircleAll(cColl.center+(Vector2)cColl.transform.position,cColl.radius*cColl.transform.renderer.bounds.size.x);
		if(cColls!=null)
		{
			if(cColls.Length>0)
			{
				foreach(Collider2D coll in cColls)
				{
					if(coll!=null)
					{
						if(playerSide)
						{
							if(coll.transform.tag=="p1")
							{
								CharacterBasic cc=coll.GetComponent<CharacterBasic>();
								if(cc)
								{
									int newHp=cc.hp+this.healAmt;
									// Healing caps at fullHp: with hp 90, heal 20 and fullHp 100,
									// hp becomes 100.
									newHp=Mathf.Min(newHp,cc.fullHp);
									cc.hp=newHp;
								}
							}//if player side
						}else{
							if(coll.transform.tag=="p2")
							{
								CharacterBasic cc=coll.GetComponent<CharacterBasic>();
								if(cc)
								{
									int newHp=cc.hp+this.healAmt;
									newHp=Mathf.Min(newHp,cc.fullHp);
									cc.hp=newHp;
								}
							}//if not player side
						}
					}
				}
			}
		}
		this.StartCoroutine(healConstantly());
	}//healConstantly Method.
	
	// Update is called once per frame
	void Update () {
		base.transform.position=parentTransform.position;
	}//update callback.
}
