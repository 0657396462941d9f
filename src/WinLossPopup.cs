using UnityEngine;

/// <summary>
/// Opened by BattleSceneGUI when a battle ends: shows win or loss and what it earned. Opening pays
/// the reward once (nothing in a replay); saving is left to the tick's listener, BattleSceneEnd.
/// The scene keeps this object inactive until then.
/// </summary>
public class WinLossPopup : MonoBehaviour
{
	public const int BUTTON_TICK = 3332;

	private const int EXP_WIN = 20;
	private const int EXP_LOSS = 5;
	private const int RANKING_SCORE_CHANGE = 10;

	public GUIText resultText;
	public GUIText rewardText;
	public BasicButton btnTick;
	public GameObject winFireworks;		// optional, shown on a win

	[HideInInspector] public bool win;
	[HideInInspector] public BasicButton.OnTouchListener btnTickListener;

	private bool shown;

	public void popUp(bool win)
	{
		if(shown)
			return;
		shown = true;
		this.win = win;
		gameObject.SetActive(true);

		BattleSceneGetData passData = GameObject.Find("_Pass Data To Battle Scene").GetComponent<BattleSceneGetData>();
		resultText.text = win ? "You win!" : "You lose";
		rewardText.text = passData.isReplay ? "" : giveReward(passData);

		if(win && winFireworks != null)
			winFireworks.SetActive(true);

		btnTick.id = BUTTON_TICK;
		btnTick.listener = btnTickListener;
	}

	/// <summary>
	/// Gold and fight point progress on a win, exp on both (with level ups), and the ranking score
	/// for a fight against a player. Returns the text to show.
	/// </summary>
	private string giveReward(BattleSceneGetData passData)
	{
		FightPointState fightPointState = passData.fightPointState;
		bool isPvP = !fightPointState.isAI;
		BasicInfo basicInfo = Singleton<BasicInfo>.Instance;

		int gold = 0;
		if(win)
		{
			if(isPvP)
				gold = fightPointState.realManData.goldReward;

			// A fight from the PvP panel has no fight point of its own (id bgType*1000+99).
			if(!isPvP || passData.isPvPFromFightPoint)
			{
				int bgType = FightPointState.getBgTypeFromFightPointId(fightPointState.id);
				int pointIndex = FightPointState.getFightPointLvFromFightPointId(fightPointState.id);
				// The boss is the island's last point.
				bool isBoss = (pointIndex == MapsDb.getInstance().getIslandFightPointCount(bgType) - 1);
				if(!isPvP)
					gold = MapsDb.getInstance().getFightPointGoldRewardsFromDb(bgType, pointIndex, fightPointState.winNumber, isBoss);

				fightPointState.winNumber ++;
				GeneralInfo generalInfo = Singleton<GeneralInfo>.Instance;
				generalInfo.addOrReplaceFightPointState(fightPointState);
				// The list keeps a copy. BattleSceneEnd later marks a won fight point PvP as AI
				// through the passed data, so that must be the stored state.
				foreach(FightPointState s in generalInfo.fightPointStates)
				{
					if(s.id == fightPointState.id)
						passData.fightPointState = s;
				}

				if(isBoss && bgType < Const.ISLAND_NUM && generalInfo.lastUnlockedBgType <= bgType)
					generalInfo.lastUnlockedBgType = bgType + 1;
			}
			OwnedMoney.getInstance().gold += gold;
		}

		int exp = win ? EXP_WIN : EXP_LOSS;
		basicInfo.exp += exp;
		// Each level up takes its exp; the rest carries over.
		UserLevelCalculate levelCalculate = new UserLevelCalculate();
		int expToUp = levelCalculate.expToUpALv(basicInfo.level);
		while(expToUp > 0 && basicInfo.exp >= expToUp)
		{
			basicInfo.exp -= expToUp;
			basicInfo.level ++;
			expToUp = levelCalculate.expToUpALv(basicInfo.level);
		}

		if(isPvP)
		{
			basicInfo.rankingScore = win ? basicInfo.rankingScore + RANKING_SCORE_CHANGE
			                             : Mathf.Max(basicInfo.rankingScore - RANKING_SCORE_CHANGE, 0);
		}

		return win ? "Gold +" + gold + "   Exp +" + exp : "Exp +" + exp;
	}
}
