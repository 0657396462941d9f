/*
 * Plays each tutorial through by tapping only what it points at. Target waits half a second, then
 * requires exactly one enabled, active BasicButton with the finger within one unit of it.
 * TapTarget returns that button's name, so the tests can assert the order of the steps. The
 * editor's steps are GUI controls, so TapEditorFinger taps the finger icon's rect instead. Flag
 * reads the PlayerPrefs key a tutorial sets when it is done, and setting these keys beforehand
 * skips the earlier tutorials.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorials: start a battle (through the editor), pick a defense troop and open PvP.</summary>
public class TutorialTests : GameTest
{
	/// <summary>
	/// The finger is found by its clone name, and null means the tutorial has removed it.
	/// </summary>
	static GameObject Finger() { return GameObject.Find("finger(Clone)"); }

	/// <summary>The one button left on, with the finger on it (or just right of it).</summary>
	static BasicButton Target()
	{
		Host.Run(0.5f);
		BasicButton[] on = Object.FindObjectsOfType<BasicButton>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToArray();
		Assert.True(on.Length == 1, "buttons on: " + string.Join(", ", on.Select(b => b.name)));
		Assert.True(Vector3.Distance(Finger().transform.position, on[0].transform.position) <= 1f);
		return on[0];
	}

	static string TapTarget()
	{
		BasicButton b = Target();
		string name = b.name;
		World.Tap(b);
		return name;
	}

	/// <summary>A tap where the editor's finger points (its top left), or a drag from there to the right.</summary>
	static void TapEditorFinger(bool drag = false)
	{
		Host.Step();
		Rect r = Host.GuiControlRect("GUI/fingerIcon").Value;
		// GUI rects count y from the top and taps count it from the bottom, so y is flipped and
		// moved 2 pixels inside the corner; a rect at x 100, y 50 on a 600-high screen gives a tap
		// at (102, 548).
		Vector2 at = new Vector2(r.x + 2, Screen.height - r.y - 2);
		// The drag goes 60 pixels to the right in 4 steps.
		if (drag) Host.Drag(at, at + new Vector2(60, 0), 4);
		else Host.Tap(at);
	}

	/// <summary>
	/// An unset key reads as 0.
	/// </summary>
	static int Flag(string key) { return PlayerPrefs.GetInt(key, 0); }

	[Fact]
	public void TheStartBattleTutorialLeadsFromAFightPointThroughTheEditorToTheBattle()
	{
		ConstructionScene.Register();
		BattleScene.Register();
		IslandScene.NewPlayer("Alice");
		// Tapping outside a dialog is turned off for as long as the tutorial runs.
		Assert.True(ClickDialogOutside.disabled);
		BasicButton point = Target();
		// Until the fight point is tapped, the fortress button opens nothing.
		World.Tap(IslandScene.Button("fortress-button"));
		Assert.False(TroopTests.Shown("panel1"));
		World.Tap(point);
		Host.Run(0.5f);
		World.TapOutside();
		Assert.Equal("btn attack", TapTarget());
		Assert.Equal("btn plus", TapTarget());
		Host.Run(0.5f);
		Assert.Equal("ConstructionGUI", Application.loadedLevelName);
		// the editor's own tutorial: pick the red wizard, place and tick four, turn the last, tick, back;
		// back, another piece and info do nothing before their step
		ConstructionEditorTests.TapControl("btnBack");
		ConstructionEditorTests.TapControl("GUI/111 locked");
		TapEditorFinger();
		ConstructionEditorTests.TapControl("btnInfo");
		// Together with the tap before btnInfo, this makes twelve finger steps, and the ninth step
		// of the loop is a drag.
		for (int step = 1; step < 12; step++) TapEditorFinger(step == 9);
		// The first construction ends up holding four ATK4 pieces.
		Assert.Equal(4, OwnedItem.Instance.constructionsOwned[0].items.Count(i => i.id == CharacterType.ATK4));
		Host.Run(0.5f);
		Assert.Equal("IslandScene", Application.loadedLevelName);
		Assert.Equal("panel1", TapTarget());
		Assert.Equal("btn  car use", TapTarget());
		Assert.Equal("button tick", TapTarget());
		Host.Run(0.5f);
		Assert.Equal("BattleScene", Host.LevelAsked);
		Assert.Equal(1, Flag("start battle tutorial showed"));
		Assert.False(ClickDialogOutside.disabled);
		Assert.Null(Finger());
		AssertNoErrors();
	}

	[Fact]
	public void TheSetDefenseTutorialSpeaksUntilTheNextButton()
	{
		// Both other tutorials are marked done, so only the set-defense tutorial runs.
		PlayerPrefs.SetInt("start battle tutorial showed", 1);
		PlayerPrefs.SetInt("start pvp tutorial showed", 1);
		IslandScene.NewPlayer("Alice");
		TroopTests.Tap("defense-button");
		Host.Run(1f);
		Assert.Contains("Pick a troop to defend your islands.", Host.ShownTexts());
		World.TapOutside();
		Host.Run(0.5f);
		Assert.True(TroopTests.Shown("btn close"));
		// Dismissing the speech does not end the tutorial; the flag is set only once btn change 1
		// is tapped.
		Assert.Equal(0, Flag("set def cons tutorial showed"));
		TroopTests.Tap("btn change 1");
		Host.Run(0.5f);
		Assert.DoesNotContain("Pick a troop to defend your islands.", Host.ShownTexts());
		Assert.Equal(1, Flag("set def cons tutorial showed"));
		Assert.False(ClickDialogOutside.disabled);
		AssertNoErrors();
	}

	[Fact]
	public void ThePvpTutorialPointsAtThePvpButtonUntilItIsTapped()
	{
		// Only the battle tutorial is marked done, so the PvP tutorial starts on its own.
		PlayerPrefs.SetInt("start battle tutorial showed", 1);
		IslandScene.NewPlayer("Alice");
		Host.Run(1f);
		Assert.Contains("Tap here to fight other players!", Host.ShownTexts());
		GameObject pvp = IslandScene.Button("PvpAttack-button");
		Assert.Equal(pvp.transform.position, Finger().transform.position);
		World.Tap(IslandScene.Button("last-page-button"));
		Host.Run(0.5f);
		// Tapping a different button leaves the tutorial running.
		Assert.True(ClickDialogOutside.disabled && Finger() != null);
		World.Tap(pvp);
		Host.Run(0.5f);
		Assert.True(TroopTests.Shown("PvP Panel"));
		Assert.Null(Finger());
		Assert.DoesNotContain("Tap here to fight other players!", Host.ShownTexts());
		Assert.Equal(1, Flag("start pvp tutorial showed"));
		Assert.False(ClickDialogOutside.disabled);
		AssertNoErrors();
	}
}
