using System.Reflection;
using UnityEngine;

/// <summary>
/// The construction editor scene ("ConstructionGUI") as the engine's scene would hold it: camera (x -10.5..10.5,
/// y -7..7; the car container at (-2, -6.5), the piece list on the right, the car panel left of it), the top
/// bar with the mass bar, the corner markers of the piece list and of the car panel, the car container,
/// "Character Control" (cloned onto each piece) and the object with ConstructionGUI, its ConstructionBuilder,
/// ConstructionPageStart and ConstructionPageQuit; the info popup prefab. Every GUIStyle of the editor is
/// named as its field (tap image buttons by it: Host.TapGuiControl("btnTick")) and every icon is the
/// texture "GUI/&lt;type&gt;", "GUI/&lt;type&gt; locked" or "GUI/&lt;type&gt; gray".
/// </summary>
public static class ConstructionScene
{
	public static void Register()
	{
		InfoPopup();
		Host.RegisterScene("ConstructionGUI", Build);
	}

	static void Build()
	{
		World.Camera().orthographicSize = 7f;
		GameObject top = World.Object(null, "UI Top", 0, 6.5f);
		string[] bars = { "gem_bar", "gold_bar", "energy_bar", "mass_bar" };
		for (int i = 0; i < bars.Length; i++)
		{
			GameObject bar = World.Object(top, bars[i], -5f + 3f * i, 0);
			World.Box(bar, "bar_icon", -1.1f, 0, 0.5f, 0.5f);
			World.Box(bar, "plus-icon", 1.1f, 0, 0.4f, 0.4f);
			World.Text(bar, "text");
			bar.AddComponent<TopBarClick>().barType = i;
		}
		top.AddComponent<UITopBarController>();
		World.Object(null, "panelLeftTop", 4.6f, 6f);
		World.Object(null, "panelRightBot", 10.4f, -6.9f);
		GameObject carPanel = World.Object(null, "Car Panel", 0, 0);
		World.Object(carPanel, "Car panel LeftTop", -8f, 5.5f);
		World.Object(carPanel, "Car panel RightBottom", 4f, -6.9f);
		World.Object(null, "carContainer", -2f, -6.5f);
		GameObject control = World.Box(null, "Character Control", 0, 0);
		control.GetComponent<SpriteRenderer>().enabled = false;
		control.AddComponent<CharacterControl>();

		GameObject go = new GameObject("_ConstructionGUI");
		go.SetActive(false);
		go.AddComponent<ConstructionBuilder>();
		ConstructionGUI gui = go.AddComponent<ConstructionGUI>();
		gui.constructionPageStart = go.AddComponent<ConstructionPageStart>();
		gui.constructionPageQuit = go.AddComponent<ConstructionPageQuit>();
		foreach (FieldInfo f in typeof(ConstructionGUI).GetFields())
		{
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(gui, new GUIStyle { name = f.Name });
			else if (f.FieldType == typeof(Texture2D)) f.SetValue(gui, Resources.Load<Texture2D>("GUI/" + f.Name));
			else if (f.FieldType == typeof(Texture2D[])) f.SetValue(gui, Icons(f.Name));
		}
		go.SetActive(true);
	}

	/// <summary>The icons of one list (e.g. charDefenseLocked), in type order from the group's first type.</summary>
	static Texture2D[] Icons(string field)
	{
		int first = field.Contains("Attack") ? 101 : field.Contains("Defense") ? 201 : field.Contains("Brick") ? 301 : field.Contains("Hero") ? 501 : CarType.CAR1;
		int count = first == 101 ? 21 : first == 201 ? 8 : first == 301 ? 7 : first == 501 ? 5 : 4;
		string state = field.EndsWith("Locked") ? " locked" : field.EndsWith("Gray") ? " gray" : "";
		Texture2D[] icons = new Texture2D[count];
		for (int i = 0; i < count; i++) icons[i] = Resources.Load<Texture2D>("GUI/" + (first + i) + state);
		return icons;
	}

	/// <summary>"GUI/Info-and-level-popup": DialogCharacterInfo with the children its Awake and Start find,
	/// the level amount buttons "btnPlus"/"btnMinus" and a GUIText per label, named as its field.</summary>
	static void InfoPopup()
	{
		GameObject p = Host.Prefab("Info-and-level-popup");
		World.Box(p, "bg", 0, 0, 8f, 6f);
		World.Object(p, "ui movable", 0, 0);
		World.Object(p, "ui level-up", 0, 0);
		GameObject info = World.Object(p, "ui info", 1f, 0);
		World.Object(info, "top left", -1.5f, 1f);
		World.Object(info, "bottom right", 2.5f, -1f);
		World.Box(p, "characterBox", -2.5f, 1f, 1.5f, 1.5f);
		World.Object(p, "characterBox left top", -3.25f, 1.75f);
		World.Object(p, "characterBox bottom right", -1.75f, 0.25f);
		World.Button(p, "btnLvUp", 0, 1f, -2.2f);
		World.Button(p, "btnTick", 0, 2.5f, -2.2f);
		World.Button(p, "btnX", 0, 3.5f, 2.5f);
		DialogCharacterInfo d = p.AddComponent<DialogCharacterInfo>();
		d.btnLvUpAmtPlus = World.Button(p, "btnPlus", 0, -1f, -2.2f);
		d.btnLvUpAmtMinus = World.Button(p, "btnMinus", 0, -2.5f, -2.2f);
		d.guiStyleDescriptionText = new GUIStyle();
		foreach (FieldInfo f in typeof(DialogCharacterInfo).GetFields())
			if (f.FieldType == typeof(GUIText)) f.SetValue(d, World.Text(p, f.Name));
		Host.Register("GUI/Info-and-level-popup", p);
	}
}
