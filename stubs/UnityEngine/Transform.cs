// Stand-in for UnityEngine.Transform: position, rotation, scale and the parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_aChildren = new List<Transform>();

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z); }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { return m_Parent == null ? localScale : Mul(m_Parent.lossyScale, localScale); } }
		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }

		/// <summary>
		/// These are internal here, while Unity's TransformPoint, InverseTransformPoint and
		/// lossyScale are public.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Mul(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0f || d.y != 0f || d.z != 0f) rotation = Quaternion.LookRotation(d, new Vector3(0f, 1f, 0f));
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_aChildren.Count; } }
		/// The child at that index; on a placeholder prefab the missing children up to it are created, named by number from 1.
		public Transform GetChild(int index)
		{
			// Unity throws for an index past the last child. Here a placeholder prefab creates the
			// missing children instead, and any other transform fails on the list index.
			for (int i = m_aChildren.Count; i <= index && m_GameObject.m_bPlaceholder; i++) Find((i + 1).ToString());
			return m_aChildren[index];
		}
		internal bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return m_aChildren.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent || (p != null && p.IsChildOf(this))) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			m_Parent?.m_aChildren.Remove(this);
			m_Parent = p;
			p?.m_aChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				localScale = p == null ? scale : Div(scale, p.lossyScale);
			}
			GameObject go = m_GameObject;
			bool inScene = p == null ? go.m_bInScene : p.m_GameObject.m_bInScene;
			foreach (Transform t in Walk(true))
			{
				if (inScene && !t.m_GameObject.m_bInScene) EngineLoop.Register(t.m_GameObject);
				t.m_GameObject.m_bInScene = inScene;
			}
			go.RefreshTree();
		}

		/// The child at a path ("a/b/c"); on a placeholder prefab a missing path is created.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string seg in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_aChildren) if (c.name == seg && !IsNull(c)) { next = c; break; }
				if (next == null)
				{
					// Unity's Find returns null for any missing path. This stub builds the path
					// instead, and only under a placeholder.
					if (!m_GameObject.m_bPlaceholder) return null;
					var go = new GameObject(seg, false) { m_bPlaceholder = true };
					go.m_bInScene = t.m_GameObject.m_bInScene;
					go.layer = t.m_GameObject.layer;
					next = go.transform;
					next.m_Parent = t; t.m_aChildren.Add(next);
					if (go.m_bInScene) EngineLoop.Register(go);
					go.RefreshTree();
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// This transform and every descendant, depth first.
		internal IEnumerable<Transform> Walk(bool self)
		{
			if (self) yield return this;
			foreach (Transform c in m_aChildren.ToArray()) foreach (Transform d in c.Walk(true)) yield return d;
		}
	}
}
