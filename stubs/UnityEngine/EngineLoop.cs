// Stand-in for Unity's player loop: the host-facing frame runner, scene registry and reflection calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static string s_strRoot, s_strPersistent;
		public static string ProjectRoot
		{
			get
			{
				if (s_strRoot == null)
					for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
						if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) { s_strRoot = d.FullName; break; }
				return s_strRoot ?? Directory.GetCurrentDirectory();
			}
			set { s_strRoot = value; }
		}
		public static string PersistentDataPath
		{
			// Unity's persistentDataPath is a per-application folder chosen by the platform; here
			// it defaults to a fixed folder under the system temp directory unless the host sets
			// another.
			get { if (s_strPersistent == null) s_strPersistent = Path.Combine(Path.GetTempPath(), "unity-persistent"); Directory.CreateDirectory(s_strPersistent); return s_strPersistent; }
			set { s_strPersistent = value; }
		}
		/// Builds the named scene's objects (set by the host); called by Application.LoadLevel*.
		public static Action<string> SceneBuilder;
		public static bool QuitRequested;
		public static List<string> OpenedURLs = new List<string>();

		static readonly List<GameObject> s_aObjects = new List<GameObject>();
		static readonly HashSet<GameObject> s_aObjectSet = new HashSet<GameObject>();
		static readonly List<Behaviour> s_aBehaviours = new List<Behaviour>();
		static readonly HashSet<Behaviour> s_aBehaviourSet = new HashSet<Behaviour>();
		internal static readonly List<Object> s_aDestroyQueue = new List<Object>();
		internal static readonly List<Object> s_aTimedDestroy = new List<Object>();
		internal static readonly List<Coroutine> s_aCoroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_aInvokes = new List<Invocation>();
		internal static readonly List<(string, bool, AsyncOperation)> s_aPendingLevels = new List<(string, bool, AsyncOperation)>();
		static bool s_bQuitSent;

		internal class Invocation { public MonoBehaviour m_Owner; public string m_strMethod; public float m_fAt; }

		internal static void Register(GameObject go) { if (s_aObjectSet.Add(go)) s_aObjects.Add(go); }
		internal static void Unregister(GameObject go) { if (s_aObjectSet.Remove(go)) s_aObjects.Remove(go); }
		internal static void Register(Behaviour b) { if (s_aBehaviourSet.Add(b)) s_aBehaviours.Add(b); }

		/// Every live in-scene GameObject (a snapshot).
		public static GameObject[] SceneObjects() { return s_aObjects.FindAll(g => !g.m_bDestroyed && g.m_bInScene).ToArray(); }
		/// The in-scene root GameObjects, in creation order.
		public static GameObject[] RootObjects() { return s_aObjects.FindAll(g => !g.m_bDestroyed && g.m_bInScene && g.transform.parent == null).ToArray(); }

		/// Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, destruction, level loads.
		public static void Step()
		{
			// A frame here never calls FixedUpdate or OnGUI, both of which Unity's player loop
			// calls.
			Time.Advance();
			Input.BeginFrame();
			Behaviour[] live = s_aBehaviours.FindAll(b => b.isActiveAndEnabled && !b.m_bDestroyed).ToArray();
			foreach (Behaviour b in live) StartIfNeeded(b);
			foreach (Behaviour b in live) if (b.isActiveAndEnabled && !b.m_bDestroyed) { StartIfNeeded(b); Call(b, "Update"); }
			foreach (Invocation i in s_aInvokes.ToArray())
			{
				if (!s_aInvokes.Contains(i) || Time.time < i.m_fAt - 1e-5f) continue;
				s_aInvokes.Remove(i);
				if (!i.m_Owner.m_bDestroyed && i.m_Owner.gameObject.activeInHierarchy) Call(i.m_Owner, i.m_strMethod);
			}
			foreach (Coroutine c in s_aCoroutines.ToArray()) if (c.Ready(false)) c.Resume();
			foreach (Behaviour b in live) if (b.isActiveAndEnabled && !b.m_bDestroyed && b.m_bStarted) Call(b, "LateUpdate");
			foreach (Coroutine c in s_aCoroutines.ToArray()) if (c.Ready(true)) c.Resume();
			foreach (Object o in s_aTimedDestroy.ToArray()) if (Time.time >= o.m_fDestroyAt - 1e-5f) { s_aTimedDestroy.Remove(o); s_aDestroyQueue.Add(o); }
			while (s_aDestroyQueue.Count > 0) { Object o = s_aDestroyQueue[0]; s_aDestroyQueue.RemoveAt(0); if (!o.m_bDestroyed) o.DestroyNow(); }
			s_aCoroutines.RemoveAll(c => c.m_bDone);
			s_aInvokes.RemoveAll(i => i.m_Owner.m_bDestroyed);
			s_aBehaviours.RemoveAll(b => { if (!b.m_bDestroyed) return false; s_aBehaviourSet.Remove(b); return true; });
			while (s_aPendingLevels.Count > 0)
			{
				var (name, additive, op) = s_aPendingLevels[0];
				s_aPendingLevels.RemoveAt(0);
				if (!additive) foreach (GameObject g in RootObjects()) if (!g.m_bDontDestroy) g.DestroyNow();
				try { SceneBuilder?.Invoke(name); } catch (Exception e) { Debug.LogException(e); }
				op.m_bDone = true;
			}
			// OnApplicationQuit is sent once, but frames keep running until the host stops calling
			// Step; in Unity the player closes after quitting.
			if (QuitRequested && !s_bQuitSent) { s_bQuitSent = true; SendToAll("OnApplicationQuit"); }
		}

		/// Runs frames until that much game time has passed.
		public static void Run(float seconds)
		{
			float end = Time.time + seconds - 1e-4f;
			do Step(); while (Time.time < end);
		}

		/// Sends OnApplicationPause(paused) to every behaviour, as Unity does when the app goes to the background.
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

		static void SendToAll(string method, params object[] args)
		{
			foreach (Behaviour b in s_aBehaviours.ToArray())
			{
				if (b.m_bDestroyed || !b.m_bAwoken) continue;
				MethodInfo m = FindMethod(b.GetType(), method, args.Length);
				if (m != null) Invoke(b, m, args.Length == 0 ? null : args);
			}
		}

		/// Destroys everything and clears all pending work and time, for a fresh game in the same process.
		public static void Reset()
		{
			foreach (GameObject g in RootObjects()) g.DestroyNow();
			s_aObjects.Clear(); s_aObjectSet.Clear(); s_aBehaviours.Clear(); s_aBehaviourSet.Clear();
			s_aDestroyQueue.Clear(); s_aTimedDestroy.Clear(); s_aCoroutines.Clear(); s_aInvokes.Clear(); s_aPendingLevels.Clear();
			QuitRequested = false; s_bQuitSent = false; OpenedURLs.Clear();
			Time.Reset(); Input.Reset(); Resources.Reset(); Application.Reset();
		}

		static void StartIfNeeded(Behaviour b) { if (!b.m_bStarted) { b.m_bStarted = true; Call(b, "Start"); } }

		static readonly Dictionary<(Type, string, int), MethodInfo> s_aMethods = new Dictionary<(Type, string, int), MethodInfo>();
		/// The instance method of that name and parameter count, of any visibility, walking base classes.
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (s_aMethods.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.ContainsGenericParameters) { found = m; break; }
				if (found != null) break;
			}
			return s_aMethods[(type, name, args)] = found;
		}

		/// Calls a parameterless callback by name; an IEnumerator result runs as a coroutine.
		internal static void Call(Object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			if (m != null) Invoke(target, m, null);
		}

		internal static object Invoke(Object target, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(target, args);
				// Any called method that returns IEnumerator is started as a coroutine here, Awake
				// and Update included; Unity does this for Start but not for Awake or Update.
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		/// A type by name from any loaded assembly (for AddComponent/GetComponent by string).
		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}
	}
}
