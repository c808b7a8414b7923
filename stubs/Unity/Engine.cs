// Stands in for Unity's engine API: the player loop that Unity runs (Awake/OnEnable on creation,
// Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end-of-frame Destroy) and Time.
// Engine itself is stand-in only: the host and the tests drive the frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, unscaledTimeD, fixedAcc;
		public static float time { get { return (float)timeD; } }
		public static float unscaledTime { get { return (float)unscaledTimeD; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; }
		public static float fixedDeltaTime { get; set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeD = unscaledTimeD = fixedAcc = 0;
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
		static Time() { Reset(); }
	}

	/// <summary>Stand-in only: the host / test side of the engine.</summary>
	public static class Engine
	{
		/// <summary>Length of one frame in unscaled seconds (default 1/30 s).</summary>
		public static float FixedDelta = 1f / 30f;
		/// <summary>Exceptions thrown by the game inside engine callbacks (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static int BuildingAssets;
		static int buildingScene;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();

		internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal float repeat; }

		/// <summary>Drops every scene object (DontDestroyOnLoad ones too) without calling their scripts, and clears
		/// Resources registrations, scene builders, Time, Input, Application, Analytics, billing and ads. Keeps PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); Errors.Clear();
			BuildingAssets = buildingScene = 0;
			Time.Reset();
			Random.InitState(0);
			Input.Reset();
			Application.Reset();
			Resources.Reset();
			SceneManagement.SceneManager.Reset();
			Analytics.Analytics.Events.Clear();
			Purchasing.StoreStandIn.Reset();
			Monetization.MonetizationStandIn.Reset();
			Advertisements.AdvertisementStandIn.Reset();
		}

		/// <summary>Runs frames for this many seconds: ceil(seconds / FixedDelta) frames.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FixedDelta - 1E-4);
			for (int i = 0; i < n; i++) RunFrame();
		}

		/// <summary>One frame of FixedDelta seconds.</summary>
		public static void RunFrame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FixedDelta;
			Time.deltaTime = FixedDelta * Time.timeScale;
			Time.unscaledTimeD += FixedDelta;
			Time.timeD += Time.deltaTime;
			SceneManagement.SceneManager.LoadPending();

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && !mb.started && mb.awoken && mb.isActiveAndEnabled)
				{
					mb.started = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
				}

			float dt = Time.deltaTime;
			Time.fixedAcc += dt;
			while (Time.fixedDeltaTime > 0 && Time.fixedAcc + 1E-6 >= Time.fixedDeltaTime)
			{
				Time.fixedAcc -= Time.fixedDeltaTime;
				// Only deltaTime switches to the fixed step here, so Time.time keeps the frame's
				// value inside FixedUpdate, unlike Unity, which returns the fixed-step time there.
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			Time.deltaTime = dt;

			Broadcast("Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!invokes.Contains(i) || !i.owner.isActiveAndEnabled || Time.timeD + 1E-6 < i.at) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m, null);
			}
			ResumeRoutines();
			Broadcast("LateUpdate");

			foreach (KeyValuePair<Object, double> d in doomed.ToArray())
				if (d.Value <= Time.timeD + 1E-6) { doomed.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			SceneManagement.SceneManager.LoadPending();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, message);
		}

		static void ResumeRoutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; routines.Remove(c); continue; }
				if (c.owner.isActiveAndEnabled && c.Ready()) Step(c);
			}
		}

		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; break; }
				if (c.done) break;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.Wait(y);
				return;
			}
			routines.Remove(c);
		}

		// ---- scene bookkeeping ----

		internal static GameObject[] SceneObjects() { return objects.ToArray(); }

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void AddToScene(GameObject root)
		{
			Register(root);
			if (root.activeInHierarchy) ActiveChanged(root, true);
		}
		static void Register(GameObject go)
		{
			go.inScene = true;
			go.isAsset = false;
			objects.Add(go);
			foreach (Component c in go.components) if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			foreach (Transform t in go.transform.children) Register(t.gameObject);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Enable(mb);
		}

		/// <summary>The object's active-in-hierarchy state changed: OnEnable / OnDisable over its subtree.</summary>
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.destroyed || go.activeInHierarchy != nowActive) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (nowActive) Enable(mb); else Disable(mb, true);
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, nowActive);
		}

		/// <summary>Runs a scene builder as Unity loads a scene: Awake / OnEnable only once every object is in place.</summary>
		internal static void BuildScene(Action builder)
		{
			buildingScene++;
			try { builder(); }
			finally { buildingScene--; }
			if (buildingScene > 0) return;
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (mb.destroyed || buildingScene > 0) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed) return;
			}
			if (mb.enabledFlag && !mb.live && mb.gameObject.activeInHierarchy)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Disable(MonoBehaviour mb, bool deactivated)
		{
			if (mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable");
			}
			if (deactivated) mb.StopAllCoroutines();
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, double>(obj, t > 0 ? Time.timeD + t : double.MinValue));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.inScene) Teardown(go);
				go.transform.LinkParent(null);
				Forget(go);
				return;
			}
			Component c = o as Component;
			if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && c.gameObject.inScene) { Disable(mb, true); if (mb.awoken) Call(mb, "OnDestroy"); }
				c.gameObject.components.Remove(c);
				Forget(c);
				return;
			}
			o.destroyed = true;
		}

		static void Teardown(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				Disable(mb, true);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			foreach (Transform t in go.transform.children.ToArray()) Teardown(t.gameObject);
		}

		static void Forget(Object o)
		{
			o.destroyed = true;
			GameObject go = o as GameObject;
			if ((object)go != null)
			{
				objects.Remove(go);
				foreach (Component c in go.components.ToArray()) Forget(c);
				foreach (Transform t in go.transform.children.ToArray()) Forget(t.gameObject);
				return;
			}
			MonoBehaviour mb = o as MonoBehaviour;
			if ((object)mb == null) return;
			behaviours.Remove(mb);
			invokes.RemoveAll(i => i.owner == mb);
			routines.RemoveAll(r => { if (r.owner == mb) r.done = true; return r.owner == mb; });
		}

		/// <summary>Scene change: every root object not kept by DontDestroyOnLoad is destroyed now.</summary>
		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>An instance method of that name (any visibility) on the type or its bases; args = parameter count.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.ContainsGenericParameters) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			return m == null ? null : Call(mb, m, null);
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && arg is IConvertible && !ps[0].ParameterType.IsInstanceOfType(arg) && ps[0].ParameterType.IsPrimitive)
				arg = Convert.ChangeType(arg, ps[0].ParameterType);
			try { return m.Invoke(mb, ps.Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0);
				if (m == null) continue;
				any = true;
				Call(mb, m, value);
			}
			return any;
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}
	}
}
