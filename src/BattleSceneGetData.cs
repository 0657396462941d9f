/*
 * Carries battle setup across a scene load. A persistent component holds both sides' character
 * data for up to two rounds, replay records and fight point state. It keeps only one copy alive by
 * destroying any later duplicate.
 */
using System.Linq;
using UnityEngine;

public class BattleSceneGetData : MonoBehaviour {	

	[HideInInspector] public FightPointState fightPointState;

	[HideInInspector] public CharacterData[] cData1a;
	[HideInInspector] public CharacterData[] cData1b;
	[HideInInspector] public CharacterData[] cData2a;
	[HideInInspector] public CharacterData[] cData2b;

	[HideInInspector] public int battleNumber = 1;
	[HideInInspector] public int battleExitToIsland = 0;
	[HideInInspector] public int killedPercent = 0;

	public bool isReplay = false;//from fightpoint, this value must be false
	public int[] abilityIds;

	//attacking deny construction
	[HideInInspector] public Construction[] constructions1;//other's player

	//for defending
	[HideInInspector] public Construction[] constructions2;//my player

	[HideInInspector] public AttackRecord attackRecord;
	[HideInInspector] public AttackRecord myAttackRecord;

	public bool isPvPFromFightPoint = false;//from fightpoint

	private void Awake(){		
		GameObject.DontDestroyOnLoad(this);		
		// FindObjectsOfType counts this instance too, so a count above one means an earlier copy
		// already survived the load and this one removes itself.
		if (FindObjectsOfType(GetType()).Length > 1)
		{
			Destroy(gameObject);
		}
	}

	public void reset(){
		battleNumber = 1;
		killedPercent = 0;
		isReplay = false;
		attackRecord = null;
		myAttackRecord = null;
		isPvPFromFightPoint = false;
		fightPointState = null;
	}
}
