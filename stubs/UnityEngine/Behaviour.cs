// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_bEnabled = true, m_bAwoken, m_bStarted, m_bOnEnabled;

		public bool enabled { get { return m_bEnabled; } set { if (m_bEnabled == value) return; m_bEnabled = value; Refresh(); } }
		internal bool isActiveAndEnabled { get { return m_bEnabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }

		/// Brings the lifecycle (Awake, OnEnable, OnDisable) in line with the object's state.
		internal void Refresh()
		{
			if (m_bDestroyed || m_GameObject == null) return;
			bool live = m_GameObject.m_bInScene && m_GameObject.activeInHierarchy;
			if (live)
			{
				if (!m_bAwoken) { m_bAwoken = true; EngineLoop.Call(this, "Awake"); if (m_bDestroyed || !m_GameObject.activeInHierarchy) return; }
				if (m_bEnabled && !m_bOnEnabled) { m_bOnEnabled = true; EngineLoop.Register(this); EngineLoop.Call(this, "OnEnable"); }
				else if (!m_bEnabled && m_bOnEnabled) { m_bOnEnabled = false; EngineLoop.Call(this, "OnDisable"); }
			}
			else Deactivate(false);
		}

		/// Object deactivated or destroyed: OnDisable, coroutines stop; OnDestroy when destroyed.
		internal void Deactivate(bool destroy)
		{
			if (m_bOnEnabled) { m_bOnEnabled = false; EngineLoop.Call(this, "OnDisable"); }
			if (this is MonoBehaviour mb) mb.StopAllCoroutines();
			if (destroy)
			{
				if (this is MonoBehaviour mb2) mb2.CancelInvoke();
				if (m_bAwoken) EngineLoop.Call(this, "OnDestroy");
			}
		}
	}
}
