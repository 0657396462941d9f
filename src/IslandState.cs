/*
 * Sits on an island prefab. On Start it finds the IslandGM, applies saved fight point states and
 * starts a tutorial if one is due. refreshFightPointStates copies each state from GeneralInfo onto
 * the matching FightPoint or the boss. It then unlocks locked points until up to three are in
 * play, unlocks the boss once every normal point is done, and adds a BasicButton reporting to this
 * object on each point. onTouchUp turns a tap into a reward option dialog for AI points or a PvP
 * search for points held by real players, then sets IslandGM.hasDialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IslandState : MonoBehaviour, BasicButton.OnTouchListener
{
	/// <summary>
	/// A point's array index is its level. The boss's level equals fightPoints.Length.
	/// </summary>
	public FightPoint[] fightPoints;
	public FightPointBoss fightPointBoss;
	public int bgType;
	private IslandGM islandGM;

	// Use this for initialization
	void Start ()
	{
		islandGM = FindObjectOfType(typeof(IslandGM)) as IslandGM;

		refreshFightPointStates();
		showTutorialIfNeeded();
	}
	
	private void showTutorialIfNeeded()
	{
		GameObject tutorialController = Resources.Load("tutorial controller") as GameObject;
		// The battle tutorial comes first, and the PvP tutorial only once the battle one has been
		// shown. The "(Clone)" lookup keeps a second controller from starting.
		if(!PlayerPrefs.HasKey("start battle tutorial showed") || 
			PlayerPrefs.GetInt("start battle tutorial showed") == 0)
		{
			if(GameObject.Find("tutorial controller(Clone)") == null)
			{
				GameObject instance = Instantiate(tutorialController) as GameObject;
				TutorialSceneController controller = instance.GetComponent<TutorialSceneController>();
				controller.startBuildAndStartBattleTutorial();
			}
		}
		else if(!PlayerPrefs.HasKey("start pvp tutorial showed") || 
			PlayerPrefs.GetInt("start pvp tutorial showed") == 0)
		{
			if(GameObject.Find("tutorial controller(Clone)") == null)
			{
				GameObject instance = Instantiate(tutorialController) as GameObject;
				TutorialSceneController controller = instance.GetComponent<TutorialSceneController>();
				controller.startPvPBattleTutorial();
			}
		}
	}

	public void refreshFightPointStates()
	{
		// Islands past the last unlocked bg type keep their prefab look and get no buttons.
		if(bgType > Singleton<GeneralInfo>.Instance.lastUnlockedBgType)
		{
			return;
		}

		int count = MapsDb.getInstance().getIslandFightPointCount(bgType);
		// The db count includes the boss, hence the +1. A mismatch is only logged.
		if(count != (fightPoints.Length + 1))
		{
			Debug.Log("Map of " + bgType + " : diff. fight point number, count:" + count
				+ " but fightPoints.length:" + fightPoints.Length);
		}
		
		IList<FightPointState> states = Singleton<GeneralInfo>.Instance.getFightPointStates(bgType);
		for (int loopId = 0; loopId <states.Count; loopId++)
		{
			FightPointState s = states[loopId];
			int id = s.id;
			if(FightPointState.getBgTypeFromFightPointId(id) == bgType)
			{
				int fptLv = FightPointState.getFightPointLvFromFightPointId(id);
				
				if(fptLv == fightPoints.Length)//boss
				{
					fightPointBoss.objectTag = s;
				}
				else
				{
					fightPoints[fptLv].objectTag = s;
				}
				
				// Real players' points show that player's name.
				if(!s.isAI)
				{
					(fptLv == fightPoints.Length ? fightPointBoss : fightPoints[fptLv]).userName = s.realManData.name;
				}
				
				if(fptLv != fightPoints.Length)//normal fight point
				{
					fightPoints[fptLv].setState(checkFightPointState(s.winNumber, s.isAI));
					fightPoints[fptLv].winNumber = s.winNumber;
				}
				else//boss fightpoint
				{
					fightPointBoss.setState(checkFightPointState(s.winNumber, s.isAI));
					fightPointBoss.winNumber = s.winNumber;
				}
			}
		}
		
		//alloc the current state on the fightpoints look and set dialog according to state
		int stateQtityLimit = 3;
		{
			//alloc fight point state
			int enabledStateNum = 0;
			for(int loopId = 0; loopId < fightPoints.Length; ++loopId)
			{
				if(enabledStateNum >= stateQtityLimit)
					break;
				FightPoint point = fightPoints[loopId];
				if(point.state == FightPoint.STATE_ACTIVATED)
				{
					++enabledStateNum;
				}
				else if(point.state == FightPoint.STATE_DONE)
				{
					continue;
				}
				else if(point.state == FightPoint.STATE_LOCKED)
				{
					//not do anything
					continue;
				}
				else if(point.state == FightPoint.STATE_CONTINUOUS_FIGHT)
				{
					++enabledStateNum;
				}
			}
			if(enabledStateNum < stateQtityLimit)
			{
				for(int loopId = 0; loopId < fightPoints.Length; ++loopId)
				{
					if(enabledStateNum >= stateQtityLimit)
						break;
					FightPoint point = fightPoints[loopId];
					if (point.state == FightPoint.STATE_LOCKED)
					{
						point.setState(FightPoint.STATE_ACTIVATED);
						++enabledStateNum;
					}
				}
			}
		}
		
		//check boss fighpoint unlocked situation
		if(fightPointBoss.state == FightPoint.STATE_LOCKED)
		{
			bool shouldUnlock = true;
			for(int loopId = 0; loopId < fightPoints.Length; ++loopId)
			{
				if(fightPoints[loopId].state != FightPoint.STATE_DONE)
				{
					shouldUnlock = false;
					break;
				}
			}
			if(shouldUnlock)
			{
				fightPointBoss.setState(FightPoint.STATE_ACTIVATED);
			}
		}
		
		for(int loopId = 0; loopId < fightPoints.Length; ++loopId)
		{
			// Each button id is its array index, and the boss gets fightPoints.Length, which is
			// how onTouchUp tells them apart. Locked points get no tap animation.
			BasicButton b = fightPoints[loopId].gameObject.AddComponent(typeof(BasicButton)) as BasicButton;
			b.id = loopId;
			b.listener = this;
			b.manuallyResetInputAxes = true;
			if(fightPoints[loopId].state == FightPoint.STATE_LOCKED)
			{
				b.performAnimType = BasicButton.AnimType.None;
			}
			else
			{
				b.performAnimType = BasicButton.AnimType.Jelly;
			}
		}
		
		BasicButton bossButton = fightPointBoss.gameObject.AddComponent(typeof(BasicButton)) as BasicButton;
		bossButton.id = fightPoints.Length;
		bossButton.listener = this;
		bossButton.manuallyResetInputAxes = true;
	}
	
	/// <summary>
	/// A real player's point is always continuous fight, whatever its wins. An AI point is
	/// activated at 0 wins and done at any other count.
	/// </summary>
	private int checkFightPointState(int winNumber, bool isAI)
	{
		if(!isAI)
		{
			return FightPoint.STATE_CONTINUOUS_FIGHT;
		}
		if(winNumber == 0)
		{
			return FightPoint.STATE_ACTIVATED;//not yet win
		}
		else
		{
			return FightPoint.STATE_DONE;
		}
	}
	
	public void onTouchUp(GameObject button, int buttonId)
	{
		if(islandGM.hasDialog)
			return;
		
		bool isBoss;
		FightPoint cp = null;
		// Taps on locked points, normal or boss, do nothing.
		if(buttonId < fightPoints.Length)//normal point
		{
			if(fightPoints[buttonId].state == FightPoint.STATE_LOCKED)
			{
				return;
			}
		}
		isBoss = (buttonId == fightPoints.Length);
		if(isBoss && fightPointBoss.state == FightPoint.STATE_LOCKED)
		{
			return;
		}
		if(!isBoss)
		{
			cp = fightPoints[buttonId];
		}
		else
		{
			cp = fightPointBoss;
		}
		
		// The gold reward is looked up only for AI points. A continuous-fight point keeps 0.
		int rewardAmount = 0;
		if(cp.state == FightPoint.STATE_CONTINUOUS_FIGHT)
		{
		}
		else
		{
			rewardAmount = MapsDb.getInstance().getFightPointGoldRewardsFromDb(bgType, buttonId, cp.winNumber, isBoss);
		}
		// Only a non-AI state maps to continuous fight, so the state decides which path is taken.
		bool isAI = (cp.state != FightPoint.STATE_CONTINUOUS_FIGHT);
		if(isAI)
		{
			GameObject dialogPrefab = Resources.Load("GUI/FightPointOption") as GameObject;
			GameObject dialog = Instantiate(dialogPrefab) as GameObject;
			FightPointOptionDialog opDialog = dialog.GetComponent(typeof(FightPointOptionDialog)) as FightPointOptionDialog;
			opDialog.setRewardAmount(rewardAmount);
			
			//make fightPointState to be pass
			int fightPointId = bgType*1000 + buttonId;
			FightPointState.RealMan realMan = null;
			FightPointState fightPointState = new FightPointState(fightPointId, cp.winNumber, isAI, realMan);
			opDialog.fightPointState = fightPointState;
			
			opDialog.popUpWithAnimation(button.transform.position);
		}
		else
		{
			// objectTag was set in refreshFightPointStates, and its player's acctId is the search
			// target.
			FightPointState fightPointState = cp.objectTag;

			//PVP battle
			string attackTarget = fightPointState.realManData.acctId;
			PvpPanel pvpAttack = islandGM.pvpAttackPanel.GetComponent(typeof(PvpPanel)) as PvpPanel;
			pvpAttack.gameObject.SetActive(true);
			pvpAttack.resetSearchPlayerPage();
			pvpAttack.resetData();
			pvpAttack.searchSinglePlayer(attackTarget);
			pvpAttack.isRevenge = false;
			pvpAttack.useDummyFightPointState = false;
			pvpAttack.revengeBgType = bgType;
			pvpAttack.isPopFromFightPoint = true;
			pvpAttack.fightPointState = fightPointState;
			pvpAttack.fightPoint = cp;
			
			// Tells the battle scene that this fight comes from a fight point, and which one.
			GameObject passDataObj = GameObject.Find("_Pass Data To Battle Scene");
			BattleSceneGetData btGetData = passDataObj.GetComponent(typeof(BattleSceneGetData)) as BattleSceneGetData;
			btGetData.isPvPFromFightPoint = true;
			btGetData.fightPointState = fightPointState;
		}
		
		Singleton<LoadAudio>.Instance.load();
		
		// Blocks further map taps until the opened dialog or panel clears the flag.
		islandGM.hasDialog = true;
	}
	
	public void onTouchDown(GameObject button, int buttonId)
	{
		
	}
}
