/*
 * Builds the PvP objects of the island scene: the PvP panel, with its searching page, detail page
 * and buttons, plus the fight history and ranking prefabs, all handed to IslandGM. AddPvpPanels
 * runs inside Build while the GM object is still inactive, and PvpPrefabs runs once in Register,
 * after the map and troop prefabs. The PvP panel is a scene object that starts hidden. History and
 * ranking are prefabs built here, not objects placed in the scene.
 */
using UnityEngine;

/// <summary>
/// The PvP part of the island scene: the PvP panel (a scene object, hidden until the PvP button, a
/// fight point held by a player or a revenge shows it), the fight history and ranking prefabs, and
/// the cars and units the PvP panel shows an opponent's troops with.
/// </summary>
public static partial class IslandScene
{
	/// <summary>
	/// Ids for the five PvP panel buttons; each value is used by exactly one button below.
	/// </summary>
	public const int PVP_LAST_CONS = 771, PVP_NEXT_CONS = 772, PVP_FIND_NEXT = 881, PVP_ATTACK = 882, PVP_X = -88100;

	static partial void AddPvpPanels(IslandGM gm)
	{
		GameObject panel = World.Object(null, "PvP Panel", 0, 0);
		// The panel is deactivated before PvpPanel and the other components are added, so their
		// scripts only start once something activates the panel.
		panel.SetActive(false);
		World.Box(panel, "pvp bg", 0, 0, 10f, 8f);
		PvpPanel pvp = panel.AddComponent<PvpPanel>();
		panel.AddComponent<ClickDialogOutside>();
		pvp.cBuilder1 = panel.AddComponent<ConstructionBuilder>();
		// The car container is a root object, not a child of the panel, so hiding or showing the
		// panel does not affect it; it starts inactive on its own.
		pvp.carContainer1 = World.Object(null, "PvP Car Container", -2.5f, -1.5f);
		pvp.carContainer1.SetActive(false);
		pvp.pageSearching = World.Object(panel, "pvp searching", 0, 0);
		pvp.searchPlayerText = World.Text(pvp.pageSearching, "pvp searching text");
		pvp.loadingSpinner = World.Box(pvp.pageSearching, "pvp spinner", 0, -1f, 0.6f, 0.6f);
		GameObject detail = pvp.pageDetailPage = World.Object(panel, "pvp detail", 0, 0);
		pvp.nameText = World.Text(detail, "pvp name");
		pvp.rankText = World.Text(detail, "pvp rank");
		pvp.levelText = World.Text(detail, "pvp level");
		pvp.rewardText = World.Text(detail, "pvp reward");
		pvp.searchNextMoneyText = World.Text(detail, "pvp search next money");
		pvp.labelLevel = World.Text(detail, "pvp label level");
		pvp.labelRewards = World.Text(detail, "pvp label rewards");
		pvp.labelSearchNext = World.Text(detail, "pvp label search next");
		pvp.labelAttack = World.Text(detail, "pvp label attack");
		pvp.labelConsPage = World.Text(detail, "pvp cons page");
		// Spinner on the detail page, kept apart from the searching page's spinner so loading an
		// opponent's line-ups can show progress while the detail page is open.
		pvp.loadingIndicatorOfGettingCons = World.Box(detail, "pvp cons loading", -2.5f, 0, 0.6f, 0.6f);
		pvp.troopDetailPanel = World.Box(detail, "pvp troop detail", 2.5f, 0.5f, 4f, 4f).AddComponent<TroopDetailPanel>();
		BasicButton last = World.Button(detail, "pvp btn last cons", PVP_LAST_CONS, -4.4f, -1f, 0.6f);
		BasicButton next = World.Button(detail, "pvp btn next cons", PVP_NEXT_CONS, -0.6f, -1f, 0.6f);
		BasicButton findNext = World.Button(detail, "pvp btn find next", PVP_FIND_NEXT, -2f, -3.2f, 1f);
		BasicButton attack = World.Button(detail, "pvp btn attack", PVP_ATTACK, 2f, -3.2f, 1f);
		// The x button belongs to the panel itself, not the detail page, so it is not hidden along
		// with the detail page.
		BasicButton x = World.Button(panel, "pvp btn x", PVP_X, 4.6f, 3.6f, 0.6f);
		pvp.btnArrowLeft = last.gameObject;
		pvp.btnArrowRight = next.gameObject;
		pvp.btnFindNext = findNext.gameObject;
		// All five buttons go to the panel in one array, including attack and x, which have no
		// field of their own.
		pvp.basicButtons = new[] { last, next, findNext, attack, x };
		gm.pvpAttackPanel = panel;
		// Unlike the PvP panel, the history and ranking panels are stored as prefabs built by the
		// methods below.
		gm.fightHistoryPanel = FightHistoryPrefab();
		gm.rankingPanel = RankingPrefab();
	}

	/// <summary>The battle history popup (from the mail button) and its revenge-or-replay popup.</summary>
	static GameObject FightHistoryPrefab()
	{
		GameObject p = Host.Prefab("FightHistoryPanel");
		World.Box(p, "history bg", 0, 0, 9f, 8f);
		FightHistoryPanel h = p.AddComponent<FightHistoryPanel>();
		p.AddComponent<ClickDialogOutside>();
		h.leftTop = World.Object(p, "left top", -4f, 3f).transform;
		h.rightBottom = World.Object(p, "right bottom", 4f, -3.6f).transform;
		h.loadingIndicator = World.Box(p, "history loading", 0, 0, 0.6f, 0.6f);
		h.titleText = World.Text(p, "history title");
		// The "no record" text starts inactive; the panel gets its GameObject so it can switch it
		// on when the history is empty.
		GUIText noRecord = World.Text(p, "history no record");
		noRecord.gameObject.SetActive(false);
		h.textNoRecord = noRecord.gameObject;
		h.itemBg = Resources.Load<Texture2D>("GUI/history item bg");
		h.iconFight = Resources.Load<Texture2D>("GUI/icon fight");
		h.iconNew = Resources.Load<Texture2D>("GUI/icon new");
		// The history's own close button uses id -1 and is not part of the PVP_ constants.
		h.buttonX = World.Button(p, "history btn x", -1, 4.2f, 3.6f, 0.6f);

		// The revenge-or-replay popup is a second prefab, stored on the history panel's field, so
		// it only exists through the history panel.
		GameObject option = Host.Prefab("FightHistoryRevengeOrReplayPanel");
		World.Box(option, "option bg", 0, 1f, 5f, 3f);
		FightHistoryRevengeOrReplayPanel o = option.AddComponent<FightHistoryRevengeOrReplayPanel>();
		// The revenge and replay texts sit as children of their buttons, so each label moves and
		// hides with its button.
		o.btnRevenge = World.Button(option, "btn revenge", 5521, -1.2f, 1f, 1f);
		o.btnReplay = World.Button(option, "btn replay", 5522, 1.2f, 1f, 1f);
		o.btnX = World.Button(option, "option btn x", -5521, 2.2f, 2.2f, 0.5f);
		o.textRevenge = World.Text(o.btnRevenge.gameObject, "text revenge");
		o.textReplay = World.Text(o.btnReplay.gameObject, "text replay");
		h.revengeOrReplayPanel = option;
		return p;
	}

	/// <summary>The high scores popup (from the ranking button).</summary>
	static GameObject RankingPrefab()
	{
		GameObject p = Host.Prefab("RankingPanel");
		World.Box(p, "ranking bg", 0, 0, 10f, 9f);
		RankingPanel r = p.AddComponent<RankingPanel>();
		p.AddComponent<ClickDialogOutside>();
		r.topLeft = World.Object(p, "top left", -4.5f, 3f).transform;
		r.bottomRight = World.Object(p, "bottom right", 4.5f, -3f).transform;
		r.badgeIcon = Resources.Load<Texture2D>("GUI/badge");
		// Tab and close buttons take their ids from the BUTTON_TYPE enum, cast to int.
		r.btnGlobal = World.Button(p, "btn global", (int)BUTTON_TYPE.GLOBAL, -2f, 3.8f, 0.6f);
		r.btnFriends = World.Button(p, "btn friends", (int)BUTTON_TYPE.FRIENDS, 0, 3.8f, 0.6f);
		r.buttonX = World.Button(p, "ranking btn x", (int)BUTTON_TYPE.X, 4.6f, 3.6f, 0.6f);
		// The global and friends tables share one size and position; each tab has its own
		// renderer, so one can be shown in place of the other.
		r.rendererGlobalTable = World.Box(p, "global table", 0, 0, 9f, 6f).GetComponent<SpriteRenderer>();
		r.rendererFriendsTable = World.Box(p, "friends table", 0, 0, 9f, 6f).GetComponent<SpriteRenderer>();
		r.textTitle = World.Text(p, "ranking title");
		r.textGlobal = World.Text(p, "text global");
		r.textFriends = World.Text(p, "text friends");
		return p;
	}

	/// <summary>The cars and units an opponent's troops are shown with (unless another screen registered them).</summary>
	static partial void PvpPrefabs()
	{
		foreach (string car in new[] { "cars/car1", "cars/car2" })
		{
			// A path that already loads, because an earlier screen registered it in Register, is
			// kept as it is.
			if (Resources.Load(car) != null) continue;
			// Substring(5) drops the "cars/" prefix, so "cars/car1" gives a prefab named "car1".
			GameObject p = Host.Prefab(car.Substring(5));
			p.AddComponent<SpriteRenderer>();
			p.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
			Host.Register(car, p);
		}
		foreach (string unit in new[] { "characters/core", "characters/umbrella_man", "characters/big_eye", "bricks/brick_wood" })
		{
			if (Resources.Load(unit) != null) continue;
			// The prefix is dropped up to the first slash: "characters/umbrella_man" gives
			// "umbrella_man", the name behind the "umbrella_man(Clone)" object a test looks for.
			GameObject p = Host.Prefab(unit.Substring(unit.IndexOf('/') + 1));
			p.AddComponent<SpriteRenderer>();
			// Kinematic, so physics does not move the units while they are on display.
			p.AddComponent<Rigidbody2D>().isKinematic = true;
			p.AddComponent<CharacterBasic>();
			Host.Register(unit, p);
		}
	}
}
