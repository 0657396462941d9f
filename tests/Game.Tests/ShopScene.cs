/*
 * Builds the island's four shop panels (the egg hatch, the gold shop, the gem shop and the sale
 * dialog) as prefab roots, and registers plain character prefabs for the hatch to show.
 * AddShopPanels stores each root on the IslandGM, and each panel builder fills its component's
 * fields with the texts, buttons, boxes and textures that component reads. The egg, gold and gem
 * panels share one shell from Panel<T>; the sale dialog builds its own background without a
 * close-on-outside-tap. Buttons carry the ids below, so taps reach the panel's handler by id.
 */
using UnityEngine;
using Soomla.Store.Example1;

/// <summary>
/// The island's shop panels: the egg hatch (ChooseEggPanel), the gold shop, the gem shop and the sale
/// dialog, each a prefab the island instantiates; the characters the hatch shows. Panels sit in the middle
/// of the screen, their buttons on rows y = 1, -1 and -3, clear of the island's fight points.
/// </summary>
public static partial class IslandScene
{
	/// <summary>
	/// Button ids handed to World.Button. Per-item ids are a base plus the item index, so egg i
	/// buys with 121 + i and shows info with 441 + i, and gold offer i is 111 + i. EGG_CLOSE is
	/// shared by the hatch X and the result's OK button.
	/// </summary>
	public const int EGG_BUY = 121, EGG_INFO = 441, EGG_CLOSE = -100, EGG_BACK = -200, GOLD_CLOSE = -1, GOLD_OFFER = 111,
		SALE_BUY = 301, SALE_MISS = 302;

	/// <summary>
	/// Each field gets a fresh prefab root built by the methods below; the panels' own components
	/// decide when they are shown.
	/// </summary>
	static partial void AddShopPanels(IslandGM gm)
	{
		gm.hatchEggPanel = EggPanel();
		gm.buyGoldPanel = GoldPanel();
		gm.buyGemPanel = GemPanel();
		gm.saleDialog = SaleDialog();
	}

	/// <summary>The characters of the three eggs: a plain sprite each (unless another screen registered them).</summary>
	static partial void ShopPrefabs()
	{
		// Only types whose last two digits are 1 to 21 are kept. For example, 104 is kept, while
		// 122 and 200 are skipped, as is any type with no resource path.
		for (int type = 101; type <= 505; type++)
		{
			string path = CharacterType.getResourceFileName(type);
			// A path that already loads is left alone, so a prefab registered by another screen is
			// not replaced.
			if (type % 100 == 0 || type % 100 > 21 || path == null || Resources.Load(path) != null) continue;
			// The prefab is named after the last path segment and registered under the full path.
			GameObject p = Host.Prefab(path.Substring(path.LastIndexOf('/') + 1));
			p.AddComponent<SpriteRenderer>();
			Host.Register(path, p);
		}
	}

	/// <summary>
	/// The shared shell: a 10 by 6 background centred at (0, -1), a close-on-outside-tap component,
	/// and T, which the caller fetches back with GetComponent.
	/// </summary>
	static GameObject Panel<T>(string name) where T : Component
	{
		GameObject p = Host.Prefab(name);
		World.Box(p, "bg", 0, -1, 10, 6);
		p.AddComponent<ClickDialogOutside>();
		p.AddComponent<T>();
		return p;
	}

	/// <summary>
	/// The result is index-aligned with parents: entry i is the text named name under parents[i].
	/// </summary>
	static GUIText[] Texts(GameObject[] parents, string name)
	{
		GUIText[] r = new GUIText[parents.Length];
		for (int i = 0; i < r.Length; i++) r[i] = World.Text(parents[i], name);
		return r;
	}

	/// <summary>
	/// Texture i is "GUI/head " plus pack * 100 + i + 1. For example, Heads(1, 21) loads heads 101
	/// to 121, and Heads(5, 5) loads 501 to 505.
	/// </summary>
	static Texture2D[] Heads(int pack, int n)
	{
		Texture2D[] r = new Texture2D[n];
		for (int i = 0; i < n; i++) r[i] = Resources.Load<Texture2D>("GUI/head " + (pack * 100 + i + 1));
		return r;
	}

	static Egg AddEgg(GameObject go)
	{
		// The Animator is added disabled, and the Egg gets all three egg sprites.
		go.AddComponent<Animator>().enabled = false;
		Egg egg = go.AddComponent<Egg>();
		egg.eggNormal = World.Sprite("egg normal");
		egg.eggSilver = World.Sprite("egg silver");
		egg.eggGold = World.Sprite("egg gold");
		return egg;
	}

	static GameObject EggPanel()
	{
		GameObject p = Panel<ChooseEggPanel>("ChooseEggPanel");
		ChooseEggPanel panel = p.GetComponent<ChooseEggPanel>();
		panel.textTitle = World.Text(p, "title");
		GameObject choose = World.Object(p, "choose egg panel", 0, 0);
		GameObject[] eggs = new GameObject[3];
		panel.buttons = new BasicButton[5];
		panel.infoButtons = new BasicButton[3];
		panel.eggs = new Egg[3];
		// Egg column i sits at x = -3 + 3i (-3, 0 or 3), with the egg at y = 1, its buy button at
		// -1 and its info button at -3.
		for (int i = 0; i < 3; i++)
		{
			eggs[i] = World.Box(choose, "egg" + i, -3 + 3 * i, 1);
			panel.eggs[i] = AddEgg(eggs[i]);
			panel.buttons[i] = World.Button(choose, "buy egg" + i, EGG_BUY + i, -3 + 3 * i, -1);
			panel.infoButtons[i] = World.Button(choose, "info egg" + i, EGG_INFO + i, -3 + 3 * i, -3);
		}
		panel.textDescriptions = Texts(eggs, "description");
		panel.textPrices = Texts(eggs, "price");
		// Slot 3 of buttons is the X; slots 0 to 2 are the buy buttons and slot 4 is the result's
		// OK.
		panel.buttons[3] = World.Button(p, "btn x", EGG_CLOSE, 4.5f, 1);
		panel.backButton = World.Button(p, "btn back", EGG_BACK, -4.5f, 1);
		// The back button starts hidden, so it is only active while another page is open.
		panel.backButton.gameObject.SetActive(false);

		GameObject hatching = World.Object(p, "hatching egg panel", 0, 0);
		GameObject egg = World.Box(hatching, "egg", 0, 1);
		// AddEgg returns the Egg, so its crack is set in the same step and then hidden below.
		AddEgg(egg).crack = World.Box(egg, "crack", 0, 0);
		egg.GetComponent<Egg>().crack.SetActive(false);
		GameObject result = World.Object(hatching, "result panel", 0, 0);
		// The result panel holds a "Hero1_0" marker; the hatch test expects the hatched character
		// at its position.
		World.Object(result, "Hero1_0", 0, 1);
		panel.buttons[4] = World.Button(result, "btn ok", EGG_CLOSE, 0, -3);
		result.SetActive(false);
		hatching.SetActive(false);

		panel.infoPageTopLeft = World.Object(p, "info top left", -4, 1.5f).transform;
		panel.infoPageBotRight = World.Object(p, "info bottom right", 4, -3.5f).transform;
		// The head arrays hold 21, 8, 7 and 5 textures, from packs 1, 2, 3 and 5.
		panel.charAtks = Heads(1, 21);
		panel.charDefs = Heads(2, 8);
		panel.charBricks = Heads(3, 7);
		panel.charHeroes = Heads(5, 5);
		panel.tickIcon = Resources.Load<Texture2D>("GUI/tick");
		panel.gridItemBg = Resources.Load<Texture2D>("GUI/grid bg");
		return p;
	}

	static GameObject GoldPanel()
	{
		GameObject p = Panel<ShopGoldPanel>("ShopGoldPanel");
		ShopGoldPanel panel = p.GetComponent<ShopGoldPanel>();
		panel.textTitle = World.Text(p, "title");
		panel.btnX = World.Button(p, "btn x", GOLD_CLOSE, 4.5f, 1);
		panel.grids = new BasicButton[5];
		GameObject[] grids = new GameObject[5];
		// Offer i sits at x = -4 + 2i on row -1, with id 111 + i; its four texts are children of
		// the offer button.
		for (int i = 0; i < 5; i++)
		{
			panel.grids[i] = World.Button(p, "offer" + i, GOLD_OFFER + i, -4 + 2 * i, -1);
			grids[i] = panel.grids[i].gameObject;
		}
		panel.textGoldAmounts = Texts(grids, "gold");
		panel.textGoldAmountsColor = Texts(grids, "gold color");
		panel.textPrices = Texts(grids, "price");
		panel.textSaveds = Texts(grids, "saved");
		panel.gemIcon = Resources.Load<Texture2D>("GUI/gem icon");
		return p;
	}

	static GameObject GemPanel()
	{
		GameObject p = Panel<ShopGemPanel>("ShopGemPanel");
		ShopGemPanel panel = p.GetComponent<ShopGemPanel>();
		panel.textTitle = World.Text(p, "title");
		panel.btnX = World.Button(p, "btn x", (int)BUTTON_TYPE.X, 4.5f, 1);
		panel.grids = new BasicButton[5];
		GameObject[] grids = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Gem pack ids come from BUTTON_TYPE, starting at P1, so pack i maps to P1 + i.
			panel.grids[i] = World.Button(p, "pack" + i, (int)BUTTON_TYPE.P1 + i, -4 + 2 * i, -1);
			grids[i] = panel.grids[i].gameObject;
		}
		panel.textGemAmounts = Texts(grids, "gems");
		panel.textGemAmountsColor = Texts(grids, "gems color");
		panel.textPrices = Texts(grids, "price");
		panel.textSaveds = Texts(grids, "saved");

		// The sale pack sits at x = 2, where pack 3 sits (-4 + 2 × 3). The "pack4 in sale" button
		// sits at x = 4, where pack 4 sits. Both start hidden.
		panel.panel4InSale = World.Button(p, "sale pack", (int)BUTTON_TYPE.P6, 2, -1);
		GameObject sale = panel.panel4InSale.gameObject;
		panel.package4NewPriceText = World.Text(sale, "new price");
		panel.package4NewPriceTextShadow = World.Text(sale, "new price shadow");
		panel.package4OldPriceText = World.Text(sale, "old price");
		panel.package4GemText = World.Text(sale, "gems");
		panel.package4GemTextShadow = World.Text(sale, "gems shadow");
		panel.timeLimitText = World.Text(sale, "time limit");
		panel.panel5InSale = World.Button(p, "pack4 in sale", (int)BUTTON_TYPE.P5, 4, -1);
		GameObject pack5 = panel.panel5InSale.gameObject;
		panel.package5GemText = World.Text(pack5, "gems");
		panel.package5GemTextShadow = World.Text(pack5, "gems shadow");
		panel.package5SavedText = World.Text(pack5, "saved");
		panel.package5PriceText = World.Text(pack5, "price");
		sale.SetActive(false);
		pack5.SetActive(false);
		return p;
	}

	static GameObject SaleDialog()
	{
		// Unlike the other panels this does not use Panel<T>, so it gets no ClickDialogOutside.
		// Its background matches theirs.
		GameObject p = Host.Prefab("SaleDIalog");
		World.Box(p, "bg", 0, -1, 10, 6);
		SaleDIalog d = p.AddComponent<SaleDIalog>();
		d.title = World.Text(p, "title");
		d.limitedTime = World.Text(p, "limited time");
		d.slogan1 = World.Text(p, "slogan1");
		d.slogan2 = World.Text(p, "slogan2");
		d.priceNow = World.Text(p, "price now");
		d.priceNowShadow = World.Text(p, "price now shadow");
		d.oldPrice = World.Text(p, "old price");
		d.gemAmt = World.Text(p, "gems");
		d.gemAmtShadow = World.Text(p, "gems shadow");
		d.txtBuy = World.Text(p, "buy");
		d.txtCancel = World.Text(p, "cancel");
		// Buy sits at x = -2 and miss at x = 2, on the row used by the other panels' buttons.
		d.basicBtns = new BasicButton[] { World.Button(p, "btn buy", SALE_BUY, -2, -1), World.Button(p, "btn miss", SALE_MISS, 2, -1) };
		return p;
	}

	/// <summary>A tap on a button of the shown panel by its name.</summary>
	public static void TapPanel(string name) { World.Tap(FindAny(name)); }
}
