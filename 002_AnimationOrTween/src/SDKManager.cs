/*
 * Starts the FOX and GrowthPush plugins at most once each, with a flag per plugin; the push-switch
 * setting is ignored until GrowthPush has started.
 */
using UnityEngine;

public class SDKManager : SingletonMonoBehaviour<SDKManager>
{
	protected bool m_bInitializeGrowthPush;
	protected bool m_bInitializeFOX;

	public void InitializeFOX()
	{
		if(m_bInitializeFOX)
			return;

		FoxPlugin.sendConversion( NetworkManager.GetURLScheme() );
		FoxPlugin.sendStartSession();
		Debug.Log("url scheme = " + NetworkManager.GetURLScheme());

		m_bInitializeFOX = true;
		Debug.Log("Initialize F.O.X");
	}

	public void InitializeGrowthPush()
	{
		if(m_bInitializeGrowthPush)
			return;

		GrowthPush.TrackEvent("Launch");
		GrowthPush.SetDeviceTags();
		GrowthPush.ClearBadge();

		m_bInitializeGrowthPush = true;
		Debug.Log("Initialize Growth Push");
	}

	// Setting
	public void SetGrowthPushEnable(bool pushon)
	{
		// Before InitializeGrowthPush runs, the setting is dropped, not queued.
		if(!m_bInitializeGrowthPush)
			return;

		// true sets tag PushSwitch to "ON", false to "OFF".
		GrowthPush.SetTag("PushSwitch", (pushon ? "ON" : "OFF") );
	}
}
