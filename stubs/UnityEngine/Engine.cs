// Stand-in for the Unity engine's player loop: it keeps the scene's objects, creates components, calls the
// scripts' messages by name, runs coroutines and Invoke, destroys objects at the end of the frame and
// switches levels. The host (tests, example) drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static readonly List<Exception> errors = new List<Exception>();
		internal static float fixedAccumulator;
		internal static string pendingLevel;
		internal static AsyncOperation pendingAsync;
		internal static bool pendingIsAsync;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> r = new List<GameObject>(objects.Count);
			foreach (GameObject go in objects) if (!go.destroyed && !go.isAsset) r.Add(go);
			return r;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			errors.Clear();
			fixedAccumulator = 0f;
			pendingLevel = null;
			pendingAsync = null;
		}

		internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

		internal static Component CreateComponent(Type type, GameObject go)
		{
			if (type == typeof(Transform)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && go.GetComponent(t) == null) CreateComponent(t, go);
			return c;
		}

		/// <summary>Brings every behaviour under go up to date with its active state: Awake on the first
		/// activation, then OnEnable or OnDisable.</summary>
		internal static void SyncActive(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour && !c.destroyed) SyncBehaviour((Behaviour)c);
			foreach (Transform child in go.transform.children.ToArray())
				SyncActive(child.gameObject);
		}

		internal static void SyncBehaviour(Behaviour b)
		{
			if (b.destroyed) return;
			bool goActive = b.gameObject.activeInHierarchy;
			if (goActive && !b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour) Call((MonoBehaviour)b, "Awake");
				if (b.destroyed) return;
				goActive = b.gameObject.activeInHierarchy;
			}
			bool on = goActive && b.enabled && b.awoken;
			if (on && !b.isOn)
			{
				b.isOn = true;
				if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnEnable");
			}
			else if (!on && b.isOn)
			{
				b.isOn = false;
				if (b is MonoBehaviour)
				{
					Call((MonoBehaviour)b, "OnDisable");
					if (!goActive) StopAllCoroutines((MonoBehaviour)b);
				}
			}
		}

		internal static void ParentChanged(GameObject go)
		{
			Transform p = go.transform.parent;
			bool asset = p != null && p.gameObject.isAsset;
			if (asset != go.isAsset) SetAsset(go, asset);
			SyncActive(go);
		}

		internal static void SetAsset(GameObject go, bool asset)
		{
			if (go.isAsset != asset)
			{
				go.isAsset = asset;
				if (asset) objects.Remove(go); else objects.Add(go);
			}
			foreach (Transform child in go.transform.children) SetAsset(child.gameObject, asset);
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
				}
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMethod(MonoBehaviour mb, string name, int argc) { return FindMethod(mb.GetType(), name, argc) != null; }

		/// <summary>Calls a message by name on the script's runtime type, as Unity does. An exception is logged
		/// and kept in Host.errors; the frame goes on.</summary>
		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null && args.Length > 0)
			{
				m = FindMethod(mb.GetType(), name, 0);
				args = new object[0];
			}
			if (m == null) return null;
			object result;
			try
			{
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Fail(e.InnerException ?? e);
				return null;
			}
			if (result is IEnumerator && m.ReturnType == typeof(IEnumerator) && (name == "Start" || name == "Awake" || name.StartsWith("On")))
				StartCoroutine(mb, (IEnumerator)result);
			return result;
		}

		internal static void Fail(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.root = routine;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.destroyed) { Finish(co); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Fail(e);
					Finish(co);
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitingFor = y;
				if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && (c == (object)co || (routine != null && c.root == routine))) Finish(c);
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner)) Finish(c);
		}

		/// <summary>Resumes the coroutines whose wait is over. phase: 0 after Update, 1 after a fixed step, 2 at the end of the frame.</summary>
		static void ResumeCoroutines(int phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (ReferenceEquals(co.owner, null) || co.owner.destroyed) { Finish(co); continue; }
				object w = co.waitingFor;
				bool ready;
				if (w is WaitForFixedUpdate) ready = phase == 1;
				else if (w is WaitForEndOfFrame) ready = phase == 2;
				else if (phase != 0) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.resumeTime - 1e-5f;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else ready = true;
				if (ready) Advance(co);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.time = Time.time + time;
			e.repeat = repeat;
			invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (Time.time < e.time - 1e-5f || !e.owner.gameObject.activeInHierarchy) continue;
				if (e.repeat > 0f) e.time += e.repeat; else invokes.Remove(e);
				Call(e.owner, e.method);
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject) DestroyObject((GameObject)obj, true);
			else if (obj is Transform) DestroyObject(((Transform)obj).gameObject, true);
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.destroyed = true;
		}

		static void DestroyObject(GameObject go, bool detach)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform)) DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray())
				DestroyObject(child.gameObject, false);
			if (detach && go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.transform.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour)
			{
				MonoBehaviour mb = (MonoBehaviour)c;
				if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				StopAllCoroutines(mb);
				CancelInvoke(mb, null);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void RunPendingDestroys()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
			{
				if (p.Value > Time.time + 1e-5f) continue;
				pendingDestroy.Remove(p);
				DestroyNow(p.Key);
			}
		}

		// ---- levels ----

		internal static AsyncOperation RequestLevel(string level, bool async)
		{
			Host.levelsAsked.Add(level);
			pendingLevel = level;
			pendingIsAsync = async;
			pendingAsync = new AsyncOperation();
			return pendingAsync;
		}

		static void LoadPendingLevel()
		{
			string level = pendingLevel;
			AsyncOperation op = pendingAsync;
			pendingLevel = null;
			pendingAsync = null;
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && !go.transform.root.gameObject.persistent) DestroyObject(go, true);
			pendingDestroy.RemoveAll(p => p.Key.destroyed);
			Application.loadedLevelName = level;
			Time.levelLoadTime = Time.time;
			Action build;
			if (Host.scenes.TryGetValue(level, out build)) build();
			op.finished = true;
		}

		// ---- the frame ----

		internal static void Step(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt;
			Time.time += dt;
			Input.BeginFrame();

			StartPending();
			fixedAccumulator += dt;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				float saved = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.isOn && mb.started && !mb.destroyed) Call(mb, "FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				ResumeCoroutines(1);
				Time.deltaTime = saved;
			}

			StartPending();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isOn && mb.started && !mb.destroyed) Call(mb, "Update");
			RunInvokes();
			ResumeCoroutines(0);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isOn && mb.started && !mb.destroyed) Call(mb, "LateUpdate");

			List<MonoBehaviour> withGui = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isOn && mb.started && !mb.destroyed && HasMethod(mb, "OnGUI", 0)) withGui.Add(mb);
			GUI.Frame(withGui);

			ResumeCoroutines(2);
			RunPendingDestroys();

			if (pendingLevel != null)
			{
				// LoadLevel switches at the end of this frame; LoadLevelAsync one frame later.
				if (pendingIsAsync) pendingIsAsync = false;
				else LoadPendingLevel();
			}
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isOn && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		/// <summary>Sends a message by name to every active script (OnApplicationPause, OnApplicationFocus, OnApplicationQuit).</summary>
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isOn && !mb.destroyed) Call(mb, message, args);
		}
	}
}
