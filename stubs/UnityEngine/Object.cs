// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's "fake null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Engine objects compare equal to null once they are destroyed. Instantiate copies a
	/// GameObject's whole hierarchy, points references to objects inside the original at their
	/// copies, and registers every copied object with EngineLoop.
	/// </summary>
	public class Object
	{
		static int s_iNextId;
		string m_strName;
		internal bool m_bDestroyed;
		internal float m_fDestroyAt = -1f;
		readonly int m_iId = ++s_iNextId;

		public virtual string name { get { return m_strName; } set { m_strName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return o is null || o.m_bDestroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o is null && IsNull(this); }
		public override int GetHashCode() { return m_iId; }

		/// Destroys at the end of the frame (or after t seconds of game time).
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) EngineLoop.s_aDestroyQueue.Add(obj);
			else { obj.m_fDestroyAt = Time.time + t; EngineLoop.s_aTimedDestroy.Add(obj); }
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) obj.DestroyNow(); }
		internal virtual void DestroyNow() { m_bDestroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The object's root is marked whatever the object is, unlike Unity, which accepts only
			// root objects and warns on any other.
			if (go != null) go.transform.root.gameObject.m_bDontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) { foreach (Object o in FindAll(type)) return o; return null; }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(FindAll(type)).ToArray(); }
		static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_aComponents.ToArray()) if (type.IsInstanceOfType(c) && !IsNull(c)) yield return c;
			}
		}

		/// Copies the object; for a GameObject or component, its whole hierarchy, into the scene.
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, original.GetType(), null);
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.m_bPlaceholder = src.m_bPlaceholder;
			foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map);
			foreach (Transform t in copy.transform.Walk(true)) { t.gameObject.m_bInScene = true; EngineLoop.Register(t.gameObject); }
			copy.RefreshTree();
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false);
			go.m_bActiveSelf = src.m_bActiveSelf; go.tag = src.tag; go.layer = src.layer; go.m_bPlaceholder = src.m_bPlaceholder;
			map[src] = go; map[src.transform] = go.transform;
			Transform t = go.transform, st = src.transform;
			t.m_Parent = parent; if (parent != null) parent.m_aChildren.Add(t);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.m_aComponents)
			{
				if (c is Transform || IsNull(c)) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).m_bEnabled = b.m_bEnabled;
				go.m_aComponents.Add(nc);
				map[c] = nc;
			}
			foreach (Transform ch in st.m_aChildren.ToArray()) CopyTree(ch.gameObject, t, map);
			return go;
		}

		static bool IsEngineType(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject); }

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
			{
				bool own = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (map == null || v == null) return v;
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : v;
			if (v is Array a && IsObjectType(a.GetType().GetElementType()))
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>) && IsObjectType(vt.GetGenericArguments()[0]))
			{
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) nl.Add(Remap(e, map));
				return nl;
			}
			// Fields holding other reference types, such as a List<int> or a plain class, stay
			// shared between the clone and the original, unlike Unity, which serializes them into
			// new copies.
			return v;
		}
		static bool IsObjectType(Type t) { return typeof(Object).IsAssignableFrom(t); }
	}
}
