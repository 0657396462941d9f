/*
 * Base for playable heroes. It holds the readiness flags and cooldowns of two spells, leaves the
 * spell and AI bodies to subclasses, and reports through HeroCallback. Starting the AI action
 * starts the attack, and when a p2 hero first enters Attack it also starts its spell AI.
 */
using UnityEngine;

public class Hero : CharacterBasic {
	public interface HeroCallback{
		void onDestroy(Hero hh);
		void heroCannotAttack(string message, CharacterBasic.State heroState);
	}
	public HeroCallback callback;

#region common job variables
    protected bool spell1Ready=true;
    protected bool spell2Ready=true;

    public float spell1CoolDown=8;
    public float spell2CoolDown=15;
#endregion
    #region implementation of the custom methods:
    public virtual void castSpell1()
    {
    }//castSpell1

    public virtual void castSpell2()
    {
    }//castSpell2


    public virtual void startHeroAI()
    {
    }//This part is derived from character Basic:
    #endregion 
    public override void startAIAction()
    {
        this.startAttack();
        
    }
    public override void startAttack()
    {
    	this.baseStartAttack();
        // Returning when already in Attack keeps the p2 spell AI from being started twice.
        if(this.state==State.Attack)return;
        this.state=State.Attack;
        if(this.tag=="p2"){
        	this.startHeroAI();
        }
    }
    void OnDestroy()
    {
        if(this.callback!=null)
        {
        	this.callback.onDestroy(this);
        }
    }//OnDestroy callback of the unity engine.
}
