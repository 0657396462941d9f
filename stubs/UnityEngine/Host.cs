// The host's side of the engine stand-in, used by the tests and the example in place of the Unity player:
// step frames, touch and click the screen, type text, register prefabs and scene builders, read the
// levels asked for, and clear everything between runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> levelsAsked = new List<string>();
		internal static readonly List<string> urlsOpened = new List<string>();
		internal static readonly List<string> logLines = new List<string>();
		internal static string typedText;

		/// <summary>Scene names by build index; index 0 is the opening scene.</summary>
		public static readonly List<string> levelNames = new List<string> { "LoginScene", "IslandScene", "ConstructionGUI", "BattleScene" };

		/// <summary>Prints the engine's log to the console as it comes.</summary>
		public static bool echoLog;

		/// <summary>Clears the scene, time, input, PlayerPrefs, assets and records: a fresh start of the player.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics2D.Reset();
			PlayerPrefs.DeleteAll();
			Random.seed = 1;
			assets.Clear();
			placeholders.Clear();
			scenes.Clear();
			levelsAsked.Clear();
			urlsOpened.Clear();
			logLines.Clear();
			typedText = null;
			Handheld.indicator = false;
			Screen.width = 960;
			Screen.height = 640;
			Application.loadedLevelName = levelNames[0];
		}

		// ---- time ----

		public static void Step() { Engine.Step(FrameTime); }
		public static void Step(float dt) { Engine.Step(dt); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}

		// ---- input ----

		/// <summary>Puts one frame of touches in; the next Step reads them.</summary>
		public static void Touch(params Touch[] touches)
		{
			Input.Frame f = new Input.Frame();
			f.touches = touches;
			Input.queued.Enqueue(f);
		}

		public static Touch Finger(TouchPhase phase, Vector2 screen)
		{
			Touch t = new Touch();
			t.phase = phase;
			t.position = screen;
			t.tapCount = 1;
			t.deltaTime = FrameTime;
			return t;
		}

		/// <summary>A tap at a screen point (pixels from the bottom left): a frame with the finger down, a frame with it lifted.</summary>
		public static void Tap(Vector2 screen)
		{
			Touch(Finger(TouchPhase.Began, screen));
			Step();
			Touch(Finger(TouchPhase.Ended, screen));
			Step();
		}

		/// <summary>A tap on a world point, through the main camera.</summary>
		public static void TapWorld(Vector3 world) { Tap(Camera.main.WorldToScreenPoint(world)); }

		/// <summary>A tap on the middle of an object: its renderer's bounds, or its position.</summary>
		public static void TapObject(GameObject go)
		{
			Renderer r = go.GetComponent<Renderer>();
			TapWorld(r != null ? r.bounds.center : go.transform.position);
		}

		/// <summary>A finger moved from one screen point to another over some frames.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			Touch(Finger(TouchPhase.Began, from));
			Step();
			Vector2 last = from;
			for (int i = 1; i <= frames; i++)
			{
				Vector2 p = Vector2.Lerp(from, to, (float)i / frames);
				Touch t = Finger(TouchPhase.Moved, p);
				t.deltaPosition = p - last;
				last = p;
				Touch(t);
				Step();
			}
			Touch(Finger(TouchPhase.Ended, to));
			Step();
		}

		/// <summary>A mouse click at a screen point: a frame with the button pressed, framesHeld frames with it
		/// held, a frame with it released.</summary>
		public static void Click(Vector2 screen, int framesHeld = 0)
		{
			Input.Frame down = new Input.Frame();
			down.mousePosition = screen;
			down.mouseDown = true;
			down.mouseHeld = true;
			Input.queued.Enqueue(down);
			Step();
			for (int i = 0; i < framesHeld; i++)
			{
				Input.Frame held = new Input.Frame();
				held.mousePosition = screen;
				held.mouseHeld = true;
				Input.queued.Enqueue(held);
				Step();
			}
			Input.Frame up = new Input.Frame();
			up.mousePosition = screen;
			up.mouseUp = true;
			Input.queued.Enqueue(up);
			Step();
		}

		/// <summary>A click on a point given in GUI coordinates (pixels from the top left), as OnGUI draws.</summary>
		public static void ClickGui(Vector2 gui) { Click(new Vector2(gui.x, Screen.height - gui.y)); }

		/// <summary>Clicks the middle of the GUI button (or field) drawn last with this text.</summary>
		public static bool ClickGuiText(string text)
		{
			Rect? r = GUI.FindDrawn(text);
			if (!r.HasValue) return false;
			ClickGui(r.Value.center);
			return true;
		}

		/// <summary>A tap (touch) on the middle of the GUI button (or field) drawn last with this text.</summary>
		public static bool TapGuiText(string text)
		{
			Rect? r = GUI.FindDrawn(text);
			if (!r.HasValue) return false;
			Tap(new Vector2(r.Value.center.x, Screen.height - r.Value.center.y));
			return true;
		}

		/// <summary>A tap on the middle of the GUI control drawn last whose style or image has this name.</summary>
		public static bool TapGuiControl(string name)
		{
			Rect? r = GUI.FindControl(name);
			if (!r.HasValue) return false;
			Tap(new Vector2(r.Value.center.x, Screen.height - r.Value.center.y));
			return true;
		}

		/// <summary>Text typed into the next text field that OnGUI draws.</summary>
		public static void Type(string text) { typedText = text; }

		// ---- assets and scenes ----

		/// <summary>A new prefab asset: not in the scene, its scripts get no messages until it is instantiated.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		/// <summary>A child object under parent (a prefab's or the scene's).</summary>
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name, parent.isAsset);
			go.transform.parentTransform = parent.transform;
			parent.transform.children.Add(go.transform);
			return go;
		}

		/// <summary>Registers an asset for Resources.Load(path).</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		/// <summary>Registers what a level holds: built when the level is loaded.</summary>
		public static void RegisterScene(string level, Action build) { scenes[level] = build; }

		internal static Object Placeholder(string path, Func<Object> make)
		{
			Object o;
			if (!placeholders.TryGetValue(path, out o)) { o = make(); placeholders[path] = o; }
			return o;
		}

		/// <summary>Loads a level at once, as the player does for the first scene.</summary>
		public static void LoadLevel(string level)
		{
			Application.LoadLevel(level);
			levelsAsked.RemoveAt(levelsAsked.Count - 1);
			Step();
		}

		internal static string LevelName(int index) { return index >= 0 && index < levelNames.Count ? levelNames[index] : index.ToString(); }

		// ---- what the player sees ----

		public static IList<string> LevelsAsked { get { return levelsAsked.AsReadOnly(); } }
		public static string LevelAsked { get { return levelsAsked.Count > 0 ? levelsAsked[levelsAsked.Count - 1] : null; } }
		public static IList<string> UrlsOpened { get { return urlsOpened.AsReadOnly(); } }
		public static IList<Exception> Errors { get { return Engine.errors.AsReadOnly(); } }
		public static IList<string> LogLines { get { return logLines.AsReadOnly(); } }

		/// <summary>The texts OnGUI drew in the last frame (labels, buttons, boxes, fields).</summary>
		public static IList<string> GuiTexts { get { return GUI.DrawnTexts(); } }

		/// <summary>Where OnGUI last drew this text in the last frame (GUI coordinates, y down), or null.</summary>
		public static Rect? GuiRect(string text) { return GUI.FindDrawn(text); }

		/// <summary>Where OnGUI last drew the control whose style or image has this name (GUI coordinates), or null.</summary>
		public static Rect? GuiControlRect(string name) { return GUI.FindControl(name); }

		/// <summary>The images OnGUI drew in the last frame (textures, image labels and buttons).</summary>
		public static List<Texture> GuiImages()
		{
			List<Texture> r = new List<Texture>();
			foreach (GUI.Drawn d in GUI.LastFrame) if (d.image != null) r.Add(d.image);
			return r;
		}

		/// <summary>Whether the device's activity indicator (spinner) is shown.</summary>
		public static bool ActivityIndicator { get { return Handheld.indicator; } }

		/// <summary>The texts of the GUIText components that are shown now.</summary>
		public static List<string> ShownTexts()
		{
			List<string> r = new List<string>();
			foreach (GUIText t in Object.FindObjectsOfType<GUIText>())
				if (t.enabled && t.text != null) r.Add(t.text);
			return r;
		}

		// ---- application events ----

		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
		public static void Focus(bool hasFocus) { Engine.Broadcast("OnApplicationFocus", hasFocus); }
		public static void Quit() { Engine.Broadcast("OnApplicationQuit"); }

		internal static void Log(string kind, object message)
		{
			string line = kind + ": " + message;
			logLines.Add(line);
			if (echoLog) Console.WriteLine(line);
		}
	}
}
