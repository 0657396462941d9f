/*
 * Tests the PvP flow end to end against the in-memory App42 store. Helpers write other players and
 * attack records into the store, start Alice on the island, tap objects by name, and run a battle
 * to its end. Each test then checks what the scene shows, what BattleSceneGetData hands to the
 * battle, and what was written back to the store. Player and Ranked must run before Island so the
 * store already holds the opponents when the scene starts. Strong must run after Island, because
 * it changes that player's level and troop.
 */
using System;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

/// <summary>PvP: the opponent search, search next, the attack, the fight history, the ranking and rival players on fight points.</summary>
public class PvpTests : GameTest
{
	/// <summary>
	/// Every document these tests read or write lives in the game's own storage database.
	/// </summary>
	const string DB = GetStorageData.DB_NAME;

	/// <summary>Another player in the store (offline unless told), level 5, with two defence line-ups:
	/// car1 with the core, an umbrella man (level 2) and a brick; car2 with the core and a big eye.</summary>
	static string Player(string acctId, string name, int score, bool online = false)
	{
		// The OwnedItem document holds two line-ups, ids 7 and 8, and names them as the first and
		// second defence through defendConstruction1Id and defendConstruction2Id.
		App42Server.InsertDocument(DB, "OwnedItem", "{\"acctId\":\"" + acctId + "\",\"items\":[],\"defendConstructions\":[],\"constructions\":["
			+ Cons(7, Piece(401, 1), Piece(901, 1), Piece(201, 2), Piece(301, 1)) + "," + Cons(8, Piece(402, 1), Piece(901, 1), Piece(101, 1))
			+ "],\"defendConstruction1Id\":7,\"defendConstruction2Id\":8}");
		// The returned id is the one InsertDocument gives the BasicInfo document; pvpFlag starts
		// at 1, and an attack changes it.
		return App42Server.InsertDocument(DB, "BasicInfo", "{\"acctId\":\"" + acctId + "\",\"userName\":\"" + name + "\",\"fbId\":\"no fbId\",\"isOnline\":"
			+ (online ? "true" : "false") + ",\"rankingScore\":" + score + ",\"level\":5,\"exp\":3,\"pvpFlag\":1}");
	}

	static string Piece(int id, int level)
	{
		// A piece counts as a car when its id's hundreds digit is 4: 401 / 100 = 4 gives true,
		// while 901 / 100 = 9 gives false.
		return "{\"id\":" + id + ",\"level\":" + level + ",\"isCar\":" + (id / 100 == 4 ? "true" : "false") + ",\"positionX\":\"0\",\"positionY\":\"1\",\"rotationZ\":\"0\"}";
	}

	static string Cons(int id, params string[] pieces)
	{
		// The key "contructionName" is spelled as it stands here; the pieces are joined with
		// commas into the construction array.
		return "{\"contructionName\":\"c" + id + "\",\"id\":" + id + ",\"construction\":[" + string.Join(",", pieces) + "]}";
	}

	/// <summary>An attack on the player (defender "Alice"), stored that many hours ago.</summary>
	static void Attacked(string attackerAcctId, string attackerName, bool defended, int hoursAgo, bool revenged = false)
	{
		AttackRecord r = new AttackRecord(attackerAcctId, AcctId, attackerName, "Alice", 2);
		r.defendSuccess = defended;
		r.isRevenged = revenged;
		Construction c = new Construction("-", new[] { new CharacterSimpleData(402, 1, true, Vector2.zero, 0), new CharacterSimpleData(101, 3, false, Vector2.one, 0) });
		r.battleRecord = new BattleRecord(c, new[] { c, c }, new float[0], new float[0], new ManualAttack[0], new ManualAttack[0]);
		// The store's clock is moved back only while this insert runs, so the record gets a time
		// hoursAgo in the past. It is then reset so later inserts are stamped with the current
		// time.
		App42Server.clock = () => DateTime.Now.AddHours(-hoursAgo);
		App42Server.InsertDocument(DB, "BattleHistory", r.toJSON().toString());
		App42Server.clock = () => DateTime.Now;
	}

	static IslandGM Island()
	{
		IslandScene.SkipTutorials();
		// Tutorials are skipped first, because NewPlayer sets up the scene and the map would
		// otherwise open with a tutorial.
		return IslandScene.NewPlayer("Alice");
	}

	static void Tap(string name) { World.Tap(IslandScene.FindAny(name)); }

	static void OpenPvp()
	{
		Tap("PvpAttack-button");
		Host.Step();
	}

	static string Shown(string name) { return IslandScene.FindAny(name).guiText.text; }

	static BattleSceneGetData Data() { return World.Find<BattleSceneGetData>(); }

	/// <summary>A strong player (level 19, the pieces of the first troop at 19), for a short won battle.</summary>
	static void Strong()
	{
		BasicInfo.Instance.level = 19;
		// Only the pieces of the first troop are raised; Fight taps "panel1", so that troop is the
		// one that fights.
		foreach (CharacterSimpleData piece in OwnedItem.Instance.constructionsOwned[0].items) piece.level = 19;
		// Registers the battle scene so the attack can load it.
		BattleScene.Register();
	}

	/// <summary>From the troops panel the attack opened: the first troop, the battle button, the spells' tick,
	/// the battle to its end and the popup's tick, back to the island.</summary>
	static WinLossPopup Fight()
	{
		Tap("panel1");
		// The double space is part of the button's name as it stands.
		Tap("btn  car use");
		Tap("button tick");
		Host.Frames(3);
		// The popup's tick leads back to the island; the three frames after it let the island
		// scene start again.
		WinLossPopup popup = BattleScene.RunToTheEnd();
		World.Tap(popup.btnTick);
		Host.Frames(3);
		return popup;
	}

	[Fact]
	public void ThePvpButtonFindsAnOfflinePlayerNearTheRankingScoreAndShowsTheirDefense()
	{
		// Of the three players, Online is excluded for being online and Far, at 700, for its
		// score, which leaves Bob at 290.
		Player("online", "Online", 200, true);
		Player("far", "Far", 700);
		Player("bob", "Bob", 290);
		Island();
		OpenPvp();
		Assert.Equal("Bob", Shown("pvp name"));
		Assert.Equal("290", Shown("pvp rank"));
		Assert.Equal("5", Shown("pvp level"));
		// The reward and the search-next cost are checked as shown; the cost of 50 is what the
		// search-next test expects to be taken from gold.
		Assert.Equal("245", Shown("pvp reward"));
		Assert.Equal("50", Shown("pvp search next money"));
		// "1/2" means the first of Bob's two defence line-ups; its umbrella man is placed as a
		// unit and listed by name.
		Assert.Equal("1/2", Shown("pvp cons page"));
		Assert.NotNull(IslandScene.FindAny("umbrella_man(Clone)"));
		Assert.Contains("Umbrella Man", Host.GuiTexts);
		Assert.Contains("96", Host.GuiTexts);

		// Next and last move between the two line-ups. Only the current page's units are listed:
		// Big Eye appears and Umbrella Man is gone.
		Tap("pvp btn next cons");
		Assert.Equal("2/2", Shown("pvp cons page"));
		Assert.Contains("Big Eye", Host.GuiTexts);
		Assert.DoesNotContain("Umbrella Man", Host.GuiTexts);
		Tap("pvp btn last cons");
		Assert.Equal("1/2", Shown("pvp cons page"));
		Assert.Contains("Umbrella Man", Host.GuiTexts);
		AssertNoErrors();
	}

	[Fact]
	public void WithNoOfflinePlayerInRangeNoPlayerIsFoundAndATapOutsideCloses()
	{
		// Far's score of 900 is out of search range, and no other player exists, so the search
		// ends with no result.
		Player("far", "Far", 900);
		IslandGM gm = Island();
		OpenPvp();
		Assert.Equal("No player found.", Shown("pvp searching text"));
		Assert.Null(IslandScene.FindAny("pvp spinner"));
		World.TapOutside();
		Assert.False(gm.pvpAttackPanel.activeSelf);
		Assert.False(gm.hasDialog);
		AssertNoErrors();
	}

	[Fact]
	public void AnOpponentWhoseDefenseDoesNotLoadIsReportedAndTheSpinnerStops()
	{
		// Eve has a BasicInfo but no OwnedItem, so her defence cannot load.
		App42Server.InsertDocument(DB, "BasicInfo", "{\"acctId\":\"eve\",\"userName\":\"Eve\",\"isOnline\":false,\"rankingScore\":210,\"level\":5}");
		Island();
		OpenPvp();
		// The message ends with the error code, checked as it stands. The spinner is gone, and the
		// detail page never opened.
		Assert.EndsWith(" 2601", Shown("pvp searching text"));
		Assert.Null(IslandScene.FindAny("pvp spinner"));
		Assert.Null(IslandScene.FindAny("pvp detail"));
		AssertNoErrors();
	}

	[Fact]
	public void SearchNextCostsGoldAndShowsTheOtherPlayerButTooLittleGoldIsRefused()
	{
		Player("bob", "Bob", 210);
		Player("carl", "Carl", 190);
		Island();
		OpenPvp();
		string first = Shown("pvp name");
		Tap("pvp btn find next");
		// Either player may be found first; search next must show the other one.
		Assert.Equal(first == "Bob" ? "Carl" : "Bob", Shown("pvp name"));
		Assert.Equal("950", IslandScene.TopBarText("gold_bar"));
		// One search costs 50 gold, as the detail page shows, and the new amount is both shown in
		// the top bar and stored.
		Assert.Equal("950", StoredFor("Money", AcctId).getString("gold"));

		// One gold short of the 50 a search costs, so the next search is refused.
		OwnedMoney.getInstance().gold = 49;
		Tap("pvp btn find next");
		Host.Step();
		Assert.Contains("Not enough gold!", Host.GuiTexts);
		World.TapGui("OK");
		// After the refusal the gold in memory stays at 49, and the stored amount stays at 950.
		Assert.Equal(49, OwnedMoney.getInstance().gold);
		Assert.Equal("950", StoredFor("Money", AcctId).getString("gold"));
		Assert.DoesNotContain("Not enough gold!", Host.GuiTexts);
		AssertNoErrors();
	}

	[Fact]
	public void AttackPassesTheOpponentToTheBattleOpensTheTroopsAndFlagsTheOpponent()
	{
		Player("bob", "Bob", 220);
		IslandGM gm = Island();
		OpenPvp();
		Tap("pvp btn attack");
		BattleSceneGetData data = Data();
		// cData2a holds line-up 7 and cData2b holds line-up 8, in the order Player wrote their
		// pieces.
		Assert.Equal(new[] { 401, 901, 201, 301 }, data.cData2a.Select(c => c.characterType));
		Assert.Equal(new[] { 402, 901, 101 }, data.cData2b.Select(c => c.characterType));
		Assert.Equal(new[] { 401, 901, 201, 301 }, data.constructions2[0].items.Select(c => c.id));
		Assert.Equal(2, data.constructions2.Length);
		// The test expects id 1099 for an attack from the PvP button, and a realManData that is
		// not AI.
		Assert.Equal(1099, data.fightPointState.id);
		Assert.False(data.fightPointState.isAI);
		FightPointState.RealMan bob = data.fightPointState.realManData;
		// Bob's gold reward is 210 at a ranking score of 220, as the attack data holds it.
		Assert.Equal(("Bob", 5, 210, 220), (bob.name, bob.level, bob.goldReward, bob.rankScore));
		AttackRecord record = data.attackRecord;
		// The record's bgType is 1, and it is not a revenge.
		Assert.Equal((AcctId, "bob", "Alice", "Bob", 1, false), (record.attackerAcctId, record.defenderAcctId, record.attackerName, record.defenderName, record.bgType, record.isRevenged));
		Assert.False(gm.pvpAttackPanel.activeSelf);
		Tap("panel1");
		Assert.NotNull(IslandScene.FindAny("btn  car use"));
		JSONObject stored = StoredFor("BasicInfo", "bob");
		// Only pvpFlag changes on Bob's stored document (1 to 2); his name, score and online flag
		// are written back unchanged.
		Assert.Equal("2", stored.getString("pvpFlag"));
		Assert.Equal(("Bob", "220", "false"), (stored.getString("userName"), stored.getString("rankingScore"), stored.getString("isOnline")));
		AssertNoErrors();
	}

	[Fact]
	public void AfterAPvpBattleTheAttackIsInTheDefendersBattleHistory()
	{
		Player("bob", "Bob", 220);
		Island();
		Strong();
		OpenPvp();
		Tap("pvp btn attack");
		Assert.Equal("You win!", Fight().resultText.text);
		// The store held no battle history before, so the won attack is its only record, with
		// defendSuccess false and both of Bob's line-ups.
		JSONObject record = Stored("BattleHistory").Single();
		Assert.Equal((AcctId, "bob", "false"), (record.getString("attackerAcctId"), record.getString("defenderAcctId"), record.getString("defendSuccess")));
		Assert.Equal(2, record.getJSONObject("battleRecord").getJSONArray("defenderConstructions").Count());
		Assert.NotNull(IslandScene.Island());
		AssertNoErrors();
	}

	[Fact]
	public void TheFightHistoryShowsTheNewest15DefensesWithWinOrDefeatAndNewBadges()
	{
		Island();
		// Hours 1 to 17 alternate: odd hours are lost defences and even hours are won. That makes
		// the newest three, at 1h, 2h and 3h, read Defeat, Win, Defeat.
		for (int h = 1; h <= 17; h++) Attacked("bob", "Bob", h % 2 == 0, h);
		// A record for another defender, which the list must not show.
		App42Server.InsertDocument(DB, "BattleHistory", "{\"defenderAcctId\":\"someone else\"}");
		// The last check was 2.5 hours ago, so only the attacks at 1h and 2h are newer and carry
		// the "new" icon.
		GeneralInfo.Instance.timeLastCheckAttackHistory = DateTime.Now.AddHours(-2.5);
		Tap("mail-button");
		Host.Frames(3);
		Assert.Equal(Enumerable.Range(1, 15).Select(h => "0d " + h + "h ago"), Host.GuiTexts.Where(t => t.EndsWith("ago")));
		Assert.Equal(15, Host.GuiTexts.Count(t => t == "You were attacked"));
		Assert.Equal(new[] { "Defeat", "Win", "Defeat" }, Host.GuiTexts.Where(t => t == "Win" || t == "Defeat").Take(3));
		Texture iconNew = Resources.Load<Texture2D>("GUI/icon new");
		Assert.Equal(2, Host.GuiImages().Count(i => i == iconNew));
		// 18 documents were inserted; 16 remain, meaning the two of Alice's records beyond the
		// newest 15 were removed while the other defender's record stays.
		Assert.Equal(16, Stored("BattleHistory").Count);

		Tap("history btn x");
		Tap("mail-button");
		Host.Frames(3);
		Assert.Equal(15, Host.GuiTexts.Count(t => t == "You were attacked"));
		// Opening the history again shows no "new" icons, since the first open moved the
		// last-check time forward.
		Assert.Equal(0, Host.GuiImages().Count(i => i == iconNew));
		AssertNoErrors();
	}

	[Fact]
	public void WithNoDefenseTheFightHistorySaysNoRecord()
	{
		Island();
		Tap("mail-button");
		Host.Frames(3);
		Assert.Contains("No record yet.", Host.ShownTexts());
		Assert.Null(IslandScene.FindAny("history loading"));
		AssertNoErrors();
	}

	[Fact]
	public void RevengeOpensPvpOnTheAttackerAWonRevengeIsMarkedAndAWonRivalsPointGoesBackToAI()
	{
		// 900 is out of search range, as the no-player test shows, so Bob is reached only through
		// revenge and the fight point.
		Player("bob", "Bob", 900);
		Island();
		Strong();
		// Bob also holds the second fight point (shown when the island opens again).
		GeneralInfo.Instance.fightPointStates.Add(new FightPointState(1000, 1, true, null));
		GeneralInfo.Instance.fightPointStates.Add(new FightPointState(1001, 0, false, new FightPointState.RealMan("bob", "Bob", 0, "/", 0, 0)));
		Attacked("bob", "Bob", false, 3);
		Tap("mail-button");
		Host.Frames(3);
		World.TapGui("0d 3h ago");
		// Tapping a record closes the history and leaves only the revenge-or-replay popup.
		Assert.Null(World.Find<FightHistoryPanel>());
		Tap("btn revenge");
		Assert.Equal("Bob", Shown("pvp name"));
		Assert.Equal("bob", Data().myAttackRecord.attackerAcctId);
		Tap("pvp btn attack");
		Assert.True(Data().attackRecord.isRevenged);
		// A revenge attack carries fight point id 2099, where the PvP button's attack carries
		// 1099.
		Assert.Equal(("bob", 2099), (Data().attackRecord.defenderAcctId, Data().fightPointState.id));
		Assert.Equal("You win!", Fight().resultText.text);
		// The defence that was revenged is marked in the store once the revenge is won.
		Assert.Equal("true", Stored("BattleHistory").Single(r => r.getString("defenderAcctId") == AcctId).getString("isRevenged"));

		World.Tap(IslandScene.Island().fightPoints[1]);
		Assert.Equal("Bob", Shown("pvp name"));
		Tap("pvp btn attack");
		Assert.Equal("You win!", Fight().resultText.text);
		JSONArray points = StoredFor("GeneralInfo", AcctId).getJSONArray("fightPointStates");
		JSONObject point = Enumerable.Range(0, points.Count()).Select(i => (JSONObject)points.get(i)).Single(p => p.getString("id") == "1001");
		// Winning against the rival on point 1001 hands the point back to AI, with one win, and
		// the point shows as done.
		Assert.Equal(("true", "1"), (point.getString("isAI"), point.getString("winNumber")));
		Assert.Equal(FightPoint.STATE_DONE, IslandScene.Island().fightPoints[1].state);
		AssertNoErrors();
	}

	[Fact]
	public void ReplayAsksForTheBattleSceneWithTheRecord()
	{
		IslandGM gm = Island();
		Attacked("bob", "Bob", true, 3);
		// Carl's record is already revenged, so its popup offers only replay.
		Attacked("carl", "Carl", true, 5, true);
		Tap("mail-button");
		Host.Frames(3);
		World.TapGui("0d 5h ago");
		Assert.Null(IslandScene.FindAny("btn revenge"));
		Tap("btn replay");
		Assert.Equal("BattleScene", Host.LevelAsked);
		BattleSceneGetData data = Data();
		Assert.True(data.isReplay);
		Assert.Equal("Carl", data.attackRecord.attackerName);
		// cData1a holds the attacker's line-up from the stored record, with the second piece at
		// level 3.
		Assert.Equal(new[] { 402, 101 }, data.cData1a.Select(c => c.characterType));
		Assert.Equal(3, data.cData1a[1].level);
		Assert.NotNull(data.cData2b);
		Assert.Equal(2099, data.fightPointState.id);
		AssertNoErrors();
	}

	[Fact]
	public void TheRankingShowsTheTop100HighestFirstScrollsToTheLastAndXCloses()
	{
		// Scores run 1010 to 2010 (1000 + 10 * i), so P101 ranks first at 2010 and P1, at 1010, is
		// the 101st, past the top 100.
		for (int i = 1; i <= 101; i++) App42Server.InsertDocument(DB, "BasicInfo", "{\"acctId\":\"p" + i + "\",\"userName\":\"P" + i + "\",\"fbId\":\"no fbId\",\"rankingScore\":" + (1000 + 10 * i) + ",\"level\":" + i + "}");
		IslandGM gm = Island();
		Tap("ranking-button");
		Host.Frames(2);
		Assert.Equal(new[] { "1", "P101", "2010", "\t\t\t\t\t\tlv 101", "2", "P100" }, Host.GuiTexts.Take(6));
		// Each row has one level text starting with tabs, so 100 such texts mean 100 rows. Alice,
		// at 200, is not among them.
		Assert.Equal(100, Host.GuiTexts.Count(t => t.StartsWith("\t")));
		Assert.DoesNotContain("Alice", Host.GuiTexts);
		Rect top = Host.GuiRect("1").Value;
		float rowHeight = Host.GuiRect("2").Value.y - top.y;

		for (int i = 0; i < 12; i++) Host.Drag(new Vector2(480, 120), new Vector2(480, 520), 8);
		Host.Frames(10);
		Rect last = Host.GuiRect("100").Value;
		// After scrolling as far as possible, row 100 ends within 7 row heights of the first row's
		// position; at most 8 rows show at once.
		Assert.InRange(last.y, top.y, top.y + 7.01f * rowHeight);

		Tap("ranking btn x");
		Assert.Null(World.Find<RankingPanel>());
		Assert.False(gm.hasDialog);
		AssertNoErrors();
	}

	[Fact]
	public void AFirstRankingLoadWithNoConnectionSaysSoAndStopsTheSpinner()
	{
		IslandGM gm = Island();
		// The connection is cut after the island has loaded, so only the ranking request fails.
		App42Server.offline = true;
		Tap("ranking-button");
		Host.Step();
		Assert.Contains("No internet connection.", Host.GuiTexts);
		Assert.False(Host.ActivityIndicator);
		World.TapGui("OK");
		Assert.Null(World.Find<RankingPanel>());
		Assert.False(gm.hasDialog);
		AssertNoErrors();
	}

	[Fact]
	public void ARivalTakesAWonFightPointShowsItsNameAndATapOpensPvpOnThem()
	{
		Player("rival", "Rival", 220);
		Island();
		GeneralInfo.Instance.lastUnlockedBgType = 3;
		// All ten points start held by AI and unlocked up to island 3; reopening the island lets
		// exactly one of them be given to the rival.
		foreach (int id in new[] { 1000, 1001, 1002, 1003, 2000, 2001, 2002, 2003, 2004, 3000 })
			GeneralInfo.Instance.fightPointStates.Add(new FightPointState(id, 1, true, null));
		IslandScene.Reopen();
		FightPointState held = GeneralInfo.Instance.fightPointStates.Single(s => !s.isAI);
		Assert.Equal(("rival", "Rival"), (held.realManData.acctId, held.realManData.name));
		Assert.Contains("Rival", StoredFor("GeneralInfo", AcctId).getJSONArray("fightPointStates").toString());

		// The thousands of an id give its island page: id 2003 is page 2, reached with one tap on
		// next page. The remainder, 3, is the point's index.
		for (int i = 1; i < held.id / 1000; i++) Tap("next-page-button");
		Host.Step();
		FightPoint point = IslandScene.Island().fightPoints[held.id % 1000];
		Assert.Equal(FightPoint.STATE_CONTINUOUS_FIGHT, point.state);
		Assert.Contains("Rival", Host.ShownTexts());
		World.Tap(point);
		Assert.Equal("Rival", Shown("pvp name"));
		Assert.True(Data().isPvPFromFightPoint);
		Assert.Same(held, Data().fightPointState);
		AssertNoErrors();
	}

	static JSONObject StoredPoint(int id)
	{
		JSONArray points = StoredFor("GeneralInfo", AcctId).getJSONArray("fightPointStates");
		return Enumerable.Range(0, points.Count()).Select(i => (JSONObject)points.get(i)).SingleOrDefault(p => p.getString("id") == id.ToString());
	}

	[Fact]
	public void ABossPointShowsPassesAndRaisesItsStoredWinCount()
	{
		Island();
		Strong();
		foreach (int id in new[] { 1000, 1001, 1002, 1003 }) GeneralInfo.Instance.fightPointStates.Add(new FightPointState(id, 1, true, null));
		GeneralInfo.Instance.fightPointStates.Add(new FightPointState(1004, 2, true, null));
		IslandScene.Reopen();
		World.Tap(IslandScene.Island().fightPointBoss);
		Host.Frames(8);
		Assert.Equal(MapsDb.getInstance().getFightPointGoldRewardsFromDb(1, 4, 2, true).ToString(), World.Find<FightPointOptionDialog>().rewardText.text);
		Tap("btn attack");
		Assert.Equal(2, Data().fightPointState.winNumber);
		Assert.Equal("You win!", Fight().resultText.text);
		Assert.Equal("3", StoredPoint(1004).getString("winNumber"));
	}

	[Fact]
	public void ARivalNeverTakesABossPoint()
	{
		Player("rival", "Rival", 220);
		Island();
		GeneralInfo.Instance.lastUnlockedBgType = 3;
		foreach (int id in new[] { 1000, 1001, 1002, 1003, 1004, 2000, 2001, 2005, 3006 })
			GeneralInfo.Instance.fightPointStates.Add(new FightPointState(id, 1, true, null));
		// Each seed resets every point to AI first, so each reopen chooses a rival point afresh.
		for (int seed = 1; seed <= 6; seed++)
		{
			foreach (FightPointState s in GeneralInfo.Instance.fightPointStates) s.isAI = true;
			UnityEngine.Random.seed = seed;
			IslandScene.Reopen();
			foreach (FightPointState held in GeneralInfo.Instance.fightPointStates.Where(s => !s.isAI))
				Assert.NotEqual(MapsDb.getInstance().getIslandFightPointCount(held.id / 1000) - 1, held.id % 1000);
		}
		AssertNoErrors();
	}

	[Fact]
	public void ABossPointARivalHeldInAnOlderSaveOpensPvpOnThem()
	{
		Player("rival", "Rival", 220);
		Island();
		foreach (int id in new[] { 1000, 1001, 1002, 1003 }) GeneralInfo.Instance.fightPointStates.Add(new FightPointState(id, 1, true, null));
		// Point 1004, the boss index on island 1, is already held by the rival, a state a rival
		// would no longer be given.
		GeneralInfo.Instance.fightPointStates.Add(new FightPointState(1004, 0, false, new FightPointState.RealMan("rival", "Rival", 0, "/", 0, 0)));
		IslandScene.Reopen();
		FightPointBoss boss = IslandScene.Island().fightPointBoss;
		Assert.Equal(FightPoint.STATE_CONTINUOUS_FIGHT, boss.state);
		World.Tap(boss);
		Assert.Equal("Rival", Shown("pvp name"));
		AssertNoErrors();
	}

	[Fact]
	public void AFightFromThePvpButtonStoresNoFightPointAfterARivalsPanelClosed()
	{
		Player("bob", "Bob", 290);
		// Carol, at 5000, is out of search range, so the PvP button finds Bob while Carol is
		// reached only through point 1001.
		Player("carol", "Carol", 5000);
		Island();
		Strong();
		GeneralInfo.Instance.fightPointStates.Add(new FightPointState(1000, 1, true, null));
		GeneralInfo.Instance.fightPointStates.Add(new FightPointState(1001, 0, false, new FightPointState.RealMan("carol", "Carol", 0, "/", 0, 0)));
		IslandScene.Reopen();
		OpenPvp();
		Assert.Equal("Bob", Shown("pvp name"));
		Tap("pvp btn x");
		World.Tap(IslandScene.Island().fightPoints[1]);
		Assert.Equal("Carol", Shown("pvp name"));
		Tap("pvp btn x");
		OpenPvp();
		Tap("pvp btn attack");
		Assert.Equal("You win!", Fight().resultText.text);
		// The fight from the PvP button must not store point 1099, and must leave Carol's point
		// 1001 held by her.
		Assert.Null(StoredPoint(1099));
		Assert.Equal("false", StoredPoint(1001).getString("isAI"));
		Assert.Equal(FightPoint.STATE_CONTINUOUS_FIGHT, IslandScene.Island().fightPoints[1].state);
		AssertNoErrors();
	}

	/// <summary>Eleven other players P1..P11: fbId fbN, ranking score 100 + 20*N, level N.</summary>
	static void Ranked()
	{
		// Scores run 120 to 320 (100 + 20 * i). Only fb2, P2 at 140, and fb9, P9 at 280, are among
		// the friends the sign-in gives.
		for (int i = 1; i <= 11; i++) App42Server.InsertDocument(DB, "BasicInfo", "{\"acctId\":\"p" + i + "\",\"userName\":\"P" + i + "\",\"fbId\":\"fb" + i + "\",\"rankingScore\":" + (100 + 20 * i) + ",\"level\":" + i + "}");
		Island();
	}

	static void OpenFriends()
	{
		Tap("ranking-button");
		Host.Frames(2);
		Tap("btn friends");
		Host.Step();
	}

	[Fact]
	public void TheFriendsTabShowsThePlayerAndHisFacebookFriendsWhoPlayHighestFirst()
	{
		Ranked();
		OpenFriends();
		Assert.Equal(new[] { "1", "Alice", "200", "\t\t\t\t\t\tlv 1" }, Host.GuiTexts);
		Tap("ranking btn x");

		Facebook.FacebookHost.SignIn("fb-alice", "token-1", "fb2", "fb9", "fb99");
		Tap("facebook-button");
		Host.Step();
		OpenFriends();
		// Alice's 200 ranks between P9's 280 and P2's 140. fb99 matches no player and is left out.
		Assert.Equal(new[] { "1", "P9", "280", "\t\t\t\t\t\tlv 9", "2", "Alice", "200", "\t\t\t\t\t\tlv 1", "3", "P2", "140", "\t\t\t\t\t\tlv 2" }, Host.GuiTexts);
		Tap("ranking btn x");

		Facebook.FacebookHost.SignOut();
		OpenFriends();
		Assert.Equal(new[] { "1", "Alice", "200", "\t\t\t\t\t\tlv 1" }, Host.GuiTexts);
		AssertNoErrors();
	}

	[Fact]
	public void TheRankingScrollsToItsLastRowAndNoFurtherAndEightRowsOrFewerDoNotScroll()
	{
		Ranked();
		Tap("ranking-button");
		Host.Frames(2);
		Rect top = Host.GuiRect("1").Value;
		float rowHeight = Host.GuiRect("2").Value.y - top.y;
		for (int i = 0; i < 3; i++) Host.Drag(new Vector2(480, 120), new Vector2(480, 520), 8);
		Host.Frames(10);
		// Twelve rows in all (11 players and Alice). The last row stops 7 row heights below the
		// first row's place, so 8 rows fill the view.
		Assert.Equal(top.y + 7 * rowHeight, Host.GuiRect("12").Value.y, 2);

		Tap("btn friends");
		Host.Step();
		// The friends tab holds only Alice, one row, so dragging leaves it where it is.
		Assert.Equal(top.y, Host.GuiRect("1").Value.y, 2);
		Host.Drag(new Vector2(480, 120), new Vector2(480, 520), 8);
		Host.Frames(10);
		Assert.Equal(top.y, Host.GuiRect("1").Value.y, 2);
		AssertNoErrors();
	}
}
