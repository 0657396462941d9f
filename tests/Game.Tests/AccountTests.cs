/*
 * Checks the login start and account saving against the documents held by App42Server. Each test
 * seeds or reads App42Server's collections by account id. StartGame boots a LoginSceneStart, and
 * EnterName drives its name prompt. The test then reads back either what was stored or what was
 * loaded into the BasicInfo, GeneralInfo, OwnedMoney and OwnedItem singletons. StoreAccount writes
 * one document per collection for a returning player. The saving test calls each singleton's
 * updateToDb with one Reported collector, first online and then with App42Server.offline set.
 */
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

/// <summary>The start: a new or returning player's account is loaded and the island is asked for; saving.</summary>
public class AccountTests : GameTest
{
	/// <summary>
	/// Adds the login component to a fresh object and gives it two frames to act before the test
	/// reads the texts it shows.
	/// </summary>
	static void StartGame()
	{
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		Host.Frames(2);
	}

	/// <summary>
	/// Types the name and steps once so it is taken. Clicks OK, asserting the button exists, then
	/// steps again so the reply is on screen before any check.
	/// </summary>
	static void EnterName(string name)
	{
		Host.Type(name);
		Host.Step();
		Assert.True(Host.ClickGuiText("OK"));
		Host.Step();
	}

	[Fact]
	public void NewPlayerWithAFreeNameGetsAnAccountWithTheDefaults()
	{
		// Another account already holds "Taken", so the first name tried must collide.
		App42Server.InsertDocument(GetStorageData.DB_NAME, "BasicInfo", "{\"acctId\":\"other\",\"userName\":\"Taken\"}");
		StartGame();
		Assert.Contains("Enter your name", Host.GuiTexts);

		EnterName("Taken");
		Assert.Contains("This name is taken.", Host.GuiTexts);
		// A refused name must not ask for any level; only the free name below moves on to
		// IslandScene.
		Assert.Empty(Host.LevelsAsked);

		EnterName("Alice");
		Assert.Equal("IslandScene", Host.LevelAsked);
		// The new account's documents are keyed by AcctId, the same id the test fixture uses
		// everywhere.
		JSONObject basic = StoredFor("BasicInfo", AcctId);
		Assert.Equal("Alice", basic.getString("userName"));
		Assert.Equal(BasicInfo.NEW_ACCT_RANKING_SCORE.ToString(), basic.getString("rankingScore"));
		Assert.Equal(BasicInfo.NEW_ACCT_LEVEL.ToString(), basic.getString("level"));
		JSONObject money = StoredFor("Money", AcctId);
		Assert.Equal(OwnedMoney.NEW_ACCT_GOLD.ToString(), money.getString("gold"));
		Assert.Equal(OwnedMoney.MAX_ENERGY.ToString(), money.getString("energy"));
		Assert.Equal(GeneralInfo.NEW_ACCT_LAST_UNLOCKED_BGTYPE.ToString(), StoredFor("GeneralInfo", AcctId).getString("lastUnlockedBgType"));
		// A new account is stored with exactly one construction.
		Assert.Equal(1, StoredFor("OwnedItem", AcctId).getJSONArray("constructions").Count());
		AssertNoErrors();
	}

	[Fact]
	public void AnEmptyNameIsRefusedAndAskedAgain()
	{
		StartGame();
		// A name of only spaces counts as empty: the prompt comes back and no BasicInfo document
		// is written.
		EnterName("   ");
		Assert.Contains("Please enter a name.", Host.GuiTexts);
		Assert.Contains("Enter your name", Host.GuiTexts);
		Assert.Empty(Stored("BasicInfo"));
	}

	/// <summary>
	/// Writes a returning account's four documents with values that differ from a new account's
	/// defaults, such as gold 4321, level 7, item 101 at level 2 and fight point 1002 with 4 wins.
	/// That way loaded values can be told apart. It is internal, so other test classes in the
	/// assembly can reach it.
	/// </summary>
	internal static void StoreAccount(string acctId)
	{
		App42Server.InsertDocument(GetStorageData.DB_NAME, "BasicInfo", "{\"acctId\":\"" + acctId + "\",\"userName\":\"Bob\",\"fbId\":\"no fbId\",\"isOnline\":false,\"rankingScore\":345,\"level\":7,\"exp\":12,\"pvpFlag\":3}");
		App42Server.InsertDocument(GetStorageData.DB_NAME, "Money", "{\"acctId\":\"" + acctId + "\",\"gold\":4321,\"gem\":55,\"energy\":9,\"lastEnergyCountTime\":120}");
		App42Server.InsertDocument(GetStorageData.DB_NAME, "GeneralInfo", "{\"acctId\":\"" + acctId + "\",\"timeLastCheckAttackHistory\":\"1 Jan 2020 1:00:00.00 A\",\"timeLastCheckMsg\":\"1 Jan 2020 1:00:00.00 A\",\"lastUnlockedBgType\":3,\"fightPointStates\":[{\"id\":1002,\"winNumber\":4,\"isAI\":true,\"realManData\":\"\"}]}");
		App42Server.InsertDocument(GetStorageData.DB_NAME, "OwnedItem", "{\"acctId\":\"" + acctId + "\",\"items\":[{\"id\":101,\"level\":2,\"isCar\":false,\"positionX\":\"0\",\"positionY\":\"0\",\"rotationZ\":\"0\"}],\"constructions\":[],\"defendConstructions\":[],\"defendConstruction1Id\":-1,\"defendConstruction2Id\":-1}");
	}

	[Fact]
	public void ReturningPlayerLoadsTheStoredDocuments()
	{
		// With all four documents present there is no name prompt; the start goes straight to
		// IslandScene.
		StoreAccount(AcctId);
		StartGame();
		Assert.Equal("IslandScene", Host.LevelAsked);
		Assert.Equal("Bob", BasicInfo.Instance.userName);
		Assert.Equal(7, BasicInfo.Instance.level);
		Assert.Equal(345, BasicInfo.Instance.rankingScore);
		Assert.Equal(3, GeneralInfo.Instance.lastUnlockedBgType);
		Assert.Equal(4, GeneralInfo.Instance.fightPointStates[0].winNumber);
		Assert.Equal(4321, OwnedMoney.getInstance().gold);
		Assert.Equal(9, OwnedMoney.getInstance().energy);
		Assert.Equal(101, OwnedItem.Instance.itemsOwned[0].id);
		Assert.Equal(2, OwnedItem.Instance.itemsOwned[0].level);
		AssertNoErrors();
	}

	[Fact]
	public void ALoadWithNoConnectionIsAskedAgain()
	{
		StoreAccount(AcctId);
		// With offlineCalls set to 3, early server calls fail. The load must still reach
		// IslandScene with the stored gold, so a failed load is asked again.
		App42Server.offlineCalls = 3;
		StartGame();
		Assert.Equal("IslandScene", Host.LevelAsked);
		Assert.Equal(4321, OwnedMoney.getInstance().gold);
	}

	[Fact]
	public void SavingChangesTheStoredDocumentsAndReportsNoConnection()
	{
		StoreAccount(AcctId);
		StartGame();
		BasicInfo.Instance.exp = 99;
		GeneralInfo.Instance.lastUnlockedBgType = 4;
		OwnedMoney.getInstance().gem = 77;
		OwnedItem.Instance.defendConstruction2Id = 5;
		// One Reported gathers every save's result in call order, which is why results compare as
		// ordered arrays.
		Reported saved = new Reported();
		BasicInfo.Instance.updateToDb(saved, false);
		GeneralInfo.Instance.updateToDb(saved);
		OwnedMoney.getInstance().updateToDb(saved);
		OwnedItem.Instance.updateToDb(saved);
		Assert.Equal(new[] { true, true, true, true }, saved.results);
		Assert.Equal("99", StoredFor("BasicInfo", AcctId).getString("exp"));
		Assert.Equal("4", StoredFor("GeneralInfo", AcctId).getString("lastUnlockedBgType"));
		Assert.Equal("77", StoredFor("Money", AcctId).getString("gem"));
		Assert.Equal("5", StoredFor("OwnedItem", AcctId).getString("defendConstruction2Id"));

		// Offline, each of the four saves reports false with code 0.
		App42Server.offline = true;
		Reported failed = new Reported();
		BasicInfo.Instance.updateToDb(failed, false);
		GeneralInfo.Instance.updateToDb(failed);
		OwnedMoney.getInstance().updateToDb(failed);
		OwnedItem.Instance.updateToDb(failed);
		Assert.Equal(new[] { false, false, false, false }, failed.results);
		Assert.Equal(new[] { 0, 0, 0, 0 }, failed.codes);
	}
}
