// Stand-in for UnityEngine's Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Only isDone is kept here; Unity's AsyncOperation also offers progress, priority,
	/// allowSceneActivation and a completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_bDone;
		public bool isDone { get { return m_bDone; } }
	}

	/// A running coroutine: a stack of enumerators and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal bool m_bDone;
		internal bool m_bEndOfFrame;
		readonly Stack<IEnumerator> m_aStack = new Stack<IEnumerator>();
		object m_Wait;
		int m_iYieldFrame;
		float m_fUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator root) { m_Owner = owner; m_aStack.Push(root); }

		internal void Stop() { m_bDone = true; m_aStack.Clear(); m_Wait = null; }

		/// True when what the coroutine waits for is over.
		internal bool Ready(bool endOfFrame)
		{
			if (m_bDone) return false;
			if (m_bEndOfFrame != endOfFrame || (!endOfFrame && m_iYieldFrame >= Time.frameCount)) return false;
			if (m_Wait == null) return true;
			if (m_Wait is WaitForSeconds) return Time.time >= m_fUntil - 1e-5f;
			if (m_Wait is Coroutine c) return c.m_bDone;
			PropertyInfo p = m_Wait.GetType().GetProperty("isDone");
			if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(m_Wait);
			return true;
		}

		/// Runs the coroutine until its next wait; nested enumerators run in place.
		internal void Resume()
		{
			m_Wait = null; m_bEndOfFrame = false; m_iYieldFrame = Time.frameCount;
			while (!m_bDone && m_aStack.Count > 0)
			{
				IEnumerator top = m_aStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (m_bDone) return;
				if (!more) { m_aStack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { m_aStack.Push(nested); continue; }
				if (y is WaitForSeconds w) m_fUntil = Time.time + w.m_fSeconds;
				if (y is WaitForEndOfFrame) m_bEndOfFrame = true;
				else if (y is Coroutine c && c.m_bDone) continue;
				else m_Wait = y;
				return;
			}
			m_bDone = true;
			foreach (Coroutine w in EngineLoop.s_aCoroutines.ToArray()) if (w.m_Wait == this && !w.m_bDone) w.Resume();
		}
	}
}
