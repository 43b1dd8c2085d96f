// Stand-in for NGUI's EventDelegate: a callback kept in lists and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback m_Callback;

	public EventDelegate(Callback call) { m_Callback = call; }

	/// <summary>Calls the callback.</summary>
	public void Execute() { if (m_Callback != null) m_Callback(); }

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

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i) {
			if (list[i] != null && list[i].m_Callback != null && list[i].m_Callback == callback) { list.RemoveAt(i); return true; }
		}
		return false;
	}
}
