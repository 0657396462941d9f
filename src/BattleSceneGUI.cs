using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle's own buttons, drawn with OnGUI: the player's hero spells ("Hero spell 1/2") and the
/// three abilities chosen before the fight ("Ability 1/2/3"). Each cast is kept with its time from
/// the start of the battle for the battle record; a replay makes the recorded casts at their times
/// instead and draws no buttons. When a core falls the cars stop and the win/loss popup opens.
/// </summary>
public class BattleSceneGUI : MonoBehaviour, Hero.HeroCallback
{
	private const string CORE_NAME = "core(Clone)";

	public WinLossPopup winLossPopup;
	public AbilityCast abilityCast;

	// spellId is the hero's spell number (1 or 2) or the ability type; time is in milliseconds from
	// the start of the battle.
	[HideInInspector] public List<ManualAttack> heroAttacks = new List<ManualAttack>();
	[HideInInspector] public List<ManualAttack> abilityAttacks = new List<ManualAttack>();

	private BattleSceneStart battleSceneStart;
	private bool isReplay;
	private int[] abilityIds;
	private int[] abilityGems;
	private float startTime;
	private bool ended;
	private bool heroRefused;

	private ManualAttack[] replayHeroAttacks;
	private ManualAttack[] replayAbilityAttacks;
	private int replayHeroAttacksIndex;
	private int replayAbilityAttacksIndex;

	void Start()
	{
		BattleSceneGetData passData = GameObject.Find("_Pass Data To Battle Scene").GetComponent<BattleSceneGetData>();
		battleSceneStart = GameObject.Find("_Battle GM").GetComponent<BattleSceneStart>();
		startTime = Time.time;

		// Read once: BattleSceneEnd resets the passed data before the scene is left.
		isReplay = passData.isReplay;
		if(isReplay)
		{
			replayHeroAttacks = passData.attackRecord.battleRecord.heroAttacks;
			replayAbilityAttacks = passData.attackRecord.battleRecord.abilityAttacks;
		}
		else
		{
			abilityIds = (passData.abilityIds == null) ? new int[0] : passData.abilityIds;
			// The player's level does not change during a battle, so the prices are taken once.
			abilityGems = new int[abilityIds.Length];
			for(int i=0; i<abilityIds.Length; i++)
			{
				abilityGems[i] = new AbilityData().gemNeeded(abilityIds[i], Singleton<BasicInfo>.Instance.level);
			}
		}
	}

	void Update()
	{
		if(ended)
			return;

		if(isReplay)
			castRecordedAttacks();

		bool p1Lost = !hasCore(battleSceneStart.carContainerP1);
		bool p2Lost = !hasCore(battleSceneStart.carContainerP2);
		if(p1Lost || p2Lost)
		{
			// The player wins when the enemy core is down, even if both fall in the same frame.
			endBattle(p2Lost);
		}
	}

	/// <summary>
	/// Hero spells at the bottom left (only while the player's hero lives), abilities at the bottom
	/// right with their gem price above them.
	/// </summary>
	void OnGUI()
	{
		if(ended || isReplay)
			return;

		float size = Screen.height / 6f;
		float margin = size / 10f;
		float y = Screen.height - size - margin;
		SpellGUI spellGUI = new SpellGUI();

		if(battleSceneStart.hero1 != null)
		{
			for(int spellNum=1; spellNum<=2; spellNum++)
			{
				Texture2D tex = loadTexture(spellGUI.getHeroSpellTextureNormal(battleSceneStart.hero1CharType, spellNum));
				Rect rect = new Rect(margin + (spellNum - 1) * (size + margin), y, size, size);
				if(GUI.Button(rect, new GUIContent("Hero spell " + spellNum, tex)))
				{
					castHeroSpell(spellNum);
				}
			}
		}

		for(int i=0; i<abilityIds.Length; i++)
		{
			Texture2D tex = loadTexture(spellGUI.getAbilityButtonNormal(abilityIds[i]));
			Rect rect = new Rect(Screen.width - (abilityIds.Length - i) * (size + margin), y, size, size);
			GUI.Label(new Rect(rect.x, rect.y - 24, size, 20), abilityGems[i] + " gems");
			if(GUI.Button(rect, new GUIContent("Ability " + (i + 1), tex)))
			{
				castAbility(abilityIds[i]);
			}
		}
	}

	private Texture2D loadTexture(string path)
	{
		// SpellGUI has no picture for an unknown id.
		return (path == null) ? null : Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}

	private int battleTime()
	{
		return (int)((Time.time - startTime) * 1000);
	}

	/// <summary>
	/// A press the hero refuses because it is not attacking (it tells this GUI) is not recorded. One
	/// refused for a spell not ready yet is: the replay presses again at the same time.
	/// </summary>
	private void castHeroSpell(int spellNum)
	{
		Hero hero = battleSceneStart.hero1;
		if(hero == null)
			return;

		hero.callback = this;
		heroRefused = false;
		if(spellNum == 1)
			hero.castSpell1();
		else
			hero.castSpell2();

		if(!isReplay && !heroRefused)
			heroAttacks.Add(new ManualAttack(spellNum, battleTime()));
	}

	public void heroCannotAttack(string message, CharacterBasic.State heroState)
	{
		heroRefused = true;
	}

	/// <summary>
	/// Nothing to do: the hero's buttons go with it (hero1 is then null).
	/// </summary>
	public void onDestroy(Hero hh)
	{
	}

	/// <summary>
	/// A player's cast is refused without the gems, and takes them when made. A replay costs
	/// nothing.
	/// </summary>
	private void castAbility(int abilityType)
	{
		if(!isReplay)
		{
			if(!abilityCast.hasEnoughGemForAbility(abilityType))
				return;
			OwnedMoney.getInstance().gem -= new AbilityData().gemNeeded(abilityType, Singleton<BasicInfo>.Instance.level);
			abilityAttacks.Add(new ManualAttack(abilityType, battleTime()));
		}
		abilityCast.castAbility(abilityType, true);
	}

	/// <summary>
	/// The records are in time order, as they were made.
	/// </summary>
	private void castRecordedAttacks()
	{
		int now = battleTime();
		while(replayHeroAttacksIndex < replayHeroAttacks.Length && replayHeroAttacks[replayHeroAttacksIndex].time <= now)
		{
			castHeroSpell(replayHeroAttacks[replayHeroAttacksIndex].spellId);
			replayHeroAttacksIndex ++;
		}
		while(replayAbilityAttacksIndex < replayAbilityAttacks.Length && replayAbilityAttacks[replayAbilityAttacksIndex].time <= now)
		{
			castAbility(replayAbilityAttacks[replayAbilityAttacksIndex].spellId);
			replayAbilityAttacksIndex ++;
		}
	}

	/// <summary>
	/// A side keeps its core while a "core(Clone)" child with hp left is in its container. The
	/// builder replaces the default core at the start, so two can be there for a frame.
	/// </summary>
	private bool hasCore(GameObject carContainer)
	{
		Transform trans = carContainer.transform;
		for(int i=0; i<trans.childCount; i++)
		{
			Transform child = trans.GetChild(i);
			if(child.name == CORE_NAME)
			{
				CharacterBasic cb = child.GetComponent<CharacterBasic>();
				if(cb == null || cb.hp > 0)
					return true;
			}
		}
		return false;
	}

	private void endBattle(bool win)
	{
		ended = true;
		CarMoveHandler carMoveHandler = GameObject.Find("_CarHandler").GetComponent<CarMoveHandler>();
		carMoveHandler.stopHandler();
		winLossPopup.popUp(win);
	}
}
