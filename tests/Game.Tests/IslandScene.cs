using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The island map scene ("IslandScene") as the engine's scene would hold it: camera, top bar, level bar,
/// the button groups (ids as IslandGM's BUTTON_ constants), map dots and IslandGM; the island prefabs
/// with their fight points; the prefabs the map loads. The panels of each screen are added by the
/// partial methods other files fill in.
/// </summary>
public static partial class IslandScene
{
	public const int BUTTON_LAST_PAGE = 1, BUTTON_NEXT_PAGE = 2, BUTTON_DEFENSE = 3, BUTTON_FORTRESS = 4, BUTTON_MAIL = 5,
		BUTTON_RANK = 6, BUTTON_ACHIEVEMENT = 7, BUTTON_SETTING = 8, BUTTON_FACEBOOK = 9, BUTTON_PVP_ATTACK = 10,
		BUTTON_PLAYER_DETAIL_PANEL = 11, BUTTON_HATCH_EGG = 12;

	// Each screen's objects and prefabs, filled in by that screen's file.
	static partial void AddMapPanels(IslandGM gm);
	static partial void AddTroopPanels(IslandGM gm);
	static partial void AddPvpPanels(IslandGM gm);
	static partial void AddShopPanels(IslandGM gm);
	static partial void AddTutorialPanels(IslandGM gm);
	static partial void MapPrefabs();
	static partial void TroopPrefabs();
	static partial void PvpPrefabs();
	static partial void ShopPrefabs();
	static partial void TutorialPrefabs();

	/// <summary>Registers the island scene and its prefabs for this run; the scene is built whenever the game asks for it.</summary>
	public static void Register()
	{
		World.CommonPrefabs();
		IslandPrefabs();
		MapPrefabs();
		TroopPrefabs();
		PvpPrefabs();
		ShopPrefabs();
		TutorialPrefabs();
		Host.RegisterScene("IslandScene", () => Build());
	}

	/// <summary>Sets the three tutorial flags, so the map opens without a tutorial.</summary>
	public static void SkipTutorials()
	{
		PlayerPrefs.SetInt("start battle tutorial showed", 1);
		PlayerPrefs.SetInt("set def cons tutorial showed", 1);
		PlayerPrefs.SetInt("start pvp tutorial showed", 1);
	}

	/// <summary>A new player named name, through the opening scene, ending on the island map.</summary>
	public static IslandGM NewPlayer(string name)
	{
		Register();
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		Host.Frames(2);
		Host.Type(name);
		Host.Step();
		Host.TapGuiText("OK");
		return Opened();
	}

	/// <summary>Loads the island again (as coming back from another scene) and lets it start.</summary>
	public static IslandGM Reopen()
	{
		Application.LoadLevel("IslandScene");
		return Opened();
	}

	static IslandGM Opened()
	{
		Host.Frames(3);
		return World.Find<IslandGM>();
	}

	public static IslandGM Build()
	{
		if (World.Find<Camera>() == null) World.Camera();
		World.PassDataObjects();
		new GameObject("_HitNotification").AddComponent<CharacterHurtNotification>();
		TopBar();
		LevelBar();
		ButtonGroups();
		GameObject dots = World.Object(null, "Map Dots", 0, -4.6f);
		dots.AddComponent<MapDots>();
		for (int i = 0; i < MapsDb.getInstance().MapOrder.Length; i++) World.Box(dots, "dot" + i, -0.5f + 0.5f * i, 0, 0.3f, 0.3f);

		GameObject gmObject = new GameObject("_GM");
		gmObject.SetActive(false);
		IslandGM gm = gmObject.AddComponent<IslandGM>();
		gm.gemIcon = Resources.Load<Texture2D>("GUI/gem icon");
		AddMapPanels(gm);
		AddTroopPanels(gm);
		AddPvpPanels(gm);
		AddShopPanels(gm);
		AddTutorialPanels(gm);
		gmObject.SetActive(true);
		return gm;
	}

	static void TopBar()
	{
		GameObject top = World.Object(null, "UI Top", 0, 4.4f);
		string[] bars = { "gem_bar", "gold_bar", "energy_bar" };
		for (int i = 0; i < bars.Length; i++)
		{
			GameObject bar = World.Object(top, bars[i], -4f + 4f * i, 0);
			World.Box(bar, "bar", 0, 0, 1.6f, 0.5f);
			World.Box(bar, "bar_icon", -1.1f, 0, 0.5f, 0.5f);
			World.Box(bar, "plus-icon", 1.1f, 0, 0.4f, 0.4f);
			World.Text(bar, "text");
			bar.AddComponent<TopBarClick>().barType = i;
		}
		top.AddComponent<UITopBarController>();
	}

	static void LevelBar()
	{
		GameObject level = World.Object(null, "User Level", -6f, 3.3f);
		UserLevelBar bar = level.AddComponent<UserLevelBar>();
		GameObject inner = World.Object(level, "inner", 0, 0);
		World.Button(inner, "level-bar", BUTTON_PLAYER_DETAIL_PANEL, 1f, 0, 0.8f);
		bar.bar = World.Box(level, "exp-bar", 1f, -0.5f, 1.5f, 0.2f).transform;
		bar.userNameText = World.Text(level, "name");
		bar.levelText = World.Text(level, "level");
		World.Object(level, "playerDetailLeftX", -1f, 0);
	}

	static void ButtonGroups()
	{
		GameObject left = World.Object(null, "GUI Button Left", -6.5f, 0);
		World.Button(left, "defense-button", BUTTON_DEFENSE, 0, 1.5f);
		World.Button(left, "fortress-button", BUTTON_FORTRESS, 0, 0.3f);
		World.Button(left, "hatch-egg-button", BUTTON_HATCH_EGG, 0, -0.9f);
		World.Button(left, "PvpAttack-button", BUTTON_PVP_ATTACK, 0, -2.1f);
		GameObject right = World.Object(null, "GUI Button Right", 6.5f, 0);
		World.Button(right, "achievements-button", BUTTON_ACHIEVEMENT, 0, 2.4f);
		World.Button(right, "ranking-button", BUTTON_RANK, 0, 1.3f);
		World.Button(right, "mail-button", BUTTON_MAIL, 0, 0.2f);
		World.Button(right, "setting-button", BUTTON_SETTING, 0, -0.9f);
		World.Button(right, "facebook-button", BUTTON_FACEBOOK, 0, -2.0f);
		World.Button(null, "last-page-button", BUTTON_LAST_PAGE, -4.5f, -4.3f);
		World.Button(null, "next-page-button", BUTTON_NEXT_PAGE, 4.5f, -4.3f);
	}

	/// <summary>The island prefabs, one per MapsDb page: IslandState with its fight points (as many as
	/// MapsDb counts, the last the boss), each with the "PvPName" text and "PvPNamePos" marker.</summary>
	static void IslandPrefabs()
	{
		foreach (int bgType in MapsDb.getInstance().MapOrder)
		{
			GameObject island = Host.Prefab("island" + bgType);
			World.Box(island, "ground", 0, -1f, 9f, 5f).GetComponent<SpriteRenderer>().enabled = false;
			IslandState state = island.AddComponent<IslandState>();
			state.bgType = bgType;
			int normal = MapsDb.getInstance().getIslandFightPointCount(bgType) - 1;
			state.fightPoints = new FightPoint[normal];
			for (int i = 0; i < normal; i++)
			{
				GameObject point = World.Box(island, "fight point " + i, -4f + 8f * i / Mathf.Max(1, normal - 1), (i % 2 == 0) ? -2f : 0f, 0.8f, 0.8f);
				FightPoint fp = point.AddComponent<FightPoint>();
				SetSprites(fp);
				World.Text(point, "PvPName");
				World.Object(point, "PvPNamePos", 0, 0.6f);
				state.fightPoints[i] = fp;
			}
			GameObject boss = World.Box(island, "boss", 0, 2f, 1f, 1f);
			state.fightPointBoss = boss.AddComponent<FightPointBoss>();
			state.fightPointBoss.sInactive = World.Sprite("boss inactive");
			state.fightPointBoss.sActive = World.Sprite("boss active");
			state.fightPointBoss.sActiveTaken = World.Sprite("boss taken");
			Host.Register(BgType.getIslandResourceFileName(bgType), island);
		}
		GameObject countingBox = Host.Prefab("EnergyRefillCountingBox");
		World.Box(countingBox, "bg", 0, 0, 1.5f, 0.4f);
		countingBox.AddComponent<EnergyRefillCountBox>().text = World.Text(countingBox, "text");
		Host.Register("GUI/EnergyRefillCountingBox", countingBox);
	}

	static void SetSprites(FightPoint fp)
	{
		fp.sInactive = World.Sprite("point inactive");
		fp.sActive = World.Sprite("point active");
		fp.sActiveTaken = World.Sprite("point taken");
		fp.sActiveTakenByOther = World.Sprite("point taken by other");
	}

	// ---- what the player sees ----

	public static IslandState Island() { return World.Find<IslandState>(); }

	public static UITopBarController TopBarController() { return GameObject.Find("UI Top").GetComponent<UITopBarController>(); }

	public static string TopBarText(string bar) { return GameObject.Find("UI Top").transform.Find(bar).Find("text").guiText.text; }

	public static GameObject Button(string name) { return FindAny(name); }

	/// <summary>A shown object by name anywhere in the scene, children included.</summary>
	public static GameObject FindAny(string name)
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
		return null;
	}
}
