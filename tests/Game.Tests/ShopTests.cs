/*
 * Drives the island scene through its shop: hatching eggs, buying gold with gems, buying gem packs
 * through the store, the timed sale, the minimum-version check, and saving the account on pause
 * and quit. Each test sets up money, server documents or store answers, taps panels by name, steps
 * the host, and then checks on-screen texts, in-memory money and owned items, and the stored
 * documents. Stored reads what was saved for the test account, so comparing it with in-memory
 * values shows whether a change was saved or only held locally.
 */
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>Eggs, the gold and gem shops, the timed sale, and saving on pause.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// The characters the first egg can hatch, as these tests expect. Its length is also the number
	/// of head icons the egg's info page shows.
	/// </summary>
	static readonly int[] NormalEgg = { 104, 111, 116, 102, 112, 103, 115, 201, 204, 301, 302 };

	/// <summary>
	/// Tutorials are skipped before the player is made, so the island opens with no tutorial
	/// dialog.
	/// </summary>
	static IslandGM Island()
	{
		IslandScene.SkipTutorials();
		return IslandScene.NewPlayer("Alice");
	}

	static void TapBar(string bar) { World.Tap(GameObject.Find("UI Top").transform.Find(bar).Find("bar").gameObject); }

	/// <summary>The dialog says text; the player taps button.</summary>
	static void Says(string text, string button = "OK")
	{
		// The host steps once so the dialog is drawn before its text is checked.
		Host.Step();
		Assert.Contains(text, Host.GuiTexts);
		World.TapGui(button);
	}

	/// <summary>
	/// Reads one key from the collection document stored for the test account.
	/// </summary>
	static string Stored(string collection, string key) { return StoredFor(collection, AcctId).getString(key); }

	[Fact]
	public void AnEggBoughtWithGoldHatchesACharacterNotOwnedYetAndSavesIt()
	{
		Island();
		World.Tap(IslandScene.Button("hatch-egg-button"));
		Host.Frames(2);
		Assert.Contains("HATCH AN EGG", Host.ShownTexts());
		Assert.Contains("500", Host.ShownTexts());
		Assert.Contains("18", Host.ShownTexts());

		IslandScene.TapPanel("info egg0");
		List<string> images = Host.GuiImages().ConvertAll(t => t.name);
		Assert.Equal(NormalEgg.Length, images.FindAll(n => n.StartsWith("GUI/head")).Count);
		List<string> ticked = new List<string>();
		// A tick is drawn right after the head it marks, so the image just before each tick names
		// an owned character. The loop starts at 1 so that images[i - 1] exists.
		for (int i = 1; i < images.Count; i++) if (images[i] == "GUI/tick") ticked.Add(images[i - 1]);
		Assert.Equal(new[] { "GUI/head 104", "GUI/head 301" }, ticked);
		IslandScene.TapPanel("btn back");

		IslandScene.TapPanel("buy egg0");
		Host.Run(5);
		List<CharacterSimpleData> owned = OwnedItem.Instance.itemsOwned;
		int hatched = owned[owned.Count - 1].id;
		Assert.Contains(hatched, NormalEgg);
		// The hatched character must be one not owned before, so it cannot be 104 or 301, the two
		// ticked heads.
		Assert.NotEqual(104, hatched);
		Assert.NotEqual(301, hatched);
		Assert.Contains("\"id\":" + hatched, StoredFor("OwnedItem", AcctId).toString());
		Assert.Equal("500", Stored("Money", "gold"));
		Assert.Equal("500", IslandScene.TopBarText("gold_bar"));
		string prefab = CharacterType.getResourceFileName(hatched);
		// The shown character is found by its clone name, built from the resource path after its
		// first slash.
		GameObject shown = IslandScene.FindAny(prefab.Substring(prefab.IndexOf('/') + 1) + "(Clone)");
		Assert.Equal(IslandScene.FindAny("Hero1_0").transform.position, shown.transform.position);
		AssertNoErrors();
	}

	[Fact]
	public void AnEggIsRefusedForTooLittleGoldOrGemsAndWhenItsCharactersAreAllOwned()
	{
		Island();
		OwnedMoney.getInstance().gold = 100;
		OwnedMoney.getInstance().gem = 5;
		World.Tap(IslandScene.Button("hatch-egg-button"));
		Host.Frames(2);
		IslandScene.TapPanel("buy egg0");
		Says("Not enough gold!");
		IslandScene.TapPanel("buy egg1");
		Says("Not enough gems!");
		// Only characters not yet owned are added, so every character of the egg ends up owned
		// exactly once.
		foreach (int type in NormalEgg) if (!OwnedItem.Instance.isCharacterTypeOwned(type)) OwnedItem.Instance.addNewCharacter(type, 1);
		OwnedMoney.getInstance().gold = 1000;
		IslandScene.TapPanel("buy egg0");
		Says("You already have every monster from this egg.");
		// The refusal leaves gold untouched. The stored gold is still the new-account value
		// because gold was set only in memory.
		Assert.Equal(1000, OwnedMoney.getInstance().gold);
		Assert.Equal(OwnedMoney.NEW_ACCT_GOLD.ToString(), Stored("Money", "gold"));
		Assert.NotNull(IslandScene.FindAny("choose egg panel"));
		AssertNoErrors();
	}

	[Fact]
	public void GemsTurnIntoGoldAndAreSavedAndXClosesTheGoldShop()
	{
		Island();
		OwnedMoney.getInstance().gem = 80;
		TapBar("gold_bar");
		Host.Frames(2);
		Assert.Contains("56000 GOLD", Host.ShownTexts());
		Assert.Contains("1000", Host.ShownTexts());
		Assert.Contains("Save\n40%", Host.ShownTexts());

		IslandScene.TapPanel("offer1");
		// Working the numbers: 80 - 50 leaves 30 gems, and 6400 - 5400 shows the bar held 1000
		// gold before the trade. Both values are saved.
		Says("Buy 5400 gold for 50 gems?", "Yes");
		Assert.Equal("6400", IslandScene.TopBarText("gold_bar"));
		Assert.Equal("30", IslandScene.TopBarText("gem_bar"));
		Assert.Equal("6400", Stored("Money", "gold"));
		Assert.Equal("30", Stored("Money", "gem"));

		IslandScene.TapPanel("btn x");
		Assert.Null(World.Find<ShopGoldPanel>());
		Assert.False(World.Find<IslandGM>().hasDialog);
		AssertNoErrors();
	}

	[Fact]
	public void TheGoldShopRefusesTooFewGemsRestoresAFailedSaveAndClosesOnATapOutside()
	{
		Island();
		TapBar("gold_bar");
		Host.Frames(2);
		IslandScene.TapPanel("offer0");
		World.TapGui("Yes");
		Says("Not enough gems!");
		// Refused for too few gems, the purchase leaves the new-account gems as they were.
		Assert.Equal(OwnedMoney.NEW_ACCT_GEM, OwnedMoney.getInstance().gem);

		OwnedMoney.getInstance().gem = 30;
		// With the server offline the save fails. The gems, gold and gold bar must all return to
		// their values before the trade.
		App42Server.offline = true;
		IslandScene.TapPanel("offer0");
		World.TapGui("Yes");
		Says("No internet connection.");
		Assert.Equal(30, OwnedMoney.getInstance().gem);
		Assert.Equal(OwnedMoney.NEW_ACCT_GOLD, OwnedMoney.getInstance().gold);
		Assert.Equal(OwnedMoney.NEW_ACCT_GOLD.ToString(), IslandScene.TopBarText("gold_bar"));

		// The tap outside closes the panel through its ClickDialogOutside component.
		World.TapOutside();
		Assert.Null(World.Find<ShopGoldPanel>());
		AssertNoErrors();
	}

	[Fact]
	public void AGemPackIsAddedOnlyWhenTheStorePurchaseIsPaid()
	{
		Island();
		TapBar("gem_bar");
		Host.Step();
		Assert.Contains("1360 GEMS", Host.ShownTexts());
		Assert.Contains("$4.99", Host.ShownTexts());
		Assert.Contains("+35%\nBonus", Host.ShownTexts());

		IslandScene.TapPanel("pack0");
		Host.Step();
		// The store cancels unless approveNextPurchase is set, and a cancelled purchase leaves the
		// gem bar unchanged.
		Assert.Equal(SoomlaHost.CANCELLED, SoomlaHost.Purchases[0].answer);
		Assert.Equal(OwnedMoney.NEW_ACCT_GEM.ToString(), IslandScene.TopBarText("gem_bar"));

		// Approved, the purchase of product "gems_130" lifts both the bar and the stored gems to
		// 150.
		SoomlaHost.approveNextPurchase = true;
		IslandScene.TapPanel("pack1");
		Host.Step();
		Assert.Equal("gems_130", SoomlaHost.Purchases[1].productId);
		Assert.Equal("150", IslandScene.TopBarText("gem_bar"));
		Assert.Equal("150", Stored("Money", "gem"));
		AssertNoErrors();
	}

	static string TimeLeft(string panel)
	{
		// The sale dialog and the gem panel's sale pack hold the countdown under different child
		// names.
		return IslandScene.FindAny(panel).transform.Find(panel == "SaleDIalog(Clone)" ? "limited time" : "time limit").guiText.text;
	}

	[Fact]
	public void ANewSaleVersionStartsAThirtyMinuteSaleOfTheSalePack()
	{
		// A saleVersion above the last one recorded starts a sale when the island opens, and the
		// version is stored in PlayerPrefs.
		App42Server.InsertDocument(GetStorageData.DB_NAME, "VersionInfo", "{\"minVersion\":\"100\",\"saleVersion\":\"2\"}");
		Island();
		Assert.Equal(2, PlayerPrefs.GetInt(SaleHandler.PREF_LAST_SALE_VERSION));
		Assert.Contains("660 GEMS", Host.ShownTexts());
		// The pattern accepts 29:50 to 30:00, so a few seconds passing before the check does not
		// fail the test.
		Assert.Matches("Time left: (29:5.|30:00)", TimeLeft("SaleDIalog(Clone)"));

		IslandScene.TapPanel("btn buy");
		Host.Step();
		// While the sale runs, the sale pack takes the place of pack3.
		Assert.Null(IslandScene.FindAny("pack3"));
		Assert.Contains("(Was $19.99)", Host.ShownTexts());
		Assert.Equal("660 GEMS", IslandScene.FindAny("sale pack").transform.Find("gems").guiText.text);
		Assert.Matches("Time left: (29:5.|30:00)", TimeLeft("sale pack"));
		SoomlaHost.approveNextPurchase = true;
		IslandScene.TapPanel("sale pack");
		Host.Step();
		Assert.Equal("gems_660_sale", SoomlaHost.Purchases[0].productId);
		Assert.Equal("680", Stored("Money", "gem"));

		// Moving the start back 30 minutes and 1 second puts the sale past its 30-minute end. One
		// step later the sale pack is gone, pack3 is back, and reopening shows no sale dialog.
		PlayerPrefs.SetString(SaleHandler.PREF_LAST_SALE_START_TIME, DateTime.Now.AddMinutes(-30).AddSeconds(-1).ToString());
		Host.Run(1);
		Assert.Null(IslandScene.FindAny("sale pack"));
		Assert.NotNull(IslandScene.FindAny("pack3"));
		IslandScene.Reopen();
		Assert.Null(World.Find<SaleDIalog>());
		AssertNoErrors();
	}

	[Fact]
	public void AMinimumVersionAboveThisOneAsksForTheUpdateAndGoesNoFurther()
	{
		World.CommonPrefabs();
		// A minVersion one above Const.VERSION must stop the login at the update notice. The
		// common prefabs are made here because Island() is not called.
		App42Server.InsertDocument(GetStorageData.DB_NAME, "VersionInfo", "{\"minVersion\":\"" + (Const.VERSION + 1) + "\",\"saleVersion\":\"0\"}");
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		Host.Frames(2);
		Says("A new version is out. Please update the game.");
		Assert.Equal(new[] { new OpenAppStore().getAppStoreUrl() }, Host.UrlsOpened);
		Host.Frames(2);
		// After the store link opens, no level is requested and no further dialog appears.
		Assert.Empty(Host.LevelsAsked);
		Assert.Empty(Host.GuiTexts);
		AssertNoErrors();
	}

	static void AssertSavedAt(int year, string isOnline)
	{
		// Each of the four collections' first document must carry the date set on the fake clock,
		// showing that all four were saved at that moment.
		foreach (string c in new[] { "BasicInfo", "Money", "GeneralInfo", "OwnedItem" })
			Assert.StartsWith(year + "-06-01", App42Server.Documents(GetStorageData.DB_NAME, c)[0].GetUpdatedAt());
		Assert.Equal(isOnline, Stored("BasicInfo", "isOnline"));
	}

	[Fact]
	public void EnteringMarksTheAccountOnlineAndPausingOrQuittingSavesItOffline()
	{
		AccountTests.StoreAccount(AcctId);
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		Host.Frames(2);
		// Entering through login marks the stored account online and keeps its user name.
		Assert.Equal("true", Stored("BasicInfo", "isOnline"));
		Assert.Equal("Bob", Stored("BasicInfo", "userName"));

		App42Server.clock = () => new DateTime(2031, 6, 1, 12, 0, 0);
		App42Server.offlineCalls = 4;
		// Pausing saves every collection with isOnline "false", including the account's gold.
		// Resuming then asks for the login scene.
		Host.Pause(true);
		AssertSavedAt(2031, "false");
		Assert.Equal("4321", Stored("Money", "gold"));
		Host.Pause(false);
		Assert.Equal("LoginScene", Host.LevelAsked);

		App42Server.clock = () => new DateTime(2032, 6, 1, 12, 0, 0);
		Host.Quit();
		AssertSavedAt(2032, "false");
		AssertNoErrors();
	}

	[Fact]
	public void ResumingDuringAGemPurchaseStaysInTheGame()
	{
		Island();
		TapBar("gem_bar");
		Host.Step();
		IslandScene.TapPanel("pack0");
		// A pause during an open store purchase resumes in the island. After one step, a pause and
		// resume sends the player back to login.
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal("IslandScene", Host.LevelAsked);
		Host.Step();
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal("LoginScene", Host.LevelAsked);
		AssertNoErrors();
	}
}
