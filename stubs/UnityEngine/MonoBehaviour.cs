// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts, with coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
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
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
		}
		public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.s_aCoroutines) if (c.m_Owner == this) c.Stop(); }

		public void Invoke(string methodName, float time) { EngineLoop.s_aInvokes.Add(new EngineLoop.Invocation { m_Owner = this, m_strMethod = methodName, m_fAt = Time.time + time }); }
		public void CancelInvoke() { EngineLoop.s_aInvokes.RemoveAll(i => i.m_Owner == this); }
		public void CancelInvoke(string methodName) { EngineLoop.s_aInvokes.RemoveAll(i => i.m_Owner == this && i.m_strMethod == methodName); }
	}
}
