// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts, with coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Coroutines and Invoke calls go into EngineLoop lists tagged with their owner, and
	/// StartCoroutine runs the first step at once.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_bDestroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			EngineLoop.s_aCoroutines.Add(co);
			co.Resume();
			return co;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.s_aCoroutines) if (c.m_Owner == this) c.Stop(); }

		public void Invoke(string methodName, float time) { EngineLoop.s_aInvokes.Add(new EngineLoop.Invocation { m_Owner = this, m_strMethod = methodName, m_fAt = Time.time + time }); }
		public void CancelInvoke() { EngineLoop.s_aInvokes.RemoveAll(i => i.m_Owner == this); }
	}
}
