// Stand-in for UnityEngine.GameObject: a named node of the scene holding components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_aComponents = new List<Component>();
		internal bool m_bActiveSelf = true, m_bInScene, m_bPlaceholder, m_bDontDestroy, m_bWasLive;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_aComponents.Add(m_Transform);
			m_bInScene = inScene;
			if (inScene) EngineLoop.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity reports an error when a tag that is not
		/// defined in the project is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is accepted here; Unity only allows layers 0 to 31 and reports an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy { get { return m_bActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); } }
		public void SetActive(bool value) { if (m_bActiveSelf == value || m_bDestroyed) return; m_bActiveSelf = value; RefreshTree(); }

		/// Runs the lifecycle of every behaviour in this subtree after a change of activity, scene or parent.
		internal void RefreshTree()
		{
			foreach (Transform t in m_Transform.Walk(true))
			{
				if (t.m_GameObject.m_bDestroyed) continue;
				t.m_GameObject.m_bWasLive |= t.m_GameObject.m_bInScene && t.m_GameObject.activeInHierarchy;
				foreach (Component c in t.m_GameObject.m_aComponents.ToArray()) if (c is Behaviour b) b.Refresh();
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			// Unity's serializer leaves no serialized array or list null.
			foreach (var f in componentType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			m_aComponents.Add(c);
			if (c is Behaviour b) b.Refresh();
			// A placeholder instance that has been live held this component since Instantiate, where Unity ran its Awake.
			if (c is Behaviour pb && m_bPlaceholder && m_bWasLive && !pb.m_bAwoken) { pb.m_bAwoken = true; EngineLoop.Call(pb, "Awake"); }
			return c;
		}
		public Component AddComponent(string className) { Type t = EngineLoop.FindType(className); return t == null ? null : AddComponent(t); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_aComponents) if (type.IsInstanceOfType(c) && !IsNull(c)) return c;
			// An abstract kind (a UITweener) materializes as its first concrete kind by name.
			if (m_bPlaceholder && type.IsAbstract) type = type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).OrderBy(t => t.Name).FirstOrDefault() ?? type;
			// On a placeholder a missing component is added and returned; in Unity GetComponent
			// never adds a component and gives null when none is found.
			if (m_bPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
			return null;
		}
		public Component GetComponent(string type) { Type t = EngineLoop.FindType(type); return t == null ? null : GetComponent(t); }
		public T[] GetComponents<T>() { return Collect<T>(false, false, false); }
		public Component[] GetComponents(Type type) { return Array.ConvertAll(Collect<object>(false, false, false, type), o => (Component)o); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		/// On a placeholder a miss adds the component to this object, as GetComponent does.
		public Component GetComponentInChildren(Type type) { object[] a = Collect<object>(true, false, true, type); return a.Length > 0 ? (Component)a[0] : m_bPlaceholder && activeInHierarchy ? GetComponent(type) : null; }
		/// On a placeholder a search that finds none materializes one on this object, as GetComponent does.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			Component[] a = Array.ConvertAll(Collect<object>(true, includeInactive, false, type), o => (Component)o);
			Component made = a.Length == 0 && m_bPlaceholder && activeInHierarchy ? GetComponent(type) : null;
			return made != null ? new[] { made } : a;
		}

		T[] Collect<T>(bool children, bool includeInactive, bool first, Type type = null)
		{
			type = type ?? typeof(T);
			var list = new List<T>();
			foreach (Transform t in children ? m_Transform.Walk(true) : new[] { m_Transform })
			{
				if (children && !includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_GameObject.m_aComponents)
					if (type.IsInstanceOfType(c) && !IsNull(c)) { list.Add((T)(object)c); if (first) return list.ToArray(); }
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// Calls methodName (no argument or the one given) on every MonoBehaviour of an active object.
		bool Deliver(string methodName, object value)
		{
			if (m_bDestroyed || !activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in m_aComponents.ToArray())
			{
				if (!(c is MonoBehaviour) || IsNull(c)) continue;
				MethodInfo m = EngineLoop.FindMethod(c.GetType(), methodName, value == null ? 0 : 1) ?? EngineLoop.FindMethod(c.GetType(), methodName, value == null ? 1 : 0);
				if (m == null) continue;
				got = true;
				EngineLoop.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			return got;
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string[] segs = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != segs[segs.Length - 1]) continue;
				Transform t = go.m_Transform;
				int i = segs.Length - 1;
				while (i > 0 && t.m_Parent != null && t.m_Parent.name == segs[i - 1]) { t = t.m_Parent; i--; }
				if (i == 0 && (!rooted || t.m_Parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		/// <summary>
		/// A tag that is not defined gives an empty array here; Unity throws a UnityException for
		/// an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.SceneObjects()) if (go.activeInHierarchy && go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		internal override void DestroyNow()
		{
			if (m_bDestroyed) return;
			foreach (Transform ch in m_Transform.m_aChildren.ToArray()) ch.m_GameObject.DestroyNow();
			foreach (Component c in m_aComponents.ToArray()) if (c is Behaviour b) b.Deactivate(true);
			foreach (Component c in m_aComponents) c.m_bDestroyed = true;
			m_bDestroyed = true;
			m_Transform.m_Parent?.m_aChildren.Remove(m_Transform);
			EngineLoop.Unregister(this);
		}
	}
}
