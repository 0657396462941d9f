using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds in code what the engine's scenes and prefabs would hold, and taps what a player would tap.
/// Every sprite is a blank placeholder one world unit square; the camera shows x -7.5..7.5, y -5..5.
/// </summary>
public static class World
{
	public static Camera Camera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = 5f;
		return cam;
	}

	public static Sprite Sprite(string name) { return Resources.Load<Sprite>("sprites/" + name); }

	/// <summary>An object under parent (or at the root) at a local position.</summary>
	public static GameObject Object(GameObject parent, string name, float x, float y)
	{
		GameObject go = parent == null ? new GameObject(name) : Host.Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>An object with a blank sprite of the given size (world units).</summary>
	public static GameObject Box(GameObject parent, string name, float x, float y, float w = 1f, float h = 1f)
	{
		GameObject go = Object(parent, name, x, y);
		go.transform.localScale = new Vector3(w, h, 1);
		go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
		return go;
	}

	public static GUIText Text(GameObject parent, string name)
	{
		return Object(parent, name, 0, 0).AddComponent<GUIText>();
	}

	public static BasicButton Button(GameObject parent, string name, int id, float x, float y, float size = 0.8f)
	{
		BasicButton b = Box(parent, name, x, y, size, size).AddComponent<BasicButton>();
		b.id = id;
		return b;
	}

	/// <summary>A prefab holding only the given component, registered for Resources.Load(path).</summary>
	public static GameObject Prefab<T>(string path) where T : Component
	{
		GameObject p = Host.Prefab(path.Substring(path.LastIndexOf('/') + 1));
		p.AddComponent<T>();
		Host.Register(path, p);
		return p;
	}

	/// <summary>The prefabs every screen loads: the dialog, the toasts and the click sound.</summary>
	public static void CommonPrefabs()
	{
		Prefab<BasicDialog>("GUI/BasicDialog");
		Prefab<BasicToast>("GUI/Basic Toast");
		Prefab<ToastLoading>("GUI/Toast Loading").GetComponent<ToastLoading>().loadingFrames = new[] { Resources.Load<Texture2D>("GUI/loading") };
		Prefab<AudioSource>("GUI/Click Audio");
	}

	/// <summary>The objects that carry data between scenes; each keeps itself and drops a later copy.</summary>
	public static void PassDataObjects()
	{
		new GameObject("_Pass Data GetInitialState").AddComponent<MapGetInitState>();
		new GameObject("_Pass Data To Battle Scene").AddComponent<BattleSceneGetData>();
		new GameObject("_Pass DataToConstruction").AddComponent<PassDataToConstructionGUI>();
	}

	// ---- taps ----

	/// <summary>A tap on the middle of an object as the player sees it (its renderer, else its position).</summary>
	public static void Tap(GameObject go)
	{
		Assert.True(go.activeInHierarchy, go.name + " is not shown");
		Host.TapObject(go);
	}

	public static void Tap(Component c) { Tap(c.gameObject); }

	/// <summary>A tap on the GUI control (a dialog's button) drawn with this text.</summary>
	public static void TapGui(string text)
	{
		Host.Step();
		Assert.True(Host.TapGuiText(text), "no \"" + text + "\" on screen; shown: " + GuiText());
	}

	/// <summary>A tap far from every panel (the bottom-left corner of the screen).</summary>
	public static void TapOutside() { Host.Tap(new Vector2(2, 2)); }

	/// <summary>The shown dialog's texts (what OnGUI drew), joined.</summary>
	public static string GuiText() { return string.Join(" | ", Host.GuiTexts); }

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
}
