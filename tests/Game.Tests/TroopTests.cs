/*
 * Drives the island's troops, defense and spell panels by tapping objects by name, then checks
 * what the scene shows and what the stored OwnedItem document holds. Each test starts from Player,
 * which makes a new saved player with a set number of constructions. Pieces and AssertShows step a
 * frame before reading, so the drawn output is current. DeleteSecond and ChooseForBattle are
 * shared setups: the first arms failing server calls only after the player is saved, and the
 * second sets energy before the battle button is pressed.
 */
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

/// <summary>The troops panel (paging, add, delete, battle), the defense slots and the spell panel on the island.</summary>
public class TroopTests : GameTest
{
	/// <summary>A new player on the island with this many constructions, saved: the default one, then
	/// "Fortress1", "Fortress2"... (cars with a core only).</summary>
	internal static IslandGM Player(int constructions)
	{
		// Called before NewPlayer, so the tutorials are already skipped when the island starts.
		IslandScene.SkipTutorials();
		IslandGM gm = IslandScene.NewPlayer("Alice");
		// The loop starts at 1 because the new player already owns the default construction, so
		// Player(4) adds indices 1 to 3 for four in all, and Player(1) adds none.
		for (int i = 1; i < constructions; i++) OwnedItem.Instance.addOwnedContructionsAtIndex(i);
		// The list is saved here so that StoredConstructions and StoredDefense start from a stored
		// copy that matches memory.
		OwnedItem.Instance.updateToDb(null);
		return gm;
	}

	internal static void Tap(string name)
	{
		GameObject go = IslandScene.FindAny(name);
		// The message names the missing object instead of letting World.Tap fail on null.
		Assert.True(go != null, name + " is not shown");
		World.Tap(go);
	}

	internal static bool Shown(string name) { return IslandScene.FindAny(name) != null; }

	/// <summary>What a car container shows: its pieces by prefab name, sorted.</summary>
	internal static string Pieces(string container)
	{
		Host.Step();
		List<string> r = new List<string>();
		// Stripping "(Clone)" compares pieces by prefab name, and sorting makes the result
		// independent of child order.
		foreach (Transform t in GameObject.Find(container).transform) r.Add(t.name.Replace("(Clone)", ""));
		r.Sort();
		return string.Join(" ", r);
	}

	/// <summary>Asserts that a dialog or toast drawn on the next frame shows this text.</summary>
	internal static void AssertShows(string text)
	{
		// One frame is stepped first so that OnGUI has drawn the text before GuiTexts is read.
		Host.Step();
		Assert.Contains(text, Host.GuiTexts);
	}

	static string PageText() { return World.Find<ChooseConstructionPage>().textPage.text; }

	static Color BoxColor(string box) { return IslandScene.FindAny(box).GetComponent<SpriteRenderer>().color; }

	static List<Construction> Owned { get { return OwnedItem.Instance.constructionsOwned; } }

	[Fact]
	public void TheFortressButtonShowsTheConstructionsThreeAPageToSelectAndPage()
	{
		Player(4);
		Tap("fortress-button");
		Host.Step();
		// Four constructions at three a page give two pages; carContainer3 holds Fortress2.
		Assert.Equal("1/2", PageText());
		Assert.Equal("car1 core red_wizard", Pieces("carContainer1"));
		Assert.Equal("car1 core", Pieces("carContainer3"));
		Assert.False(Shown("btn car edit"));

		Tap("panel2");
		// A selected box turns yellow, and only then do edit and delete appear.
		Assert.Equal(Color.yellow, BoxColor("panel2"));
		Assert.True(Shown("btn car edit") && Shown("btn car delete"));
		Assert.False(Shown("btn  car use") || Shown("btn car defense"));

		Tap("btn right");
		Assert.Equal("2/2", PageText());
		// Page 2 holds only the fourth construction, so boxes 2 and 3 are hidden and box 1 is
		// unselected (white).
		Assert.False(Shown("panel2") || Shown("panel3"));
		Assert.Equal("car1 core", Pieces("carContainer1"));
		Assert.Equal(Color.white, BoxColor("panel1"));

		Tap("btn left");
		Assert.Equal("1/2", PageText());
		// The selection made on page 1 is still there after paging away and back.
		Assert.Equal(Color.yellow, BoxColor("panel2"));
		AssertNoErrors();
	}

	[Fact]
	public void PlusAddsAConstructionAtTheSelectedBoxAndOpensTheEditorWithIt()
	{
		Player(2);
		Tap("fortress-button");
		Tap("panel2");
		Tap("btn plus");
		// With box 2 selected, the new construction is inserted at index 1, so the earlier
		// Fortress1 moves to index 2.
		Assert.Equal(new[] { "Default", "Fortress1", "Fortress1" }, Owned.ConvertAll(c => c.constructionName));
		PassDataToConstructionGUI passed = World.Find<PassDataToConstructionGUI>();
		Assert.Same(Owned[1], passed.passingConstruction);
		Assert.Equal(1, passed.indexOfOwnedConstructions);
		Assert.Equal("ConstructionGUI", Host.LevelAsked);
		AssertNoErrors();
	}

	[Fact]
	public void At15ConstructionsPlusIsRefused()
	{
		Player(15);
		Tap("fortress-button");
		Tap("btn plus");
		AssertShows("You can have at most 15 troops.");
		World.TapGui("OK");
		Assert.Equal(15, Owned.Count);
		// The refused add must never request the editor level.
		Assert.Empty(Host.LevelsAsked.Where(l => l == "ConstructionGUI"));
		AssertNoErrors();
	}

	/// <summary>The construction names of the stored OwnedItem document.</summary>
	public static string StoredConstructions()
	{
		// Reads the saved document, not the in-memory list, so the test checks what was actually
		// stored.
		JSONArray a = StoredFor("OwnedItem", AcctId).getJSONArray("constructions");
		List<string> r = new List<string>();
		for (int i = 0; i < a.Count(); i++) r.Add(((JSONObject)a.get(i)).getString("contructionName"));
		return string.Join(" ", r);
	}

	static void DeleteSecond(int failedSaves)
	{
		Player(3);
		// Set after Player, so the initial save is not counted among the failing calls.
		App42Server.offlineCalls = failedSaves;
		Tap("fortress-button");
		Tap("panel2");
		Tap("btn car delete");
		AssertShows("Delete this troop?");
		World.TapGui("Yes");
	}

	[Fact]
	public void DeleteAfterYesRemovesTheConstructionAndSavesIt()
	{
		DeleteSecond(0);
		// Of Default, Fortress1 and Fortress2, box 2 held Fortress1.
		Assert.Equal("Default Fortress2", StoredConstructions());
		Assert.Equal(2, Owned.Count);
		// Two constructions fit one page, and deleting leaves nothing selected, so delete is
		// hidden.
		Assert.Equal("1/1", PageText());
		Assert.False(Shown("panel3") || Shown("btn car delete"));
		AssertNoErrors();
	}

	[Fact]
	public void ADeleteThatCannotBeSavedAsksAgain()
	{
		DeleteSecond(1);
		// The single failed call leaves the stored list unchanged until the error is acknowledged.
		Assert.Equal("Default Fortress1 Fortress2", StoredConstructions());
		AssertShows("No internet connection.");
		World.TapGui("OK");
		// Tapping OK retries the save, and the retry succeeds because only one call was set to
		// fail.
		Assert.Equal("Default Fortress2", StoredConstructions());
		AssertNoErrors();
	}

	/// <summary>
	/// For slot 2 the key is "defendConstruction2Id".
	/// </summary>
	static string StoredDefense(int slot) { return StoredFor("OwnedItem", AcctId).getString("defendConstruction" + slot + "Id"); }

	[Fact]
	public void SetAsDefenseFillsASlotRemoveClearsSlot2AndCloseSaves()
	{
		Player(3);
		Tap("defense-button");
		Assert.Equal("car1 core red_wizard", Pieces("defContainer1"));
		// A new player defends with the first construction in slot 1, and slot 2 shows only car1,
		// as it does again after the remove.
		Assert.Equal("car1", Pieces("defContainer2"));

		Tap("btn change 2");
		Tap("panel1");
		Tap("btn car defense");
		// A construction already in a defense slot cannot fill another one.
		AssertShows("This troop is already defending.");
		Tap("panel2");
		Tap("btn car defense");
		Assert.Equal("car1 core", Pieces("defContainer2"));
		Assert.Equal("car1 core red_wizard", Pieces("defContainer1"));
		Tap("btn close");
		Assert.False(Shown("btn close"));
		// The slot is stored only when the panel is closed.
		Assert.Equal(Owned[1].id.ToString(), StoredDefense(2));

		Tap("defense-button");
		Tap("btn remove 2");
		Assert.Equal("car1", Pieces("defContainer2"));
		Tap("btn close");
		// An emptied slot is stored as "-1".
		Assert.Equal("-1", StoredDefense(2));
		AssertNoErrors();
	}

	[Fact]
	public void CloseSavesOnlyAChangeAndAFailedSaveIsAskedAgain()
	{
		Player(2);
		App42Server.offline = true;
		Tap("defense-button");
		Tap("btn close");
		Host.Step();
		// With the server offline, closing without a change draws no dialog, so no save was tried.
		Assert.Empty(Host.GuiTexts);

		Tap("defense-button");
		Tap("btn change 1");
		Tap("panel2");
		Tap("btn car defense");
		Tap("btn close");
		AssertShows("No internet connection.");
		// Back online before OK, so the save asked again succeeds.
		App42Server.offline = false;
		World.TapGui("OK");
		Assert.Equal(Owned[1].id.ToString(), StoredDefense(1));
		AssertNoErrors();
	}

	/// <summary>The troops panel opened by a fight point's attack button (with the battle button), the
	/// first construction selected.</summary>
	static void ChooseForBattle(int energy)
	{
		Player(1);
		OwnedMoney.getInstance().energy = energy;
		World.Tap(IslandScene.Island().fightPoints[0]);
		Host.Frames(8);
		Tap("btn attack");
		Tap("panel1");
		Tap("btn  car use");
	}

	[Fact]
	public void TheBattleButtonTakesTwoEnergyPassesTheConstructionAndOpensTheSpellPanel()
	{
		ChooseForBattle(5);
		// 5 energy minus the two the battle takes leaves 3.
		Assert.Equal(3, OwnedMoney.getInstance().energy);
		BattleSceneGetData battle = World.Find<BattleSceneGetData>();
		Assert.Same(Owned[0], battle.constructions1[0]);
		Assert.Equal(new[] { 104, 901, 401 }, battle.cData1a.Select(c => c.characterType));
		Assert.True(Shown("button tick"));
		Assert.False(Shown("panel1"));
		Host.Step();
		Assert.Contains("Choose Spells", Host.ShownTexts());
		Assert.True(World.Find<IslandGM>().hasDialog);
		AssertNoErrors();
	}

	[Fact]
	public void WithLessThanTwoEnergyTheBattleIsRefused()
	{
		ChooseForBattle(1);
		AssertShows("You need at least 2 energy to start a battle.");
		Assert.Equal(1, OwnedMoney.getInstance().energy);
		Assert.False(Shown("button tick") || Shown("panel1"));
		// A refused battle passes no construction to the battle scene.
		Assert.Null(World.Find<BattleSceneGetData>().constructions1);
		AssertNoErrors();
	}
}
