using UnityEngine;

/// <summary>
/// The island scene's troops panel (ChooseConstructionPage, three car boxes and the car containers it
/// builds into), the defense slots panel (DefenseConstructionPanel) and the spell panel
/// (ChooseAbilityPanel), all hidden at start; the car and unit prefabs the builders load.
/// </summary>
public static partial class IslandScene
{
	static partial void AddTroopPanels(IslandGM gm)
	{
		GameObject panel = Hidden("Choose Construction Panel");
		ChooseConstructionPage page = panel.AddComponent<ChooseConstructionPage>();
		gm.chooseConstuctionPanel = panel;
		GameObject bg = World.Object(panel, "bg", 0, 0.3f);
		World.Box(bg, "frame", 0, 0, 12f, 6.5f);
		page.carBox1 = World.Button(bg, "panel1", 101, -3.5f, 0.3f, 3f).gameObject;
		page.carBox2 = World.Button(bg, "panel2", 102, 0, 0.3f, 3f).gameObject;
		page.carBox3 = World.Button(bg, "panel3", 103, 3.5f, 0.3f, 3f).gameObject;
		page.colorPanelNormal = Color.white;
		page.colorPanelClicked = Color.yellow;
		page.titleText = page.textTitle = World.Text(panel, "title");
		page.textPage = World.Text(panel, "page");
		page.bBtnCarUse = World.Button(panel, "btn  car use", 4, -4.5f, -2.2f);
		page.bBtnCarEdit = World.Button(panel, "btn car edit", 5, -3f, -2.2f);
		page.bBtnCarUseAsDefense = World.Button(panel, "btn car defense", 7, -1.5f, -2.2f);
		page.bBtnCarDelete = World.Button(panel, "btn car delete", 6, 0, -2.2f);
		page.bBtnLeft = World.Button(panel, "btn left", 1, -5.6f, 0.6f);
		page.bBtnRight = World.Button(panel, "btn right", 3, 5.6f, 0.6f);
		page.bBtnPlus = World.Button(panel, "btn plus", 2, 4.5f, -2.2f);
		page.bBtnX = World.Button(panel, "btn x", -1, 5.3f, 3.1f);
		page.cBuilder1 = Container("carContainer1", -3.5f);
		page.cBuilder2 = Container("carContainer2", 0);
		page.cBuilder3 = Container("carContainer3", 3.5f);
		gm.carContainer1 = page.carContainer1 = page.cBuilder1.gameObject;
		gm.carContainer2 = page.carContainer2 = page.cBuilder2.gameObject;
		gm.carContainer3 = page.carContainer3 = page.cBuilder3.gameObject;
		page.chooseAbilityPanel = SpellPanel();

		GameObject defense = Hidden("Defense Construction Panel");
		DefenseConstructionPanel slots = defense.AddComponent<DefenseConstructionPanel>();
		defense.AddComponent<ClickDialogOutside>();
		gm.chooseDefensePanel = defense;
		page.defenseConstructionPanel = slots;
		slots.chooseConsPanel = page;
		slots.islandGM = gm;
		slots.titleText = World.Text(defense, "title");
		BasicButton body = World.Box(defense, "bg", 0, 0.3f, 9f, 6f).AddComponent<BasicButton>();
		body.id = 3205;
		slots.basicButtons = new BasicButton[] { body,
			World.Button(defense, "btn change 1", 3201, -2.2f, -2f), World.Button(defense, "btn change 2", 3202, 2.2f, -2f),
			World.Button(defense, "btn remove 2", 3203, 3.4f, -2f), World.Button(defense, "btn close", 3204, 4f, 2.8f) };
		slots.constructionBuilder1 = Container("defContainer1", -2.2f);
		slots.constructionBuilder2 = Container("defContainer2", 2.2f);
		slots.carContainer1 = slots.constructionBuilder1.gameObject;
		slots.carContainer2 = slots.constructionBuilder2.gameObject;
	}

	static GameObject Hidden(string name)
	{
		GameObject go = World.Object(null, name, 0, 0);
		go.SetActive(false);
		return go;
	}

	/// <summary>A hidden car container (pieces drawn at a third of their size) with its ConstructionBuilder.</summary>
	static ConstructionBuilder Container(string name, float x)
	{
		GameObject c = Hidden(name);
		c.transform.localPosition = new Vector3(x, -0.8f, 0);
		c.transform.localScale = new Vector3(0.3f, 0.3f, 1);
		return c.AddComponent<ConstructionBuilder>();
	}

	/// <summary>The spell panel: three slot buttons (121-123) with their icons, five spell buttons (131-135) with
	/// their masks (a sixth mask for the spell with no button), X (141) and the battle tick (142).</summary>
	static GameObject SpellPanel()
	{
		GameObject panel = Hidden("ChooseAbilityPanel");
		ChooseAbilityPanel spells = panel.AddComponent<ChooseAbilityPanel>();
		World.Box(panel, "bg", 0, 0.3f, 11f, 7f);
		spells.titleText = World.Text(panel, "title");
		spells.descriptionText = World.Text(panel, "description");
		SpriteRenderer[] slots = new SpriteRenderer[3], icons = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++)
		{
			slots[i] = World.Button(panel, "selected spell" + (i + 1), 121 + i, -2f + 2f * i, 2f, 1.2f).GetComponent<SpriteRenderer>();
			icons[i] = World.Box(slots[i].gameObject, "icon", 0, 0).GetComponent<SpriteRenderer>();
		}
		spells.selected1Bg = slots[0]; spells.selected2Bg = slots[1]; spells.selected3Bg = slots[2];
		spells.selected1 = icons[0]; spells.selected2 = icons[1]; spells.selected3 = icons[2];
		BasicButton[] buttons = new BasicButton[5];
		spells.disableButtonMasks = new GameObject[6];
		for (int i = 0; i < 5; i++)
		{
			buttons[i] = World.Button(panel, "spell" + (i + 1), 131 + i, -4f + 2f * i, 0);
			spells.disableButtonMasks[i] = World.Box(buttons[i].gameObject, "mask", 0, 0);
		}
		spells.disableButtonMasks[5] = World.Object(panel, "mask6", 0, 0);
		spells.btnSpell1 = buttons[0]; spells.btnSpell2 = buttons[1]; spells.btnSpell3 = buttons[2];
		spells.btnSpell4 = buttons[3]; spells.btnSpell5 = buttons[4];
		spells.btnX = World.Button(panel, "button x", 141, 5f, 3.2f);
		spells.btnTick = World.Button(panel, "button tick", 142, 4f, -2.5f);
		return panel;
	}

	static partial void TroopPrefabs()
	{
		UnitPrefabs.Register();
	}
}

/// <summary>
/// The prefabs ConstructionBuilder loads by CarType/CharacterType path: a car with its collider (its height
/// sets where the car sits), body, wheels and front check; a unit with a sprite, a collider, a kinematic
/// body, the AudioSource its death plays on, "GroundCheck" and "weapon". Register() puts in the cars, the
/// core, the attackers and the bricks.
/// </summary>
public static class UnitPrefabs
{
	public static void Register()
	{
		for (int car = CarType.CAR1; car <= CarType.CAR4; car++) Car(car);
		Unit<CharacterBasic>(CharacterType.CORE1);
		for (int t = CharacterType.ATK1; t <= CharacterType.ATK21; t++) Unit<CharacterShoot>(t);
		for (int t = CharacterType.BRICK1; t <= CharacterType.BRICK7; t++) Unit<CharacterBasic>(t);
	}

	public static GameObject Car(int carType)
	{
		GameObject car = Prefab(CarType.getResourceFileName(carType));
		car.AddComponent<BoxCollider2D>().size = new Vector2(6f, 1.5f);
		World.Box(car, "body", 0, 0, 6f, 1.5f);
		World.Box(car, "wheel1", -2f, -0.75f);
		World.Box(car, "wheel2", 2f, -0.75f);
		World.Object(car, "front check", 3f, 0);
		return car;
	}

	public static GameObject Unit<T>(int characterType) where T : CharacterBasic
	{
		string path = CharacterType.getResourceFileName(characterType);
		GameObject unit = Prefab(path);
		unit.AddComponent<SpriteRenderer>().sprite = World.Sprite(path);
		unit.AddComponent<BoxCollider2D>();
		unit.AddComponent<Rigidbody2D>().isKinematic = true;
		unit.AddComponent<AudioSource>();
		World.Object(unit, "GroundCheck", 0, -0.5f);
		World.Object(unit, "weapon", 0.5f, 0);
		unit.AddComponent<T>();
		return unit;
	}

	static GameObject Prefab(string path)
	{
		GameObject p = Host.Prefab(path.Substring(path.LastIndexOf('/') + 1));
		Host.Register(path, p);
		return p;
	}
}
