/*
 * Starts the game from the login scene with accounts written straight into the server store, then
 * checks the island map. The checks cover the top and level bars, each island's fight point
 * states, the fight point dialog with scout and attack, energy refill and regeneration, the rate
 * prompt and the side panels. StoreAccount writes the four account documents before Open, since
 * the login scene reads them on start; other scenarios create a new player through
 * IslandScene.NewPlayer. Fight point ids in the stored states are the island number times 1000
 * plus the point index. Server failures come from App42Server.offlineCalls, and time comes from
 * its replaceable clock.
 */
using System;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

/// <summary>The island map: the top and level bars, the islands and their fight points, the fight point
/// dialog, the energy, the rate-us prompt and the map's own panels.</summary>
public class IslandMapTests : GameTest
{
	/// <summary>
	/// Short names for FightPoint's states; HELD is the continuous-fight state the map gives a
	/// point held by a real player.
	/// </summary>
	const int LOCKED = FightPoint.STATE_LOCKED, PLAYABLE = FightPoint.STATE_ACTIVATED, DONE = FightPoint.STATE_DONE, HELD = FightPoint.STATE_CONTINUOUS_FIGHT;
	/// <summary>
	/// Fixed start time for the energy scenario, where the server clock becomes a closure over a
	/// local time.
	/// </summary>
	static readonly DateTime T0 = new DateTime(2024, 5, 1, 12, 0, 0);

	/// <summary>A stored account "Bob" (4321 gold, 55 exp); gives the Money document's id.</summary>
	static string StoreAccount(int level, int gem, int energy, int lastUnlockedBgType, string fightPointStates)
	{
		// All four documents carry the same acctId so the login finds them together. Money's id is
		// returned so its update time can be moved back.
		string db = GetStorageData.DB_NAME, id = "\"acctId\":\"" + AcctId + "\",";
		App42Server.InsertDocument(db, "BasicInfo", "{" + id + "\"userName\":\"Bob\",\"fbId\":\"no fbId\",\"isOnline\":false,\"rankingScore\":345,\"level\":" + level + ",\"exp\":55,\"pvpFlag\":0}");
		App42Server.InsertDocument(db, "GeneralInfo", "{" + id + "\"timeLastCheckAttackHistory\":\"1 Jan 2020 1:00:00.00 A\",\"timeLastCheckMsg\":\"1 Jan 2020 1:00:00.00 A\",\"lastUnlockedBgType\":" + lastUnlockedBgType + ",\"fightPointStates\":[" + fightPointStates + "]}");
		App42Server.InsertDocument(db, "OwnedItem", "{" + id + "\"items\":[],\"constructions\":[],\"defendConstructions\":[],\"defendConstruction1Id\":-1,\"defendConstruction2Id\":-1}");
		return App42Server.InsertDocument(db, "Money", "{" + id + "\"gold\":4321,\"gem\":" + gem + ",\"energy\":" + energy + ",\"lastEnergyCountTime\":0}");
	}

	/// <summary>
	/// A point won once against the AI, with an empty realManData.
	/// </summary>
	static string Won(int id) { return "{\"id\":" + id + ",\"winNumber\":1,\"isAI\":true,\"realManData\":\"\"}"; }

	/// <summary>
	/// A point held by a real player (isAI false) with that player's name, level and rewards. The
	/// map shortens a long name to its first ten letters plus "...", e.g. "Christophe...".
	/// </summary>
	static string Held(int id, string name)
	{
		return "{\"id\":" + id + ",\"winNumber\":0,\"isAI\":false,\"realManData\":{\"acctId\":\"carol\",\"name\":\"" + name + "\",\"level\":9,\"fbId\":\"\",\"goldReward\":10,\"rankScore\":50}}";
	}

	/// <summary>
	/// The four regular points of island 1; with all of them won, the boss 1004 becomes playable.
	/// </summary>
	static string AllWonOnIsland1 { get { return Won(1000) + "," + Won(1001) + "," + Won(1002) + "," + Won(1003); } }

	/// <summary>The stored player starts the game and comes to the island map.</summary>
	static IslandGM Open()
	{
		// Tutorials are skipped before the scene is registered, and four frames take the login
		// scene through loading the stored account onto the map.
		IslandScene.SkipTutorials();
		IslandScene.Register();
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		Host.Frames(4);
		return World.Find<IslandGM>();
	}

	static int[] States(IslandState island) { return island.fightPoints.Select(p => p.state).ToArray(); }

	static JSONObject StoredMoney() { return StoredFor("Money", AcctId); }

	static void TapEnergyBar() { World.Tap(GameObject.Find("UI Top").transform.Find("energy_bar").Find("bar").gameObject); }

	[Fact]
	public void TheMapShowsTheAccountAndTheSavedIslandsFightPoints()
	{
		StoreAccount(7, 55, 9, 2, AllWonOnIsland1 + "," + Won(2000) + "," + Held(2001, "Christopher Columbus"));
		Open();
		Assert.Equal("4321", IslandScene.TopBarText("gold_bar"));
		Assert.Equal("55", IslandScene.TopBarText("gem_bar"));
		Assert.Equal("9/20", IslandScene.TopBarText("energy_bar"));
		UserLevelBar bar = World.Find<UserLevelBar>();
		Assert.Equal("Bob", bar.userNameText.text);
		Assert.Equal("7", bar.levelText.text);
		// The bar's full scale is 1.5, so 55 exp of the 220 expected at level 7 gives 1.5 × 55 /
		// 220 = 0.375.
		Assert.Equal(1.5f * 55 / 220, bar.bar.localScale.x, 3);
		IslandState island = IslandScene.Island();
		Assert.Equal(1, island.bgType);
		Assert.Equal(new[] { DONE, DONE, DONE, DONE }, States(island));
		Assert.Equal(PLAYABLE, island.fightPointBoss.state);

		// mapPage is zero-based, so page 1 shows island 2 after Reopen. There 2000 is won, 2001
		// held, the next two playable and the last locked, and the boss stays locked.
		World.Find<MapGetInitState>().mapPage = 1;
		IslandScene.Reopen();
		island = IslandScene.Island();
		Assert.Equal(2, island.bgType);
		Assert.Equal(new[] { DONE, HELD, PLAYABLE, PLAYABLE, LOCKED }, States(island));
		Assert.Equal(LOCKED, island.fightPointBoss.state);
		Assert.Contains("Christophe...", Host.ShownTexts());
		AssertNoErrors();
	}

	[Fact]
	public void AnIslandWithFewerPointsThanTheMapCountsTakesItsLastAsTheBoss()
	{
		StoreAccount(7, 55, 9, 1, AllWonOnIsland1);
		Open();
		// The loaded island prefab is cut to three points before reopening. Its third point
		// becomes the boss, and since 1002 was won, it reads DONE.
		IslandState prefab = Resources.Load<GameObject>(BgType.getIslandResourceFileName(1)).GetComponent<IslandState>();
		prefab.fightPoints = prefab.fightPoints.Take(3).ToArray();
		IslandScene.Reopen();
		IslandState island = IslandScene.Island();
		Assert.Equal(new[] { DONE, DONE, DONE }, States(island));
		Assert.Equal(DONE, island.fightPointBoss.state);
		AssertNoErrors();
	}

	[Fact]
	public void ThePageButtonsSwitchTheIslandAndTheDotsAndThePageIsKept()
	{
		IslandScene.SkipTutorials();
		IslandScene.NewPlayer("Alice");
		// On the first page the back button keeps island 1. The current page's dot is at full
		// alpha and the others at 0.4.
		World.Tap(IslandScene.Button("last-page-button"));
		Assert.Equal(1, IslandScene.Island().bgType);
		World.Tap(IslandScene.Button("next-page-button"));
		Assert.Equal(2, IslandScene.Island().bgType);
		Transform dots = GameObject.Find("Map Dots").transform;
		Assert.Equal(1f, dots.GetChild(1).GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0.4f, dots.GetChild(0).GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1, World.Find<MapGetInitState>().mapPage);
		// Island 2 is past the last unlocked island: its points stay locked and can't be tapped.
		IslandState island = IslandScene.Island();
		Assert.All(island.fightPoints, p => Assert.Equal(LOCKED, p.state));
		Assert.Null(island.fightPoints[0].GetComponent<BasicButton>());

		// Two taps from island 2 end on island 3, so next on the last page stays put; the page
		// reached survives Reopen.
		World.Tap(IslandScene.Button("next-page-button"));
		World.Tap(IslandScene.Button("next-page-button"));
		Assert.Equal(3, IslandScene.Island().bgType);
		World.Tap(IslandScene.Button("last-page-button"));
		Assert.Equal(2, IslandScene.Island().bgType);
		IslandScene.Reopen();
		Assert.Equal(2, IslandScene.Island().bgType);
		Assert.Equal(1f, GameObject.Find("Map Dots").transform.GetChild(1).GetComponent<SpriteRenderer>().color.a);
		AssertNoErrors();
	}

	[Fact]
	public void AFightPointOffersItsRewardScoutsItsConstructionsAndAttackFillsTheBattleData()
	{
		StoreAccount(7, 55, 9, 1, AllWonOnIsland1);
		IslandGM gm = Open();
		IslandState island = IslandScene.Island();
		World.Tap(island.fightPointBoss);
		// Eight frames let the dialog open before its reward is read.
		Host.Frames(8);
		Assert.Equal("270", World.Find<FightPointOptionDialog>().rewardText.text);
		Assert.Contains("Rewards:", Host.ShownTexts());

		// Scout replaces the dialog with the panel. The boss's two constructions give "1/2" with
		// the left button hidden, and the first troop's name and hp are listed. The car container
		// holds one child per item.
		World.Tap(IslandScene.FindAny("btn scout"));
		ScoutPanel scout = World.Find<ScoutPanel>();
		Assert.Null(World.Find<FightPointOptionDialog>());
		Construction[] boss = MapsDb.getInstance().getFightPointConstructionsFromDb(1, 4);
		Assert.Equal("1/2", scout.pageText.text);
		Assert.False(scout.btnLeft.gameObject.activeSelf);
		Host.Step();
		CharacterSimpleData troop = boss[0].items[0];
		Assert.Contains(new CharacterDescriptionDb().getCharacterDescription(troop.id).name, Host.GuiTexts);
		Assert.Contains(CharacterDataDb.getInstance().getCharacterData(troop, false, -1).hp.ToString(), Host.GuiTexts);
		Assert.Equal(boss[0].items.Length, scout.carContainer.childCount);
		World.Tap(scout.btnRight);
		Assert.Equal("2/2", scout.pageText.text);
		Assert.False(scout.btnRight.gameObject.activeSelf);
		World.Tap(scout.btnX);
		Assert.Null(World.Find<ScoutPanel>());
		Assert.False(gm.hasDialog);
		AssertNoErrors();

		// Attack fills BattleSceneGetData with point 1004 as AI, constructions2 matching the
		// boss's item counts, and cData2a and cData2b taking their types from each construction's
		// items. The construction chooser then opens, and panel1 offers its use button.
		World.Tap(island.fightPointBoss);
		Host.Frames(8);
		World.Tap(IslandScene.FindAny("btn attack"));
		BattleSceneGetData data = World.Find<BattleSceneGetData>();
		Assert.Equal(1004, data.fightPointState.id);
		Assert.True(data.fightPointState.isAI);
		Assert.Equal(boss.Select(c => c.items.Length), data.constructions2.Select(c => c.items.Length));
		Assert.Equal(boss[0].items.Select(i => i.id), data.cData2a.Select(c => c.characterType));
		Assert.Equal(boss[1].items.Select(i => i.id), data.cData2b.Select(c => c.characterType));
		Assert.Null(World.Find<FightPointOptionDialog>());
		Assert.NotNull(World.Find<ChooseConstructionPage>());
		World.Tap(IslandScene.FindAny("panel1"));
		Assert.NotNull(IslandScene.FindAny("btn  car use"));
		AssertNoErrors();
	}

	[Fact]
	public void CancelOrATapOutsideClosesTheDialogAndALockedPointDoesNothing()
	{
		IslandScene.SkipTutorials();
		IslandGM gm = IslandScene.NewPlayer("Alice");
		IslandState island = IslandScene.Island();
		// A new player's point 0 offers 50 and point 1 offers 60; seven frames let the closing
		// finish before the dialog is looked for.
		World.Tap(island.fightPoints[0]);
		Host.Frames(8);
		Assert.Equal("50", World.Find<FightPointOptionDialog>().rewardText.text);
		World.Tap(IslandScene.FindAny("btn cancel"));
		Host.Frames(7);
		Assert.Null(World.Find<FightPointOptionDialog>());
		Assert.False(gm.hasDialog);

		World.Tap(island.fightPoints[1]);
		Host.Frames(8);
		Assert.Equal("60", World.Find<FightPointOptionDialog>().rewardText.text);
		World.TapOutside();
		Host.Frames(7);
		Assert.Null(World.Find<FightPointOptionDialog>());
		// a tap outside while the dialog still opens
		World.Tap(island.fightPoints[1]);
		World.TapOutside();
		Host.Frames(7);
		Assert.Null(World.Find<FightPointOptionDialog>());

		// Point 3 of a new player is locked, so tapping it opens nothing and sets no dialog flag.
		World.Tap(island.fightPoints[3]);
		Host.Frames(8);
		Assert.Null(World.Find<FightPointOptionDialog>());
		Assert.False(gm.hasDialog);
		AssertNoErrors();
	}

	[Fact]
	public void TheEnergyBarRefillsEnergyForThreeGemsAndAFailedSaveGivesThemBackAndRetries()
	{
		StoreAccount(7, 55, 9, 1, "");
		IslandGM gm = Open();
		TapEnergyBar();
		// No closes the refill prompt along with its count box.
		World.TapGui("No");
		Assert.Null(World.Find<EnergyRefillCountBox>());
		// the mouse held on the bar asks once, with one click sound
		Func<int> clicks = () => UnityEngine.Object.FindObjectsOfType<AudioSource>().Count(a => a.name == "Click Audio(Clone)");
		int before = clicks();
		Host.Click(Camera.main.WorldToScreenPoint(GameObject.Find("UI Top").transform.Find("energy_bar").Find("bar").position), 5);
		Assert.Equal(before + 1, clicks());
		World.TapGui("No");
		TapEnergyBar();
		Host.Step();
		Assert.Contains("Do you want to refill your energy for 3 Gems?", Host.GuiTexts);
		Assert.NotNull(World.Find<EnergyRefillCountBox>());

		// With one server call failing, Yes keeps 55 gems and 9 energy in memory and on the bar
		// and shows the error. OK retries: energy becomes 20/20 and gems 55 - 3 = 52, both saved,
		// and the box, the loading toast and the dialog flag are gone.
		App42Server.offlineCalls = 1;
		World.TapGui("Yes");
		Assert.Equal(55, OwnedMoney.getInstance().gem);
		Assert.Equal(9, OwnedMoney.getInstance().energy);
		Assert.Equal("9/20", IslandScene.TopBarText("energy_bar"));
		Host.Step();
		Assert.Contains("No internet connection.", Host.GuiTexts);
		World.TapGui("OK");
		Host.Step();
		Assert.DoesNotContain("No internet connection.", Host.GuiTexts);
		Assert.Equal("20/20", IslandScene.TopBarText("energy_bar"));
		Assert.Equal("52", IslandScene.TopBarText("gem_bar"));
		Assert.Equal("20", StoredMoney().getString("energy"));
		Assert.Equal("52", StoredMoney().getString("gem"));
		Assert.Null(World.Find<EnergyRefillCountBox>());
		Assert.Null(World.Find<ToastLoading>());
		Assert.False(gm.hasDialog);
		AssertNoErrors();
	}

	[Fact]
	public void WithFewerThanThreeGemsTheRefillSaysNotEnoughGems()
	{
		// Two gems are fewer than the price of 3, so Yes shows the message and the energy stays 9
		// on the bar and in storage.
		StoreAccount(7, 2, 9, 1, "");
		Open();
		TapEnergyBar();
		World.TapGui("Yes");
		Host.Step();
		Assert.Contains("Not enough gems!", Host.GuiTexts);
		World.TapGui("OK");
		Assert.Equal("9/20", IslandScene.TopBarText("energy_bar"));
		Assert.Equal("9", StoredMoney().getString("energy"));
		AssertNoErrors();
	}

	[Fact]
	public void EnergyComesBackOverTimeAndForTheTimeAway()
	{
		DateTime now = T0;
		App42Server.clock = () => now;
		string money = StoreAccount(7, 55, 9, 1, "");
		// Money was last updated 1790 s before T0. The asserts fit 2 energy per 600 s: two full
		// periods give 9 + 4 = 13, and with 590 s of the third done, the prompt shows "+2 in
		// 00:10".
		App42Server.SetUpdatedAt(GetStorageData.DB_NAME, "Money", money, T0.AddSeconds(-1790));
		Open();
		Assert.Equal("13/20", IslandScene.TopBarText("energy_bar"));
		Assert.Equal("13", StoredMoney().getString("energy"));
		TapEnergyBar();
		Host.Step();
		Assert.Contains("+2 in 00:10", Host.ShownTexts());
		World.TapGui("No");

		// Ten more seconds finish that period, giving 15, saved with lastEnergyCountTime still 0.
		now = T0.AddSeconds(10);
		for (int i = 0; i < 10; i++) Host.Step(1f);
		Assert.Equal("15/20", IslandScene.TopBarText("energy_bar"));
		Assert.Equal("15", StoredMoney().getString("energy"));
		Assert.Equal("0", StoredMoney().getString("lastEnergyCountTime"));

		// 120 s while running plus 300 s out of focus make 420 s of the next period, leaving 180
		// s, shown as "03:00", with the energy still 15.
		for (int i = 0; i < 120; i++) Host.Step(1f);
		now = now.AddSeconds(120);
		Host.Focus(false);
		now = now.AddSeconds(300);
		Host.Focus(true);
		TapEnergyBar();
		Host.Step();
		Assert.Contains("+2 in 03:00", Host.ShownTexts());
		World.TapGui("No");
		Assert.Equal("15/20", IslandScene.TopBarText("energy_bar"));

		Host.Focus(false);
		// Two hours away give far more than the cap, so the energy stops at 20/20 and is saved.
		now = T0.AddHours(2);
		Host.Focus(true);
		Assert.Equal("20/20", IslandScene.TopBarText("energy_bar"));
		Assert.Equal("20", StoredMoney().getString("energy"));
		AssertNoErrors();
	}

	[Fact]
	public void ThePlayerAtLevelTenIsAskedToRateTheGame()
	{
		// Level 10 shows the prompt on open. Later stores 0 under "liked us", opens no URL, and
		// Reopen asks again. Rate now stores 1 and opens the app store URL once, after which the
		// prompt stays away.
		StoreAccount(10, 55, 20, 2, "");
		Open();
		Host.Step();
		Assert.Contains("Enjoying the game? Please take a moment to rate it!", Host.GuiTexts);
		World.TapGui("Later");
		Assert.Equal(0, PlayerPrefs.GetInt("liked us", -1));
		Assert.Empty(Host.UrlsOpened);

		IslandScene.Reopen();
		World.TapGui("Rate now");
		Assert.Equal(1, PlayerPrefs.GetInt("liked us"));
		Assert.Equal(new[] { new OpenAppStore().getAppStoreUrl() }, Host.UrlsOpened);
		IslandScene.Reopen();
		Host.Step();
		Assert.DoesNotContain("Rate now", Host.GuiTexts);
		AssertNoErrors();
	}

	[Fact]
	public void TheAchievementsSettingsAndPlayerDetailButtonsOpenTheirPanels()
	{
		IslandScene.SkipTutorials();
		IslandGM gm = IslandScene.NewPlayer("Alice");
		// The achievement panel shows five blocks with the asserted title and reward. Opening it
		// sets hasDialog and btnX clears it.
		World.Tap(IslandScene.Button("achievements-button"));
		Host.Step();
		AchievementPanel panel = World.Find<AchievementPanel>();
		Assert.Equal(5, Host.ShownTexts().Count(t => t == "Assasiner"));
		Assert.Equal(5, Host.ShownTexts().Count(t => t == "3000 Golds"));
		Assert.True(gm.hasDialog);
		World.Tap(panel.btnX);
		Assert.Null(World.Find<AchievementPanel>());
		Assert.False(gm.hasDialog);

		// The level bar opens the player detail panel with the name and level; a tap outside
		// closes it within half a second.
		World.Tap(IslandScene.Button("level-bar"));
		Host.Run(0.5f);
		Assert.Contains("Alice", Host.GuiTexts);
		Assert.Contains("Level: 1", Host.GuiTexts);
		World.TapOutside();
		Host.Run(0.5f);
		Assert.Null(IslandScene.FindAny("Player Detail Panel"));
		Assert.False(gm.hasDialog);

		// The setting panel closes by btnX or by a tap outside, and both ways clear hasDialog.
		foreach (bool outside in new[] { false, true })
		{
			World.Tap(IslandScene.Button("setting-button"));
			Host.Step();
			Assert.True(gm.hasDialog);
			if (outside) World.TapOutside();
			else World.Tap(World.Find<SettingPanel>().btnX);
			Host.Step();
			Assert.Null(IslandScene.FindAny("Setting Panel(Clone)"));
			Assert.False(gm.hasDialog);
		}
		AssertNoErrors();
	}
}
