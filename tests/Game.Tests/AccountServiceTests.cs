/*
 * Seeds App42Server's store with account documents, then runs the game's account code in one of
 * two ways: directly through GetStorageData, or by starting the login scene and stepping Host
 * frames. It then checks the stored documents, the GUI texts and logs, and App42Server's recorded
 * links, tokens and logs. Direct storage calls answer into an Answered, which keeps successes and
 * error codes in two lists in call order, so assertions index those lists by how many calls of
 * each kind came earlier. Island and LoadAccount store Bob's four documents first, so the code
 * under test finds an existing account.
 */
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using Facebook;
using UnityEngine;
using Xunit;

/// <summary>Facebook connect and link, push registration, remote logs and GetStorageData's other account calls.</summary>
public class AccountServiceTests : GameTest
{
	/// <summary>Records a store call's answer: the Storage, or the App42 error code.</summary>
	class Answered : App42CallBack
	{
		/// <summary>
		/// Successes and failures are kept apart, so storages[i] is the i-th call that succeeded,
		/// not the i-th call made.
		/// </summary>
		public readonly List<Storage> storages = new List<Storage>();
		public readonly List<int> codes = new List<int>();
		public void OnSuccess(object response) { storages.Add((Storage)response); }
		/// <summary>
		/// The cast expects an App42Exception; an exception of any other type would throw here
		/// instead of being recorded.
		/// </summary>
		public void OnException(Exception ex) { codes.Add(((App42Exception)ex).GetAppErrorCode()); }
		/// <summary>
		/// Parses the first document of the i-th success, so it is only used on answers that found
		/// a record.
		/// </summary>
		public JSONObject Doc(int i) { return new JSONObject(storages[i].GetJsonDocList()[0].GetJsonDoc()); }
	}

	static void StoreDoc(string collection, string json)
	{
		App42Server.InsertDocument(GetStorageData.DB_NAME, collection, json);
	}

	/// <summary>
	/// Writes one document per collection, each keyed by acctId; gold 4321 and the fbId are read
	/// back after the acctId is replaced.
	/// </summary>
	static void StoreAccount(string acctId, string name, string fbId)
	{
		StoreDoc("BasicInfo", "{\"acctId\":\"" + acctId + "\",\"userName\":\"" + name + "\",\"fbId\":\"" + fbId + "\",\"isOnline\":false,\"rankingScore\":345,\"level\":7,\"exp\":12,\"pvpFlag\":3}");
		StoreDoc("Money", "{\"acctId\":\"" + acctId + "\",\"gold\":4321,\"gem\":55,\"energy\":9,\"lastEnergyCountTime\":120}");
		StoreDoc("GeneralInfo", "{\"acctId\":\"" + acctId + "\",\"timeLastCheckAttackHistory\":\"1 Jan 2020 1:00:00.00 A\",\"timeLastCheckMsg\":\"1 Jan 2020 1:00:00.00 A\",\"lastUnlockedBgType\":3,\"fightPointStates\":[]}");
		StoreDoc("OwnedItem", "{\"acctId\":\"" + acctId + "\",\"items\":[],\"constructions\":[],\"defendConstructions\":[],\"defendConstruction1Id\":-1,\"defendConstruction2Id\":-1}");
	}

	/// <summary>
	/// Syncs BasicInfo.Instance from the stored documents, so it already holds Bob's account before
	/// a test calls storage.
	/// </summary>
	static void LoadAccount()
	{
		StoreAccount(AcctId, "Bob", BasicInfo.FBID_NULL);
		BasicInfo.Instance.SyncDataFromDb(new Reported());
	}

	static GetStorageData Storage()
	{
		GetStorageData data = new GetStorageData();
		// setKeys is called on every GetStorageData before any query is made with it.
		data.setKeys();
		return data;
	}

	static IslandGM Island()
	{
		StoreAccount(AcctId, "Bob", BasicInfo.FBID_NULL);
		IslandScene.SkipTutorials();
		IslandScene.Register();
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		// Four frames take the login through to the island for an account that already exists; a
		// new player needs a name typed first, as the push test shows.
		Host.Frames(4);
		return World.Find<IslandGM>();
	}

	[Fact]
	public void TheFacebookButtonConnectsTheAccountAndDisconnectClearsIt()
	{
		IslandGM gm = Island();
		// Signing in before the tap makes the login go through; the next test shows that a tap
		// without it reports a cancelled login.
		FacebookHost.SignIn("fb-777", "token-1");
		World.Tap(IslandScene.FindAny("facebook-button"));
		Host.Step();
		Assert.Equal("fb-777", StoredFor("BasicInfo", AcctId).getString("fbId"));
		Assert.Equal("Bob", StoredFor("BasicInfo", AcctId).getString("userName"));
		Assert.False(gm.hasDialog);

		Reported saved = new Reported();
		new FacebookConnectAcct().disconnectAcct(saved);
		Assert.Equal(new[] { true }, saved.results);
		// The disconnect reports a single true result, and the stored fbId turns to "no fbId".
		Assert.Equal("no fbId", StoredFor("BasicInfo", AcctId).getString("fbId"));
		AssertNoErrors();
	}

	[Fact]
	public void AFacebookLoginNotMadeIsShownWithItsReasonAndSavesNothing()
	{
		IslandGM gm = Island();
		// No sign-in was set up, so this first tap ends as a cancelled login; OK closes that
		// message before the second, failing attempt.
		World.Tap(IslandScene.FindAny("facebook-button"));
		Host.Frames(2);
		Assert.Contains("Login cancelled by Player", Host.GuiTexts);
		World.TapGui("OK");
		FacebookHost.FailNextLogin("The network is down");
		World.Tap(IslandScene.FindAny("facebook-button"));
		Host.Frames(2);
		Assert.Contains("The network is down", Host.GuiTexts);
		Assert.False(gm.hasDialog);
		// Neither login attempt changed the stored fbId.
		Assert.Equal("no fbId", StoredFor("BasicInfo", AcctId).getString("fbId"));
		AssertNoErrors();
	}

	[Fact]
	public void FacebookUtilLinksTheLoggedInAccountToApp42()
	{
		FacebookHost.SignIn("fb-777", "token-1");
		// setKeys starts the link, and one Step lets the answer arrive before FacebookLinks is
		// read.
		new FacebookUtilApp42().setKeys();
		Host.Step();
		Assert.Equal("fb-777", App42Server.FacebookLinks[0].GetUserName());
		Assert.Equal("token-1", App42Server.FacebookLinks[0].GetFacebookAccessToken());
		Assert.Contains("Log: BuddyName : " + Const.FB_APP_ID, Host.LogLines);
		AssertNoErrors();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheStartRegistersForPushAndStoresTheDeviceToken(bool newPlayer)
	{
		// A returning player has documents stored; a new one has none, so the login asks for a
		// name, which is typed and confirmed with OK.
		if (!newPlayer) StoreAccount(AcctId, "Bob", BasicInfo.FBID_NULL);
		IslandScene.SkipTutorials();
		IslandScene.Register();
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		Host.Frames(2);
		if (newPlayer)
		{
			Host.Type("Alice");
			Host.Step();
			Assert.True(Host.ClickGuiText("OK"));
		}
		Host.Frames(3);
		Assert.Equal("IslandScene", Host.LevelAsked);
		Assert.NotNull(World.Find<IslandGM>());
		Assert.NotNull(GameObject.Find("PushNotification"));
		// Exactly one device token is registered, under the device id and for Android.
		App42Server.DeviceToken token = Assert.Single(App42Server.DeviceTokens);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, token.userName);
		Assert.Equal(Android.App42PushService.TokenFor("YOUR_GOOGLE_PROJECT_NUMBER"), token.deviceToken);
		Assert.Equal("Android", token.deviceType);
		AssertNoErrors();
	}

	[Fact]
	public void RemoteLogsReachTheLogServiceWithTheirModule()
	{
		SendLog.getInstance().error("a purchase failed");
		SendLog.getInstance().debug("a purchase began");
		// App42Server.Logs keeps the calls in order, each with its module name.
		Assert.Equal(new[] { "Error", "Debug" }, new[] { App42Server.Logs[0].module, App42Server.Logs[1].module });
		Assert.Equal(new[] { "a purchase failed", "a purchase began" }, new[] { App42Server.Logs[0].message, App42Server.Logs[1].message });
	}

	[Fact]
	public void AccountsAreFoundByNameAndFbIdAndTakeAnFbId()
	{
		LoadAccount();
		StoreAccount("other", "Carol", "fb-1");
		Answered a = new Answered();
		GetStorageData data = Storage();
		data.setFbId(AcctId, "fb-777", a);
		Assert.Equal("fb-777", StoredFor("BasicInfo", AcctId).getString("fbId"));
		data.GetCountOfFbId("fb-777", a);
		data.GetRecordByFbId("fb-1", a);
		data.GetRecordByName("Bob", a);
		// Trace: storages[0] is setFbId, [1] the count for fb-777 (one account), [2] the fb-1
		// lookup (Carol, acctId "other") and [3] the Bob lookup.
		Assert.Equal(1, a.storages[1].GetRecordCount());
		Assert.Equal("other", a.Doc(2).getString("acctId"));
		Assert.Equal(AcctId, a.Doc(3).getString("acctId"));

		// For values no account has, the count still succeeds with 0 records as storages[4], while
		// both lookups fail with code 2601.
		data.GetCountOfFbId("fb-none", a);
		data.GetRecordByFbId("fb-none", a);
		data.GetRecordByName("Nobody", a);
		Assert.Equal(0, a.storages[4].GetRecordCount());
		Assert.Equal(new[] { 2601, 2601 }, a.codes);
	}

	[Fact]
	public void ReplacingTheAcctIdMovesEveryDocumentThenTellsTheCaller()
	{
		StoreAccount("old-device", "Bob", "fb-777");
		Answered a = new Answered();
		Storage().ReplaceAcctIdinAllTables("old-device", "new-device", a);
		// The whole move answers once, not once per collection.
		Assert.Single(a.storages);
		foreach (string c in new[] { "BasicInfo", "Money", "GeneralInfo", "OwnedItem" })
		{
			Assert.Null(StoredFor(c, "old-device"));
			Assert.NotNull(StoredFor(c, "new-device"));
		}
		Assert.Equal("4321", StoredFor("Money", "new-device").getString("gold"));
		Assert.Equal("fb-777", StoredFor("BasicInfo", "new-device").getString("fbId"));

		// An acctId with no documents fails with 2601 and adds no success.
		Storage().ReplaceAcctIdinAllTables("unknown", "new-device", a);
		Assert.Equal(new[] { 2601 }, a.codes);
		Assert.Single(a.storages);
		AssertNoErrors();
	}

	[Fact]
	public void VersionDataIsPushedAndTheStartReadsTheNewest()
	{
		World.CommonPrefabs();
		Answered a = new Answered();
		GetStorageData data = Storage();
		// GetVersionData runs before any version is pushed and is the only call here that fails.
		data.GetVersionData(a);
		data.PushVersionData(a, 100, 7);
		data.PushVersionData(a, Const.VERSION + 1, 8);
		Assert.Equal(new[] { 2601 }, a.codes);
		// With Const.VERSION + 1 pushed, the login shows the update message and asks for no level.
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		Host.Frames(2);
		Assert.Contains("A new version is out. Please update the game.", Host.GuiTexts);
		Assert.Empty(Host.LevelsAsked);
		AssertNoErrors();
	}
}
