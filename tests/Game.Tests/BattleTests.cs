/*
 * Runs battles through the data paths the game uses. Tests fill the BattleSceneGetData on "_Pass
 * Data To Battle Scene", directly or through AtFightPoint and Open. They then load "BattleScene"
 * as BattleScene.Register sets it up, step play time through Host, and check pieces, hp, casts,
 * the end popup and what it stores. NewPlayer comes first in most tests: it makes the account and
 * island and registers the battle prefabs and scene that loading needs. Piece and Datas turn a
 * type and position into the CharacterData the builders read. Waiting loops in NextCrashOnCore2,
 * Fired and BattleScene.RunToTheEnd stop at a Time.time bound, so a battle that never ends fails a
 * check instead of hanging. The last tests build the laser, sprite and test scenes by hand,
 * without pass data.
 */
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;
using Xunit;

/// <summary>Battles: the start from the passed data, the fight, the player's casts, the end with its rewards
/// and saves, the replay of a stored battle, and the two test scenes.</summary>
public class BattleTests : GameTest
{
	/// <summary>
	/// Level 1 and rotation 0; isCar comes from the type, so the same helper makes the car entry
	/// (CarType.CAR1) as well as characters.
	/// </summary>
	static CharacterSimpleData Piece(int type, float x, float y) { return new CharacterSimpleData(type, 1, CharacterData.isCar(type), new Vector2(x, y), 0f); }

	/// <summary>
	/// Each piece is looked up in CharacterDataDb. With limitToPlayerLevel true the given level
	/// bounds the piece levels; with false and -1 the stored levels are taken as they are.
	/// </summary>
	static CharacterData[] Datas(CharacterSimpleData[] items, bool limitToPlayerLevel, int level)
	{
		return items.Select(s => CharacterDataDb.getInstance().getCharacterData(s, limitToPlayerLevel, level)).ToArray();
	}

	/// <summary>
	/// Found by name on every call, so it reaches the pass-data object in whichever scene is
	/// loaded.
	/// </summary>
	static BattleSceneGetData PassData() { return GameObject.Find("_Pass Data To Battle Scene").GetComponent<BattleSceneGetData>(); }

	static void NewPlayer()
	{
		IslandScene.SkipTutorials();
		IslandScene.NewPlayer("Alice");
		BattleScene.Register();
	}

	/// <summary>A fight point's constructions, as its option dialog puts them into the passed data.</summary>
	static void AtFightPoint(int id)
	{
		// The id holds map and point: 1004 gives map 1 (1004 / 1000) and point 4 (1004 % 1000).
		// Only the first construction's items become the enemy's data, while constructions2 keeps
		// them all.
		Construction[] enemy = MapsDb.getInstance().getFightPointConstructionsFromDb(id / 1000, id % 1000);
		PassData().cData2a = Datas(enemy[0].items, false, -1);
		PassData().constructions2 = enemy;
		// A fresh state with 0 wins, so a win here stores winNumber 1, as the boss test checks.
		PassData().fightPointState = new FightPointState(id, 0, true, null);
	}

	/// <summary>The player's construction (its stored levels, not above the player's) as the troops panel's battle button puts it, the
	/// spells as the spell panel does, then the battle scene.</summary>
	static BattleSceneGUI Open(int[] spells, params CharacterSimpleData[] mine)
	{
		BattleSceneGetData data = PassData();
		// The player's pieces are bounded by the current BasicInfo level, so tests that want
		// stronger pieces raise that level first.
		data.cData1a = Datas(mine, true, BasicInfo.Instance.level);
		data.constructions1 = new Construction[] { new Construction("Mine", mine) };
		data.abilityIds = spells;
		// The async load is followed by three frames so the scene is built and started before the
		// test looks at it.
		Application.LoadLevelAsync("BattleScene");
		Host.Frames(3);
		return World.Find<BattleSceneGUI>();
	}

	static int Count<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }

	/// <summary>
	/// The new account's single stored construction.
	/// </summary>
	static CharacterSimpleData[] Defaults() { return Singleton<OwnedItem>.Instance.constructionsOwned[0].items; }

	/// <summary>The spell panel as a player reaches it: a fight point's Attack, the first troop, the battle button.</summary>
	static void ToTheSpells()
	{
		// Taps the first fight point and waits eight frames for its dialog before the troop and
		// battle buttons.
		World.Tap(IslandScene.Island().fightPoints[0]);
		Host.Frames(8);
		TroopTests.Tap("btn attack");
		TroopTests.Tap("panel1");
		TroopTests.Tap("btn  car use");
	}

	[Fact]
	public void ThreeSpellsGoInTheSlotsAndAreSavedForTheBattleAndXCloses()
	{
		IslandGM gm = TroopTests.Player(1);
		ToTheSpells();
		// X must close both the spell panel and the island's dialog.
		TroopTests.Tap("button x");
		Assert.False(TroopTests.Shown("button tick") || gm.hasDialog);

		ToTheSpells();
		// Tapping a selected slot and then a spell places that spell in the slot.
		TroopTests.Tap("selected spell2");
		TroopTests.Tap("spell4");
		TroopTests.Tap("selected spell3");
		TroopTests.Tap("spell5");
		TroopTests.Tap("spell1");
		// The masks mark spells 1, 4 and 5 as taken and leave 2 and 3 free.
		Assert.Equal(new[] { true, false, false, true, true }, World.Find<ChooseAbilityPanel>().disableButtonMasks.Take(5).Select(m => m.activeSelf));
		TroopTests.Tap("button tick");
		// The choice is kept both in PlayerPrefs, under "pref selected spell1" to "3", and in the
		// pass data for the battle.
		Assert.Equal(new[] { 1, 4, 5 }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("pref selected spell" + i)));
		Assert.Equal(new[] { 1, 4, 5 }, PassData().abilityIds);
		Assert.Equal("BattleScene", Host.LevelAsked);
		AssertNoErrors();
	}

	[Fact]
	public void EachSpellsTextSaysWhatItDoesAndTheFishHurtsTheOtherSide()
	{
		TroopTests.Player(1);
		BattleScene.Register();
		ToTheSpells();
		string[] texts = new string[5];
		// Spell 4 is tapped last, out of order. Texts are stored by i - 1, so they still line up
		// in spell order.
		foreach (int i in new[] { 1, 2, 3, 5, 4 })
		{
			TroopTests.Tap("spell" + i);
			texts[i - 1] = World.Find<ChooseAbilityPanel>().descriptionText.text;
		}
		Assert.Equal(new[] { "Meteor Shower: meteors fall on the enemy troops. Its damage grows with your level.",
			"Snow Blowing: freezes every enemy troop for 3 seconds: they neither move nor attack.",
			"Cupid: heals each of your troops and bricks by 30% of its full hp.",
			"Gold Fish: hurts every enemy troop and brick. Its damage grows with your level.",
			"Golden Wall: a golden wall stands in front of your fortress for 8 seconds and stops the enemy shots." }, texts);
		TroopTests.Tap("button tick");
		Host.Frames(3);

		// Ability 1 costs one gem here. The other side's core goes from 500 to 495, and every
		// piece there loses at least 5.
		World.TapGui("Ability 1");
		Host.Run(1);
		Assert.Equal(OwnedMoney.NEW_ACCT_GEM - 1, OwnedMoney.getInstance().gem);
		Assert.Equal(495, BattleScene.Core(2).hp);
		Assert.All(BattleScene.Pieces(2), c => Assert.True(c.hp <= c.fullHp - 5));
		AssertNoErrors();
	}

	[Fact]
	public void TheBattleIsBuiltFromThePassedDataAndStarts()
	{
		NewPlayer();
		AtFightPoint(1000);
		// No spells and the account's default construction against fight point 1000.
		Open(new int[0], Defaults());

		Assert.NotNull(GameObject.Find("bg_forest(Clone)"));
		Transform mine = BattleScene.Container(1), theirs = BattleScene.Container(2);
		// The player's container rests at y -3.5, the top of the ground wall.
		Assert.Equal(-3.5f, mine.position.y, 3);
		CharacterShoot wizard = mine.GetComponentInChildren<CharacterShoot>();
		Assert.Equal(new object[] { "p1", 35, 3, 1f }, new object[] { wizard.tag, wizard.hp, wizard.dmg, wizard.walkSpeed });
		CharacterShoot enemy = theirs.GetComponentInChildren<CharacterShoot>();
		// The other side faces left (scale x -1).
		Assert.Equal(new object[] { "p2", 2.5f, -1f }, new object[] { enemy.tag, enemy.transform.localPosition.x, enemy.transform.localScale.x });
		CharacterBasic brick = BattleScene.Pieces(2).First(c => c.name == "brick_wood(Clone)");
		// Side 2's positions are mirrored: this brick sits at local x -2.5 with 80 hp.
		Assert.Equal(new object[] { -2.5f, 80 }, new object[] { brick.transform.localPosition.x, brick.hp });
		GameObject car = BattleScene.Start().cBuilder2.theCar;
		Assert.Equal(new object[] { "car2", -1f }, new object[] { car.tag, car.transform.localScale.x });
		Assert.Equal(500, BattleScene.Core(2).hp);
		Assert.Equal(CharacterBasic.State.Attack, wizard.getState());
		Assert.Equal(CharacterBasic.State.Attack, enemy.getState());

		Host.Run(1);
		// After one second both cars have moved toward the middle from their starts at -3.5 and
		// 3.5.
		Assert.True(mine.position.x > -3.5f && theirs.position.x < 3.5f);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("bullet"));

		// Two fingers spread apart zoom the view in: the forest's side layers, shrooms too, spread apart.
		BackgroundParallaxForest forest = World.Find<BackgroundParallaxForest>();
		float[] before = { forest.leftTree.position.x, forest.leftShroom.position.x, forest.rightTree.position.x, forest.rightShroom.position.x };
		// The two fingers start 360 pixels apart and each moves 100 outward, which is a spread.
		Touch left = Host.Finger(TouchPhase.Moved, new Vector2(300, 320)), right = Host.Finger(TouchPhase.Moved, new Vector2(660, 320));
		left.deltaPosition = new Vector2(-100, 0);
		right.deltaPosition = new Vector2(100, 0);
		Host.Touch(left, right);
		Host.Frames(2);
		Assert.True(forest.leftTree.position.x < before[0] && forest.leftShroom.position.x < before[1]);
		Assert.True(forest.rightTree.position.x > before[2] && forest.rightShroom.position.x > before[3]);
		AssertNoErrors();
	}

	[Fact]
	public void TheFightGoesOnUntilACoreFalls()
	{
		NewPlayer();
		AtFightPoint(1004);
		// Core, two stacked bricks, two axers and a car, against the boss at point 1004.
		Open(new int[0], Piece(CharacterType.CORE1, 0, 6), Piece(CharacterType.BRICK1, 2.5f, 3), Piece(CharacterType.BRICK1, 2.5f, 4),
			Piece(CharacterType.ATK4, 1.2f, 3), Piece(CharacterType.ATK4, -1.2f, 3), Piece(CarType.CAR1, 0, 0));
		CharacterBasic core = BattleScene.Core(2);
		CharacterBasic axer = BattleScene.Pieces(2).First(c => c.name == "axer(Clone)");
		CharacterBasic brick = BattleScene.Pieces(2).First(c => c.name == "brick_wood(Clone)");
		float start = Time.time;
		int coreHp = core.hp;
		// Steps until the axer is first hurt, which is the first crash. coreHp keeps the core's hp
		// from just before that step.
		while (axer.hp == axer.fullHp) { coreHp = core.hp; Host.Step(); }
		// The first crash: 5 to every piece of each car (no turbo), ten times that to the cores.
		Assert.Equal(new[] { coreHp - 50, axer.fullHp - 5 }, new[] { core.hp, axer.hp });
		// Shots hit the front bricks of both sides (the player's first brick is the second piece built).
		Assert.True(brick.hp < brick.fullHp - 5);
		// Pieces are in build order, core first, so index 1 is the player's first brick, which
		// starts at 80 hp.
		Assert.True(BattleScene.Pieces(1)[1].hp < 80 - 5);

		// Runs until ten seconds after the start, so the boss's jelly man has cast.
		Host.Run(start + 10 - Time.time);
		// The boss's jelly man covers every piece of its side with a jelly that heals it.
		Assert.Equal(BattleScene.Pieces(2).Length, Count<JellyManShield>());
		int healed = 0;
		// Counts, over 60 steps, the steps in which the core's hp went up.
		for (int i = 0; i < 60; i++)
		{
			coreHp = core.hp;
			Host.Step();
			if (core.hp > coreHp) healed++;
		}
		Assert.True(healed > 0);

		BattleScene.RunToTheEnd();
		Assert.True(BattleScene.Core(1).hp <= 0 && core.hp > 0);
		Assert.True(BattleScene.Pieces(1).Count(c => c.hp <= 0) > 2);
		Assert.Contains("You lose", Host.ShownTexts());
		Assert.Contains("Exp +5", Host.ShownTexts());
		Assert.Equal(5, BasicInfo.Instance.exp);
		// Once the battle has ended, the player's car must no longer move.
		float x = BattleScene.Container(1).position.x;
		Host.Run(1);
		Assert.Equal(x, BattleScene.Container(1).position.x);
		AssertNoErrors();
	}

	/// <summary>Steps to the next crash (at most 30 s of play) and gives what it took from the other side's core.</summary>
	static int NextCrashOnCore2()
	{
		int hp = BattleScene.Core(2).hp;
		while (BattleScene.Core(2).hp == hp && Time.time < 30) Host.Step();
		return hp - BattleScene.Core(2).hp;
	}

	[Fact]
	public void ATurboBrickCountsForItsCarUntilItDies()
	{
		NewPlayer();
		CharacterSimpleData[] bobs = { Piece(CharacterType.ATK12, 2.5f, 3), Piece(CharacterType.ATK12, 1.3f, 3), Piece(CharacterType.CORE1, 0, 6), Piece(CarType.CAR1, 0, 0) };
		// Level 10 enemy pieces read with limitToPlayerLevel false keep level 10.
		foreach (CharacterSimpleData piece in bobs) piece.level = 10;
		PassData().cData2a = Datas(bobs, false, -1);
		// Id 1099 with no constructions2, so no real fight point's data is loaded.
		PassData().fightPointState = new FightPointState(1099, 0, true, null);
		Open(new int[0], Piece(CharacterType.CORE1, 0, 6), Piece(CharacterType.BRICK5, 2.5f, 3), Piece(CarType.CAR1, 0, 0));
		CarMoveHandler cars = World.Find<CarMoveHandler>();
		CharacterBasic turbo = BattleScene.Pieces(1)[1];
		// The player's BRICK5 counts as one turbo for car 1; the enemy's shooters give none.
		Assert.Equal(new[] { 1, 0 }, new[] { cars.turbo1Num, cars.turbo2Num });
		// A crash takes ten times 5, and 5 more per turbo of the hitting car, from a core.
		Assert.Equal(100, NextCrashOnCore2());
		while (turbo.hp > 0 && Time.time < 30) Host.Step();
		// Once the turbo brick is dead it stops counting: a crash then takes 50 = 10 × 5, against
		// 100 = 10 × (5 + 5) with one turbo.
		Assert.Equal(0, cars.turbo1Num);
		Assert.Equal(50, NextCrashOnCore2());
		AssertNoErrors();
	}

	[Fact]
	public void CarsThatCrashAgainWhileStillBumpedUpLandOnTheGround()
	{
		NewPlayer();
		// Raised to 10 so the player's level 10 pieces are not held below that level by Open.
		BasicInfo.Instance.level = 10;
		// Six turbo bricks a side: the cars meet again before a crash's bump has landed.
		CharacterSimpleData[] fast = new[] { 2.5f, 1.3f, 0.1f, -1.1f, -2.3f }.Select(x => Piece(CharacterType.BRICK5, x, 3))
			.Concat(new[] { Piece(CharacterType.BRICK5, 2.5f, 4), Piece(CharacterType.CORE1, 0, 6), Piece(CarType.CAR1, 0, 0) }).ToArray();
		foreach (CharacterSimpleData piece in fast) piece.level = 10;
		PassData().cData2a = Datas(fast, false, -1);
		PassData().fightPointState = new FightPointState(1099, 0, true, null);
		Open(new int[0], fast);
		BattleScene.RunToTheEnd();
		// Two more seconds let any last bump land; both containers must rest at y -3.5.
		Host.Run(2);
		Assert.Equal(new[] { -3.5f, -3.5f }, new[] { BattleScene.Container(1).position.y, BattleScene.Container(2).position.y });
		AssertNoErrors();
	}

	[Fact]
	public void ThePlayersCastsAreRecordedAndAbilitiesCostGems()
	{
		NewPlayer();
		AtFightPoint(1000);
		// Spells 1 and 3 and an iron man hero on the player's side.
		BattleSceneGUI gui = Open(new[] { 1, 3 }, Piece(CharacterType.CORE1, 0, 6), Piece(CharacterType.HERO1, 1, 3), Piece(CarType.CAR1, 0, 0));
		Assert.Contains("2 gems", Host.GuiTexts);

		World.TapGui("Ability 1");
		// Ability 1 costs two gems, matching the "2 gems" label.
		Assert.Equal(OwnedMoney.NEW_ACCT_GEM - 2, OwnedMoney.getInstance().gem);
		Assert.NotNull(GameObject.Find("Meteor Shower(Clone)"));
		World.TapGui("Hero spell 2");
		// Hero spell 2 shows two IronManShield objects.
		Assert.Equal(2, Count<IronManShield>());
		Host.Run(1.5f);
		Assert.True(BattleScene.Core(1).isInvulerable);
		Assert.Equal(490, BattleScene.Core(2).hp);
		// Each cast is recorded with its spell id and the time it was made, in order.
		Assert.Equal(new[] { 1, 2 }, new[] { gui.abilityAttacks[0].spellId, gui.heroAttacks[0].spellId });
		Assert.True(0 < gui.abilityAttacks[0].time && gui.abilityAttacks[0].time < gui.heroAttacks[0].time);

		// With one gem left, a two-gem ability is refused: no gem is taken and nothing is
		// recorded.
		OwnedMoney.getInstance().gem = 1;
		World.TapGui("Ability 1");
		Assert.Equal(1, OwnedMoney.getInstance().gem);
		Assert.Single(gui.abilityAttacks);

		// A frozen hero refuses its spell and tells the GUI: the press is not recorded.
		World.Find<BattleSceneStart>().hero1.setStateStun(CharacterBasic.STUN_PREFAB_FREEZE, 3f);
		World.TapGui("Hero spell 1");
		Assert.Single(gui.heroAttacks);
		AssertNoErrors();
	}

	/// <summary>Steps for the given seconds and gives the angle of each new shot of that name, as first seen.</summary>
	static List<float> Fired(string shot, float seconds)
	{
		// Shots alive before the call are left out. Each new shot's angle is taken once, from the
		// first step it is seen.
		HashSet<Bullet> old = new HashSet<Bullet>(Object.FindObjectsOfType<Bullet>());
		Dictionary<Bullet, float> seen = new Dictionary<Bullet, float>();
		for (float end = Time.time + seconds; Time.time < end; Host.Step())
			foreach (Bullet b in Object.FindObjectsOfType<Bullet>())
				if (b.name == shot && !old.Contains(b) && !seen.ContainsKey(b)) seen[b] = b.transform.eulerAngles.z;
		return seen.Values.ToList();
	}

	[Theory]
	[InlineData(CharacterType.HERO1, "iron_man bullet(Clone)", 2f)]
	[InlineData(CharacterType.HERO2, "jelly_man bullet(Clone)", 1f)]
	public void AHeroSpellCastAgainAsSoonAsItIsReadyStopsAfterItsSecondBurst(int hero, string shot, float burst)
	{
		NewPlayer();
		AtFightPoint(1000);
		Open(new int[0], Piece(CharacterType.CORE1, 0, 6), Piece(hero, 1, 3), Piece(CarType.CAR1, 0, 0));
		World.TapGui("Hero spell 1");
		Assert.NotEmpty(Fired(shot, burst));
		World.TapGui("Hero spell 1");
		Host.Run(burst + 2);
		Assert.Empty(Fired(shot, 4));
		AssertNoErrors();
	}

	[Fact]
	public void TheSpartansArrowsSweepBetweenItsTwoAngles()
	{
		NewPlayer();
		AtFightPoint(1000);
		Open(new int[0], Piece(CharacterType.CORE1, 0, 6), Piece(CharacterType.HERO3, 1, 3), Piece(CarType.CAR1, 0, 0));
		World.TapGui("Hero spell 1");
		// Angles are rounded, made distinct and sorted, so the sweep must reach every ten degrees
		// from 30 to 80.
		Assert.Equal(new[] { 30f, 40, 50, 60, 70, 80 }, Fired("arrow(Clone)", 6).Select(Mathf.Round).Distinct().OrderBy(a => a));
		AssertNoErrors();
	}

	[Fact]
	public void WinningTheBossPaysItsRewardAndTheTickSavesAndGoesBackToTheIsland()
	{
		NewPlayer();
		// A strong player: level 19 with level 19 pieces, 10 exp short of the next level.
		BasicInfo.Instance.level = 19;
		// 10 exp short of level 20. The win's +20 lifts the player to level 20 with 10 exp left,
		// as stored below.
		BasicInfo.Instance.exp = new UserLevelCalculate().expToUpALv(19) - 10;
		AtFightPoint(1004);
		CharacterSimpleData[] mine = { Piece(CharacterType.CORE1, 0, 6), Piece(CharacterType.BRICK1, 2.5f, 3), Piece(CharacterType.ATK4, 2.5f, 4),
			Piece(CharacterType.ATK4, 2.5f, 5), Piece(CharacterType.BRICK1, 1.3f, 3), Piece(CharacterType.ATK4, 1.3f, 4),
			Piece(CharacterType.BRICK1, 0.1f, 3), Piece(CharacterType.ATK4, 0.1f, 4), Piece(CarType.CAR1, 0, 0) };
		// Level 19 pieces stay at 19 because the player is level 19.
		foreach (CharacterSimpleData piece in mine) piece.level = 19;
		Open(new int[0], mine);

		WinLossPopup popup = BattleScene.RunToTheEnd();
		Assert.True(BattleScene.Core(2).hp <= 0 && BattleScene.Core(1).hp > 0);
		Assert.Equal(new[] { "You win!", "Gold +270   Exp +20" }, new[] { popup.resultText.text, popup.rewardText.text });
		World.Tap(popup.btnTick);
		Host.Frames(2);

		Assert.Equal("IslandScene", Host.LevelAsked);
		Assert.Equal((OwnedMoney.NEW_ACCT_GOLD + 270).ToString(), StoredFor("Money", AcctId).getString("gold"));
		JSONObject general = StoredFor("GeneralInfo", AcctId);
		// Beating point 1004 stores background 2 as the last unlocked one.
		Assert.Equal("2", general.getString("lastUnlockedBgType"));
		JSONArray points = general.getJSONArray("fightPointStates");
		// Finds the state for point 1004 among all stored fight point states.
		JSONObject point = Enumerable.Range(0, points.Count()).Select(i => (JSONObject)points.get(i)).Single(p => p.getString("id") == "1004");
		Assert.Equal("1", point.getString("winNumber"));
		Assert.Equal(new[] { "20", "10" }, new[] { StoredFor("BasicInfo", AcctId).getString("level"), StoredFor("BasicInfo", AcctId).getString("exp") });
		AssertNoErrors();
	}

	[Fact]
	public void LosingAPlayerFightCostsRankingAndRecordsTheAttackForTheDefender()
	{
		NewPlayer();
		CharacterSimpleData[] bobs = { Piece(CharacterType.ATK12, 2.5f, 3), Piece(CharacterType.ATK12, 1.3f, 3), Piece(CharacterType.ATK12, 0.1f, 3),
			Piece(CharacterType.CORE1, 0, 6), Piece(CarType.CAR1, 0, 0) };
		// As the PvP panel puts another player's construction.
		BattleSceneGetData data = PassData();
		// The other player's pieces are bounded by their level 3.
		data.cData2a = Datas(bobs, true, 3);
		data.constructions2 = new[] { new Construction("-", bobs) };
		data.fightPointState = new FightPointState(1099, 0, false, new FightPointState.RealMan("", "Bob", 3, "/", 150, 220));
		data.attackRecord = new AttackRecord(AcctId, "bob", "Alice", "Bob", 1);
		// Only a core and a car, so the player loses against three shooters.
		Open(new int[0], Piece(CharacterType.CORE1, 0, 1), Piece(CarType.CAR1, 0, 0));

		WinLossPopup popup = BattleScene.RunToTheEnd();
		Assert.Equal(new[] { "You lose", "Exp +5" }, new[] { popup.resultText.text, popup.rewardText.text });
		// A lost player fight takes 10 off the ranking score, and that is also what gets stored.
		Assert.Equal(BasicInfo.NEW_ACCT_RANKING_SCORE - 10, BasicInfo.Instance.rankingScore);
		World.Tap(popup.btnTick);
		Host.Frames(2);

		JSONObject record = Stored("BattleHistory").Single();
		// The attacker lost, so the defence is stored as a success.
		Assert.Equal(new[] { AcctId, "bob", "true" }, new[] { record.getString("attackerAcctId"), record.getString("defenderAcctId"), record.getString("defendSuccess") });
		Assert.Equal(1, record.getJSONObject("battleRecord").getJSONArray("attackerItemsDelayAttackTimes").Count());
		Assert.Equal((BasicInfo.NEW_ACCT_RANKING_SCORE - 10).ToString(), StoredFor("BasicInfo", AcctId).getString("rankingScore"));
		Assert.Equal("IslandScene", Host.LevelAsked);
		AssertNoErrors();
	}

	[Fact]
	public void AStoredBattleReplaysWithItsRecordedDelaysAndCasts()
	{
		NewPlayer();
		Construction attacker = new Construction("-", new[] { Piece(CharacterType.HERO1, 1, 3), Piece(CharacterType.CORE1, 0, 6), Piece(CarType.CAR1, 0, 0) });
		Construction defender = new Construction("-", new[] { Piece(CharacterType.ATK4, 2.5f, 3), Piece(CharacterType.CORE1, 0, 6), Piece(CarType.CAR1, 0, 0) });
		AttackRecord saved = new AttackRecord("bob", AcctId, "Bob", "Alice", 1);
		// Attacker delays are 0.3 and 0.2, defender delays 1.2 and 0.4. The casts are hero spell 2
		// at 1500 and ability 1 at 500.
		saved.battleRecord = new BattleRecord(attacker, new[] { defender }, new[] { 0.3f, 0.2f }, new[] { 1.2f, 0.4f },
			new[] { new ManualAttack(2, 1500) }, new[] { new ManualAttack(1, 500) });
		// Saved on the attacker's phone, set to German (decimal comma); replayed here.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		App42Server.InsertDocument(GetStorageData.DB_NAME, "BattleHistory", saved.toJSON().toString());
		// The culture is restored straight after the insert, so only the save is written with
		// decimal commas.
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Storage.JSONDocument doc = App42Server.Documents(GetStorageData.DB_NAME, "BattleHistory")[0];
		// Read back from the stored document with its creation time, as the battle history does.
		AttackRecord record = new AttackRecord(new JSONObject(doc.GetJsonDoc()), doc.GetCreatedAt());

		// As the battle history's replay puts it.
		BattleSceneGetData data = PassData();
		// Clears what earlier steps left in the pass data before the replay's own data goes in.
		data.reset();
		data.cData1a = Datas(record.battleRecord.attackerConstruction.items, false, -1);
		data.cData2a = Datas(record.battleRecord.defenderConstructions[0].items, false, -1);
		data.attackRecord = record;
		data.isReplay = true;
		data.fightPointState = new FightPointState(1099, 0, true, null);
		Application.LoadLevel("BattleScene");
		Host.Frames(2);

		// Each recorded delay goes to the piece in build order, side 1 first and then side 2.
		Assert.Equal(new[] { 0.3f, 0.2f, 1.2f, 0.4f }, BattleScene.Pieces(1).Concat(BattleScene.Pieces(2)).Select(c => c.attackRandomStartDelay).ToArray());
		Assert.Equal(-2.5f, BattleScene.Pieces(2)[0].transform.localPosition.x);
		// At 1.1 s the meteors (500) are out but no shield (1500) yet; by 1.7 s the shield is up.
		// Both match the recorded times read as milliseconds.
		Host.Run(1.1f);
		Assert.NotNull(GameObject.Find("Meteor Shower(Clone)"));
		// Replayed casts take no gems.
		Assert.Equal(OwnedMoney.NEW_ACCT_GEM, OwnedMoney.getInstance().gem);
		Assert.Equal(0, Count<IronManShield>() + GameObject.FindGameObjectsWithTag("bullet").Count(b => b.name != "meteor"));
		Host.Run(0.6f);
		Assert.Equal(2, Count<IronManShield>());
		Assert.Contains(GameObject.FindGameObjectsWithTag("bullet"), b => b.name != "meteor");
		// A replay shows no hero spell button to press.
		Assert.DoesNotContain("Hero spell 1", Host.GuiTexts);
		AssertNoErrors();
	}

	[Fact]
	public void AnAllDirectionLaserHurtsTheFighterInItsBeamAndNotTheWallBehind()
	{
		BattlePrefabs.Register();
		World.Camera();
		Object.Instantiate(Resources.Load(BgType.getResourceFileName(1)));
		GameObject laser = World.Object(null, "laser", -5, -3);
		laser.AddComponent<LineRenderer>().SetVertexCount(2);
		// The beam starts at y -3 with angle 0, level with the brick placed at y -3.
		laser.AddComponent<LaserAllDirection>().quaternionZ = 0;
		GameObject brick = (GameObject)Object.Instantiate(Resources.Load(CharacterType.getResourceFileName(CharacterType.BRICK1)), new Vector3(0, -3, 0), Quaternion.identity);
		brick.tag = "p2";
		CharacterBasic target = brick.GetComponent<CharacterBasic>();
		int hp = target.hp;
		Host.Run(0.6f);
		// 0.6 s in the beam costs the brick 2 hp.
		Assert.Equal(hp - 2, target.hp);
		// Knocked up out of the beam, the brick falls back into it; meanwhile the beam ends on the right wall.
		brick.transform.position = new Vector3(0, 3, 0);
		Host.Run(2);
		Assert.True(target.hp < hp - 2);
		AssertNoErrors();
	}

	[Fact]
	public void EachSpriteInOrderShowsTheNextOfItsOwnSprites()
	{
		Sprite[] abc = { World.Sprite("a"), World.Sprite("b"), World.Sprite("c") }, de = { World.Sprite("d"), World.Sprite("e") };
		SpriteRenderer[] shown = new SpriteRenderer[4];
		for (int i = 0; i < 4; i++)
		{
			shown[i] = new GameObject("decor").AddComponent<SpriteRenderer>();
			// The third renderer gets its own list, de, and the others share abc; one step follows
			// each new sprite.
			shown[i].gameObject.AddComponent<SpriteInOrder>().sprites = i == 2 ? de : abc;
			Host.Step();
		}
		Assert.Equal(new[] { abc[0], abc[1], de[0], abc[0] }, shown.Select(r => r.sprite));
		AssertNoErrors();
	}

	[Fact]
	public void TheTestScenesFight()
	{
		BattlePrefabs.Register();
		World.Camera();
		Object.Instantiate(Resources.Load(BgType.getResourceFileName(1)));
		int[] testers = { CharacterType.ATK4, CharacterType.BRICK1 };
		for (int i = 0; i < 2; i++)
			((GameObject)Object.Instantiate(Resources.Load(CharacterType.getResourceFileName(testers[i])), new Vector3(6 * i - 3, -3, 0), Quaternion.identity)).name = "tester" + (i + 1);
		new GameObject("GM").AddComponent<testSceneGM>();
		Host.Run(3);
		CharacterBasic tester2 = GameObject.Find("tester2").GetComponent<CharacterBasic>();
		// The second tester is put on side p2 and turned to face left.
		Assert.Equal(new object[] { "p2", -1f }, new object[] { tester2.tag, tester2.transform.localScale.x });
		Assert.True(tester2.hp < 5);

		Host.RegisterScene("MakeScene", () => { World.Camera(); new GameObject("GM").AddComponent<MakeScene>().teamBoxP1 = new GameObject("team"); });
		Application.LoadLevel("MakeScene");
		Host.Frames(2);
		Transform team = GameObject.Find("team").transform;
		Assert.Equal(-3.5f, team.position.y, 3);
		// The team object's first child is untagged and the other three are tagged p1.
		Assert.Equal(new[] { "Untagged", "p1", "p1", "p1" }, team.Cast<Transform>().Select(t => t.tag).ToArray());
		Assert.Equal(new[] { 30, 50, 50 }, team.GetComponentsInChildren<CharacterBasic>().Select(c => c.hp).ToArray());
		Host.Run(1);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("bullet"));
		AssertNoErrors();
	}
}
