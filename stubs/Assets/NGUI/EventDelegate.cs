// Stand-in for NGUI's EventDelegate: a callback (or target + method name) kept in lists and run by Execute.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback m_Callback;

	public EventDelegate(Callback call) { m_Callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	/// <summary>Calls the callback, or the parameterless method named on the target (private ones too).</summary>
	public bool Execute()
	{
		if (m_Callback != null) { m_Callback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
			MethodInfo mi = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (mi != null) { mi.Invoke(target, null); return true; }
		}
		return false;
	}

	/// <summary>Runs every delegate of the list as it was at the call; the callbacks may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}

	/// <summary>Replaces the whole list with the one callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Appends the callback unless the list already holds it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.m_Callback != null && d.m_Callback == callback) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i) {
			if (list[i] != null && list[i].m_Callback != null && list[i].m_Callback == callback) { list.RemoveAt(i); return true; }
		}
		return false;
	}
}
