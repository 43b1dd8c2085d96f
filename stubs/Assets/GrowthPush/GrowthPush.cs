// Stand-in for the Growth Push notification plugin: records the calls, sends nothing.
using System.Collections.Generic;

public static class GrowthPush
{
	/// <summary>Each call made, as "name" or "name:arguments", in order.</summary>
	public static List<string> m_aCalls = new List<string>();

	public static void TrackEvent(string name) { m_aCalls.Add("TrackEvent:" + name); }

	public static void SetDeviceTags() { m_aCalls.Add("SetDeviceTags"); }

	public static void ClearBadge() { m_aCalls.Add("ClearBadge"); }

	public static void SetTag(string name, string value) { m_aCalls.Add("SetTag:" + name + "=" + value); }
}
