// Stand-in for UnityEngine.GameObject: a named object in the scene (or a prefab asset) holding components,
// with tag, layer, active state, Find by name and the Unity 4 component shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool isAsset;
		internal bool persistent;
		Transform ownTransform;
		string ownTag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// A null tag becomes "Untagged", and any other string is accepted whether or not it is a
		/// defined tag; Unity throws when asked to set a tag that is not defined.
		/// </summary>
		public string tag { get { return ownTag; } set { ownTag = value ?? "Untagged"; } }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset || !selfActive) return false;
				Transform p = ownTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Engine.SyncActive(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = Engine.CreateComponent(type, this);
			Engine.SyncActive(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T) r.Add((T)(object)c);
			return r.ToArray();
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			Collect(this, includeInactive, c => { if (c is T) r.Add((T)(object)c); });
			return r.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			Collect(this, includeInactive, c => { if (type.IsInstanceOfType(c)) r.Add(c); });
			return r.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = ownTransform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		static void Collect(GameObject go, bool includeInactive, Action<Component> add)
		{
			// Unity skips inactive objects unless asked, but the object it was called on is always searched
			// when it is a prefab asset (as for the engine's own asset queries).
			if (!includeInactive && !go.selfActive) return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed) add(c);
			foreach (Transform child in go.ownTransform.children.ToArray())
				Collect(child.gameObject, includeInactive, add);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Engine.Call((MonoBehaviour)c, methodName, value == null ? new object[0] : new object[] { value });
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = FindRoot(parts[0]);
				if (root == null) return null;
				Transform t = root.transform.Find(parts[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		static GameObject FindRoot(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.transform.parent == null && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy) r.Add(go);
			return r.ToArray();
		}

		// Unity 4 shortcut properties.
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
