// Stand-in for the F.O.X (Force Operation X) ad-tracking plugin: records the calls, sends nothing.
using System.Collections.Generic;

public static class FoxPlugin
{
	/// <summary>Each call made, as "name" or "name:argument", in order.</summary>
	public static List<string> m_aCalls = new List<string>();

	public static void sendConversion(string url) { m_aCalls.Add("sendConversion:" + url); }

	public static void sendStartSession() { m_aCalls.Add("sendStartSession"); }

	public static void sendLtv(int id) { m_aCalls.Add("sendLtv:" + id); }
}
