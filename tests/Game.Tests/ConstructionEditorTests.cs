/*
 * Drives the construction editor through taps and drags on the rendered scene, then checks the
 * mass bar, the pieces under the car container, the owned items in memory and the documents read
 * back through StoredFor. Every scenario starts from OpenEditor, which registers the editor scene
 * and walks from the fortress button through the troops panel to the edit button. Level and gold
 * are set before those taps. Editor controls are tapped by style or icon name through TapControl,
 * world spots through TapAt, and popup buttons by child name. Each scenario ends with
 * AssertNoErrors, so any logged error fails it.
 */
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

/// <summary>The construction editor (ConstructionGUI): placing, moving, rotating and deleting pieces within the
/// car's mass, switching and buying, saving on back; the info and level-up popup.</summary>
public class ConstructionEditorTests : GameTest
{
	/// <summary>The editor opened from the troops panel's edit button on the default construction (a red
	/// wizard at (-1.3, 4.5) and the core at (-2, -5.5) on car 1, in the car container at (-2, -6.5)).</summary>
	static void OpenEditor(int level, int gold)
	{
		TroopTests.Player(1);
		ConstructionScene.Register();
		// Level and gold are written after Player(1), so they replace whatever that setup gave;
		// the three frames let the editor load before the first tap.
		BasicInfo.Instance.level = level;
		OwnedMoney.getInstance().gold = gold;
		TroopTests.Tap("fortress-button");
		TroopTests.Tap("panel1");
		TroopTests.Tap("btn car edit");
		Host.Frames(3);
	}

	/// <summary>
	/// Steps one frame first so the control has been drawn in the current GUI pass; a control that
	/// isn't drawn fails the assertion with its name.
	/// </summary>
	internal static void TapControl(string name)
	{
		Host.Step();
		Assert.True(Host.TapGuiControl(name), name + " is not drawn");
	}

	static void TapAt(float x, float y) { Host.TapWorld(new Vector3(x, y, 0)); }

	/// <summary>
	/// Converts a world point to screen pixels through the main camera, so drags can start and end
	/// on world positions.
	/// </summary>
	static Vector2 Screen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

	static string Mass() { return IslandScene.TopBarText("mass_bar"); }

	/// <summary>
	/// Returns the index-th instantiated copy among the car container's direct children, matched by
	/// Unity's "(Clone)" suffix; index 1 is the wizard placed after the default one.
	/// </summary>
	static Transform Piece(string name, int index)
	{
		return GameObject.Find("carContainer").transform.Cast<Transform>().Where(t => t.name == name + "(Clone)").ElementAt(index);
	}

	[Fact]
	public void APieceIsPlacedMovedRotatedAndDeletedAndBackSavesTheConstruction()
	{
		OpenEditor(1, 1000);
		// The default construction has mass 3 of the car's 12; placing a red wizard (type 104) at
		// (1, 1) adds 3, giving 6/12, and btnTick confirms it.
		Assert.Equal("3/12", Mass());
		TapControl("GUI/104");
		TapAt(1, 1);
		Assert.Equal("6/12", Mass());
		TapControl("btnTick");

		// The new piece is dragged from (1, 1) to (2, 2); with btnAngle active, a 60-pixel
		// horizontal drag turns it, which the asserts expect as 30 degrees about z.
		Host.Drag(Screen(1, 1), Screen(2, 2), 4);
		TapControl("btnAngle");
		Host.Drag(Screen(2, 2), Screen(2, 2) + new Vector2(60, 0), 4);
		TapControl("btnTick");
		Transform moved = Piece("red_wizard", 1);
		Assert.Equal(2f, moved.position.x, 2);
		Assert.Equal(2f, moved.position.y, 2);
		Assert.Equal(30f, moved.eulerAngles.z, 2);

		// Tapping the default wizard selects it so btnDelete can remove it, and the mass falls
		// back to 3/12.
		TapAt(-1.3f, 4.5f);
		TapControl("btnDelete");
		TapControl("btnTick");
		Assert.Equal("3/12", Mass());

		// The saved position is relative to the car container at (-2, -6.5): (2 - (-2), 2 -
		// (-6.5)) = (4, 8.5). The stored construction holds three entries after one wizard is
		// added and one deleted.
		TapControl("btnBack");
		Assert.Equal("IslandScene", Host.LevelAsked);
		CharacterSimpleData wizard = OwnedItem.Instance.constructionsOwned[0].items.Single(i => i.id == 104);
		Assert.Equal(new Vector2(4f, 8.5f), wizard.position);
		Assert.Equal(30f, wizard.rotationZ, 2);
		JSONObject stored = (JSONObject)StoredFor("OwnedItem", AcctId).getJSONArray("constructions").get(0);
		Assert.Equal(3, stored.getJSONArray("construction").Count());
		AssertNoErrors();
	}

	[Fact]
	public void ADragOverThePieceListScrollsItAndOneAboveItDoesNot()
	{
		OpenEditor(1, 1000);
		Host.Step();
		float top = Host.GuiControlRect("GUI/104").Value.y;
		// The first drag runs above the list's top marker at y 6 and must leave the list in place;
		// the second starts just above the bottom marker at y -6.9 and pulls upward, scrolling the
		// list so the icon's rect moves up.
		Host.Drag(Screen(7, 6.3f), Screen(7, 6.9f), 4);
		Host.Step();
		Assert.Equal(top, Host.GuiControlRect("GUI/104").Value.y);
		Host.Drag(Screen(7, -6.8f), Screen(7, -6.2f), 4);
		Host.Step();
		Assert.True(Host.GuiControlRect("GUI/104").Value.y < top);
		AssertNoErrors();
	}

	[Fact]
	public void APieceOverTheCarsMassIsRefusedAndTheCoreNeitherRotatesNorGoes()
	{
		OpenEditor(1, 1000);
		TapControl("GUI/104");
		// Three more wizards at x -0.5, 1 and 2.5 bring the mass from 3 to 12. A fourth at (1, -1)
		// would make 15, so it is refused and the bar stays at 12/12.
		foreach (float x in new[] { -0.5f, 1f, 2.5f })
		{
			TapAt(x, 1);
			TapControl("btnTick");
		}
		TapAt(1, -1);
		TroopTests.AssertShows("Too heavy! This car carries a mass of 12 at most.");
		Assert.Equal("12/12", Mass());

		Host.Run(2f);
		TapAt(-2f, -5.5f);
		Host.Step();
		// The selected core gets neither the angle nor the delete button, only the move button.
		Assert.False(Host.TapGuiControl("btnAngle") || Host.TapGuiControl("btnDelete"));
		Assert.True(Host.TapGuiControl("btnTranslocateClicked"));
		AssertNoErrors();
	}

	[Fact]
	public void ACarIsBoughtWithGoldAndSwitchedToButNotWithoutTheGold()
	{
		// With 2000 gold, car 402 at 1500 leaves 500, which later falls short for type 114.
		OpenEditor(5, 2000);
		// A piece is selected: the dialogs' taps place or drag none, and the car takes taps again after No.
		TapControl("GUI/104");
		TapControl("GUI/tab4");
		TapControl("GUI/402 locked");
		TapControl("btnBuy");
		// No closes the buy dialog without buying, and the wizard still selected is placed by the
		// next tap on the car.
		World.TapGui("No");
		TapAt(1, 1);
		Assert.Equal("car1 core red_wizard red_wizard", TroopTests.Pieces("carContainer"));
		TapControl("btnCross");
		TapControl("GUI/402 locked");
		TapControl("btnBuy");
		TroopTests.AssertShows("Do you want to buy this item with 1500 Gold?");
		World.TapGui("Yes");
		Assert.Equal("500", StoredFor("Money", AcctId).getString("gold"));
		Assert.Contains("\"id\":402", StoredFor("OwnedItem", AcctId).getJSONArray("items").ToString());
		Assert.Equal("500", IslandScene.TopBarText("gold_bar"));

		// Switching to the bought car raises the mass limit to 20 and shows car2 with the core and
		// one wizard.
		TapControl("GUI/402");
		Assert.Equal("3/20", Mass());
		Assert.Equal("car2 core red_wizard", TroopTests.Pieces("carContainer"));

		// The refused purchase of 114 leaves the gold at 500, the type unowned and the pieces
		// unchanged, and the earlier selection still places a wizard.
		TapControl("GUI/tab1");
		TapControl("GUI/114 locked");
		TapControl("btnBuy");
		World.TapGui("Yes");
		TroopTests.AssertShows("Not enough gold.");
		World.TapGui("OK");
		Assert.Equal("car2 core red_wizard", TroopTests.Pieces("carContainer"));
		TapAt(1, 1);
		Assert.Equal("car2 core red_wizard red_wizard", TroopTests.Pieces("carContainer"));
		Assert.Equal(500, OwnedMoney.getInstance().gold);
		Assert.False(OwnedItem.Instance.isCharacterTypeOwned(114));
		AssertNoErrors();
	}

	[Fact]
	public void BackWithAFailedSaveAsksAgainAndSaves()
	{
		OpenEditor(1, 1000);
		// With one server call set to fail, back shows the connection error and stays in
		// ConstructionGUI. OK retries the save, the island scene loads, and after three frames the
		// edit button is shown again.
		App42Server.offlineCalls = 1;
		TapControl("btnBack");
		TroopTests.AssertShows("No Internet Connection");
		Assert.Equal("ConstructionGUI", Host.LevelAsked);
		World.TapGui("OK");
		Assert.Equal("IslandScene", Host.LevelAsked);
		Host.Frames(3);
		Assert.True(TroopTests.Shown("btn car edit"));
		AssertNoErrors();
	}

	/// <summary>
	/// Returns the live info popup, or null once it has closed.
	/// </summary>
	static DialogCharacterInfo Popup() { return World.Find<DialogCharacterInfo>(); }

	static void TapPopup(string button) { World.Tap(Popup().transform.Find(button).gameObject); }

	[Fact]
	public void InfoShowsThePieceAndLevelUpRaisesItForGold()
	{
		OpenEditor(5, 1000);
		TapControl("GUI/104");
		// Info shows the name upper-cased and the level-1 red wizard's stats; the popup's btnTick
		// closes it.
		TapControl("btnInfo");
		Host.Step();
		Assert.Equal("RED WIZARD", Popup().labelCharacterName.text);
		Assert.Contains("A wizard who hurls fireballs at the enemy from a distance.", Host.GuiTexts);
		Assert.Equal(new[] { "3", "35", "7", "3" }, new[] { Popup().labelAtk.text, Popup().labelHp.text, Popup().labelSpeed.text, Popup().labelDef.text });
		TapPopup("btnTick");
		Host.Step();
		Assert.Null(Popup());

		// Level-up mode prices one level at 40 and, after btnPlus, level 3 at 120. After Yes, 1000
		// - 120 = 880 gold is saved and shown, and the current level reads 3lv.
		TapControl("btnUpgrade");
		Host.Step();
		Assert.Equal("40", Popup().labelGoldLvUp.text);
		TapPopup("btnPlus");
		Assert.Equal("120", Popup().labelGoldLvUp.text);
		Assert.Equal("3lv", Popup().labelNextLv.text);
		TapPopup("btnLvUp");
		TroopTests.AssertShows("Level up for 120 gold?");
		World.TapGui("Yes");
		Assert.Equal(3, OwnedItem.Instance.getLevelOfOwnedCharacter(104));
		Assert.Equal("880", StoredFor("Money", AcctId).getString("gold"));
		Assert.Contains("\"level\":3", StoredFor("OwnedItem", AcctId).getJSONArray("items").ToString());
		Assert.Equal("3lv", Popup().labelCurLv.text);
		Assert.Equal("880", IslandScene.TopBarText("gold_bar"));
		AssertNoErrors();
	}

	[Fact]
	public void LevelUpIsRefusedAboveThePlayersLevelAndWithoutTheGold()
	{
		// At level 2 with 30 gold, the first try costs 40 and fails on gold after Yes. After
		// btnPlus the target is 3, above the player's level, so it is refused before any
		// confirmation and level 1 and 30 gold remain.
		OpenEditor(2, 30);
		TapControl("GUI/104");
		TapControl("btnUpgrade");
		Host.Step();
		TapPopup("btnLvUp");
		World.TapGui("Yes");
		TroopTests.AssertShows("Not enough gold!");
		World.TapGui("OK");
		TapPopup("btnPlus");
		TapPopup("btnLvUp");
		TroopTests.AssertShows("Your level is 2. A monster can't be raised above your level.");
		Assert.Equal(1, OwnedItem.Instance.getLevelOfOwnedCharacter(104));
		Assert.Equal(30, OwnedMoney.getInstance().gold);
		AssertNoErrors();
	}
}
