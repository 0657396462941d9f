// Stand-in for UnityEngine.GUI (the immediate-mode GUI): what OnGUI draws is recorded (text, image, style name,
// rect) for the host to read, and a button or toolbar answers true when the host's click or tap is released
// inside it. GUI.changed starts false in each OnGUI call and turns true when a control takes the input.
// A group still open when an OnGUI returns is an error, as Unity logs it.
// When input comes, the scripts' OnGUI run front (lowest GUI.depth) first, and the first control hit takes it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal struct Drawn
		{
			public Rect rect;
			public string text;
			public Texture image;
			public string kind;
			public string style;
		}

		static List<Drawn> drawing = new List<Drawn>();
		static List<Drawn> lastFrame = new List<Drawn>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		static bool eventPass;
		static bool clickUsed;
		static Vector2? clickPoint;

		public static int depth;
		public static Color color = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static GUISkin skin = new GUISkin();
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void Reset()
		{
			drawing = new List<Drawn>();
			lastFrame = new List<Drawn>();
			groups.Clear();
			offset = Vector2.zero;
			depth = 0;
			color = Color.white;
			enabled = true;
			changed = false;
		}

		/// <summary>Runs every OnGUI of the frame: with a click or tap released this frame, first an event pass
		/// front to back, then the pass whose drawing is kept.</summary>
		internal static void Frame(List<MonoBehaviour> scripts)
		{
			clickPoint = ReleasePoint();
			if (clickPoint.HasValue)
			{
				List<KeyValuePair<int, MonoBehaviour>> order = new List<KeyValuePair<int, MonoBehaviour>>();
				foreach (MonoBehaviour mb in scripts)
				{
					depth = 0;
					Pass(mb);
					order.Add(new KeyValuePair<int, MonoBehaviour>(depth, mb));
				}
				order.Sort((a, b) => a.Key.CompareTo(b.Key));
				eventPass = true;
				clickUsed = false;
				foreach (KeyValuePair<int, MonoBehaviour> p in order)
					if (!p.Value.destroyed && p.Value.isOn) Pass(p.Value);
				eventPass = false;
			}
			drawing = new List<Drawn>();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.destroyed && mb.isOn) Pass(mb);
			lastFrame = drawing;
		}

		static void Pass(MonoBehaviour mb)
		{
			groups.Clear();
			offset = Vector2.zero;
			changed = false;
			Engine.Call(mb, "OnGUI");
			if (groups.Count > 0) Engine.Fail(new InvalidOperationException("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced."));
		}

		static Vector2? ReleasePoint()
		{
			Input.Frame f = Input.Current;
			if (f.mouseUp) return new Vector2(f.mousePosition.x, Screen.height - f.mousePosition.y);
			foreach (Touch t in f.touches)
				if (t.phase == TouchPhase.Ended) return new Vector2(t.position.x, Screen.height - t.position.y);
			return null;
		}

		/// <summary>
		/// Only group offsets move a control; GUI.matrix and GUI.color are stored but never read,
		/// while Unity transforms and tints every control by them.
		/// </summary>
		static Rect Abs(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		static void Record(string kind, Rect r, string text, Texture image, GUIStyle style = null)
		{
			if (eventPass) return;
			Drawn d = new Drawn();
			d.kind = kind;
			d.rect = Abs(r);
			d.text = text;
			d.image = image;
			d.style = style != null ? style.name : null;
			drawing.Add(d);
		}

		static bool Hit(Rect r)
		{
			if (!eventPass || clickUsed || !enabled || !clickPoint.HasValue) return false;
			if (!Abs(r).Contains(clickPoint.Value)) return false;
			clickUsed = true;
			changed = true;
			return true;
		}

		internal static List<string> DrawnTexts()
		{
			List<string> r = new List<string>();
			foreach (Drawn d in lastFrame) if (!string.IsNullOrEmpty(d.text)) r.Add(d.text);
			return r;
		}

		internal static Rect? FindDrawn(string text)
		{
			for (int i = lastFrame.Count - 1; i >= 0; i--)
				if (lastFrame[i].text == text) return lastFrame[i].rect;
			return null;
		}

		/// <summary>The rect of the control drawn last whose style or image has this name (controls with no text).</summary>
		internal static Rect? FindControl(string name)
		{
			for (int i = lastFrame.Count - 1; i >= 0; i--)
				if (lastFrame[i].style == name || (lastFrame[i].image != null && lastFrame[i].image.name == name)) return lastFrame[i].rect;
			return null;
		}

		internal static List<Drawn> LastFrame { get { return lastFrame; } }

		public static void Label(Rect position, string text) { Record("label", position, text, null); }
		/// <summary>
		/// The style argument is ignored in this and the other styled Label and Box overloads, so
		/// no style name is recorded for FindControl to match; Unity draws these controls with the
		/// given style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, null); }
		public static void Label(Rect position, Texture image) { Record("label", position, null, image); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("label", position, null, image); }
		public static void Label(Rect position, GUIContent content) { Record("label", position, content.text, content.image); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("label", position, content.text, content.image); }

		public static void Box(Rect position, string text) { Record("box", position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("box", position, text, null); }
		public static void Box(Rect position, Texture image) { Record("box", position, null, image); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("box", position, null, image); }
		public static void Box(Rect position, GUIContent content) { Record("box", position, content.text, content.image); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("box", position, content.text, content.image); }

		public static bool Button(Rect position, string text) { Record("button", position, text, null); return Hit(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { Record("button", position, text, null, style); return Hit(position); }
		public static bool Button(Rect position, Texture image) { Record("button", position, null, image); return Hit(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { Record("button", position, null, image, style); return Hit(position); }
		public static bool Button(Rect position, GUIContent content) { Record("button", position, content.text, content.image); return Hit(position); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { Record("button", position, content.text, content.image, style); return Hit(position); }

		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, null, image); }
		/// <summary>
		/// scaleMode, alphaBlend and imageAspect are ignored here and below, and only the image and
		/// rect are recorded; Unity uses them to fit and blend the texture in the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("texture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Record("texture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Record("texture", position, null, image); }

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, null); }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, null); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			// Typed text goes into whichever text field is drawn next, with no keyboard focus
			// involved; in Unity a field takes keys only while it holds focus.
			if (!eventPass && Host.typedText != null)
			{
				text = Host.typedText;
				Host.typedText = null;
				if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
				changed = true;
			}
			Record("field", position, text, null);
			return text;
		}

		public static int Toolbar(Rect position, int selected, string[] texts) { return Toolbar(position, selected, texts, null); }
		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			float w = texts.Length > 0 ? position.width / texts.Length : 0f;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect r = new Rect(position.x + w * i, position.y, w, position.height);
				Record("button", r, texts[i], null);
				if (Hit(r)) selected = i;
			}
			return selected;
		}
		public static int Toolbar(Rect position, int selected, Texture[] images) { return Toolbar(position, selected, images, null); }
		public static int Toolbar(Rect position, int selected, Texture[] images, GUIStyle style)
		{
			float w = images.Length > 0 ? position.width / images.Length : 0f;
			for (int i = 0; i < images.Length; i++)
			{
				Rect r = new Rect(position.x + w * i, position.y, w, position.height);
				Record("button", r, null, images[i]);
				if (Hit(r)) selected = i;
			}
			return selected;
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, (GUIStyle)null); }
		public static void BeginGroup(Rect position, GUIStyle style)
		{
			groups.Push(offset);
			// The group only shifts later controls, with no clipping, so a button lying partly
			// outside the group rect can still take a click there; Unity clips both drawing and
			// input to the group.
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}
		public static void BeginGroup(Rect position, Texture image) { BeginGroup(position, (GUIStyle)null); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position, (GUIStyle)null); }
		/// <summary>
		/// An EndGroup with no group open resets the offset to zero without any error; Unity
		/// reports popping more GUIClips than were pushed.
		/// </summary>
		public static void EndGroup() { offset = groups.Count > 0 ? groups.Pop() : Vector2.zero; }
	}
}
