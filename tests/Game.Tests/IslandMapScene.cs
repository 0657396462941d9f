using UnityEngine;

/// <summary>
/// The island map's own panels: the player detail panel in the scene; the achievement and setting
/// panels, the fight point dialog and the scout panel as prefabs, with the car and pieces the scout
/// panel shows.
/// </summary>
public static partial class IslandScene
{
	static partial void AddMapPanels(IslandGM gm)
	{
		GameObject detail = World.Box(null, "Player Detail Panel", 0, 1f, 3f, 2f);
		detail.AddComponent<PlayerDetailPanel>();
		detail.AddComponent<ClickDialogOutside>();
		detail.SetActive(false);
		gm.playerDetailPanel = detail;
		gm.achievementPanel = Host.Prefab("Achievement Panel");
		gm.achievementPanel.AddComponent<AchievementPanel>().btnX = World.Button(gm.achievementPanel, "btn x", -11, 6f, 3.5f);
		gm.settingPanel = Host.Prefab("Setting Panel");
		World.Box(gm.settingPanel, "bg", 0, 0, 6f, 5f);
		gm.settingPanel.AddComponent<SettingPanel>().btnX = World.Button(gm.settingPanel, "btn x", -11, 3f, 2.5f);
		gm.settingPanel.AddComponent<ClickDialogOutside>();
	}

	static partial void MapPrefabs()
	{
		GameObject block = Host.Prefab("Achievement Block");
		block.transform.localScale = new Vector3(3f, 4f, 1f);
		block.AddComponent<SpriteRenderer>().sprite = World.Sprite("block blue");
		AchievementBlock b = block.AddComponent<AchievementBlock>();
		b.blockBlue = World.Sprite("block blue");
		b.blockGreen = World.Sprite("block green");
		b.blockPurple = World.Sprite("block purple");
		b.star1 = World.Object(block, "star1", -0.2f, 0.3f);
		b.star2 = World.Object(block, "star2", 0, 0.3f);
		b.star3 = World.Object(block, "star3", 0.2f, 0.3f);
		b.textTitle = World.Text(block, "title");
		b.textDescription = World.Text(block, "description");
		b.textReward = World.Text(block, "reward");
		b.btnCollect = World.Box(block, "button", 0, -0.35f, 0.5f, 0.1f);
		b.btnCollect.AddComponent<BasicButton>();
		Host.Register("GUI/Achievement Block", block);

		FightPointOption();
		ScoutPanel();
		ScoutPieces();
	}

	/// <summary>The fight point dialog: a background, the three buttons (given their BasicButtons
	/// by the dialog) with their labels, the reward, and a ClickDialogOutside.</summary>
	static void FightPointOption()
	{
		GameObject dialog = Host.Prefab("FightPointOption");
		World.Box(dialog, "bg", 0, 0, 4f, 3.2f);
		FightPointOptionDialog d = dialog.AddComponent<FightPointOptionDialog>();
		dialog.AddComponent<ClickDialogOutside>();
		d.btnYellow = World.Sprite("btn yellow");
		d.btnYellowClicked = World.Sprite("btn yellow clicked");
		d.labelRewards = World.Text(dialog, "label rewards");
		d.rewardText = World.Text(dialog, "reward");
		d.textAttack = World.Text(World.Box(dialog, "btn attack", -1.2f, -1f, 1f, 0.6f), "text");
		d.textScout = World.Text(World.Box(dialog, "btn scout", 0, -1f, 1f, 0.6f), "text");
		d.textCancel = World.Text(World.Box(dialog, "btn cancel", 1.2f, -1f, 1f, 0.6f), "text");
		d.texts = new GameObject[] { d.labelRewards.gameObject, d.rewardText.gameObject, d.textAttack.gameObject, d.textScout.gameObject, d.textCancel.gameObject };
		Host.Register("GUI/FightPointOption", dialog);
	}

	/// <summary>The scout panel: paging and close buttons, the page label, the car container and the
	/// "detail Panel" listing the pieces' hp.</summary>
	static void ScoutPanel()
	{
		GameObject panel = Host.Prefab("Scout Panel");
		World.Box(panel, "bg", 0, 0.5f, 12f, 6f);
		ScoutPanel s = panel.AddComponent<ScoutPanel>();
		panel.AddComponent<ConstructionBuilder>();
		s.btnLeft = World.Button(panel, "btn left", 1001, -3f, 3.2f);
		s.btnRight = World.Button(panel, "btn right", 1002, 3f, 3.2f);
		s.btnX = World.Button(panel, "btn x", 1003, 5.5f, 3.2f);
		s.pageText = World.Text(panel, "page");
		s.carContainer = World.Object(panel, "car container", -3f, -2f).transform;
		World.Box(panel, "detail Panel", 3f, 0, 4f, 4f).AddComponent<TroopDetailPanel>();
		Host.Register("GUI/Scout Panel", panel);
	}

	/// <summary>Every car and piece of the fight points' constructions (and the default car and core):
	/// a blank sprite, the car with its collider, each piece a CharacterBasic on a still body.</summary>
	static void ScoutPieces()
	{
		ScoutPiece(CarType.getResourceFileName(CarType.CAR1), true);
		ScoutPiece(CharacterType.getResourceFileName(CharacterType.CORE1), false);
		foreach (int bgType in MapsDb.getInstance().MapOrder)
			for (int lv = 0; lv < MapsDb.getInstance().getIslandFightPointCount(bgType); lv++)
				foreach (Construction c in MapsDb.getInstance().getFightPointConstructionsFromDb(bgType, lv))
					foreach (CharacterSimpleData item in c.items)
						ScoutPiece(item.isCar ? CarType.getResourceFileName(item.id) : CharacterType.getResourceFileName(item.id), item.isCar);
	}

	static void ScoutPiece(string path, bool isCar)
	{
		if (Resources.Load(path) is GameObject) return;
		GameObject piece = Host.Prefab(path.Substring(path.LastIndexOf('/') + 1));
		piece.AddComponent<SpriteRenderer>().sprite = World.Sprite(piece.name);
		if (isCar)
			piece.AddComponent<BoxCollider2D>().size = new Vector2(5f, 1f);
		else
		{
			piece.AddComponent<Rigidbody2D>().isKinematic = true;
			piece.AddComponent<CharacterBasic>();
		}
		Host.Register(path, piece);
	}
}
