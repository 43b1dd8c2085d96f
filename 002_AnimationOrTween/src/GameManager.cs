/*
 * Tracks a cheat bitmask and sets up the game's other singleton managers. Awake marks the device
 * bit, creates the managers in a fixed order, then loads saved options and applies them to sound
 * volumes, tap timing and the push setting. Every frame, Update marks the memory bit when
 * EntangledInt validation fails and sends a cheat report through NetworkManager whenever the mask
 * differs from the last value sent. CheatCheck re-runs both checks and zeroes the last-sent value,
 * so the next Update reports again if any bit is set.
 */
using System;
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
	private const int CHEAT_GUILTY_DEVICE = 1;

	private const int CHEAT_MEMORY_HACK = 2;

	protected EntangledInt m_iCheatOld = new EntangledInt();

	protected EntangledInt m_iCheat = new EntangledInt();

	protected static bool m_bInitializeGrowthPush;

	protected static bool m_bInitializeFOX;

	public string GetCheat()
	{
		// The mask is shown in binary: device bit only gives "1", memory bit only gives "10", both
		// give "11", none gives "0".
		return Convert.ToString(m_iCheat.Value, 2);
	}

	protected override void Awake()
	{
		base.Awake();
		if (!NativePlugin.IsInnocentDevice())
		{
			m_iCheat.Value |= 1;
		}
		// UserDataManager and SoundManager must exist before the option loading and volume calls
		// below, which use their instances.
		SingletonMonoBehaviour<NetworkManager>.CreateInstance();
		SingletonMonoBehaviour<ResourceManager>.CreateInstance();
		SingletonMonoBehaviour<GlobalInterface>.CreateInstance();
		SingletonMonoBehaviour<FontManager>.CreateInstance();
		SingletonMonoBehaviour<ParameterManager>.CreateInstance();
		SingletonMonoBehaviour<UserDataManager>.CreateInstance();
		SingletonMonoBehaviour<SoundManager>.CreateInstance();
		SingletonMonoBehaviour<UIManager>.CreateInstance();
		SingletonMonoBehaviour<CacheManager>.CreateInstance();
		SingletonMonoBehaviour<SDKManager>.CreateInstance();
		SingletonMonoBehaviour<UserDataManager>.Instance.LoadOptionData();
		SingletonMonoBehaviour<UserDataManager>.Instance.LoadFirstDialogData();
		UserDataStructures.Option option = UserDataManager.GetOption();
		SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolumeRate(option.m_fBGMVolume);
		SingletonMonoBehaviour<SoundManager>.Instance.SetLoopBGMVolumeRate(option.m_fBGMVolume);
		SingletonMonoBehaviour<SoundManager>.Instance.SetMusicVolumeRate(option.m_fBGMVolume);
		SingletonMonoBehaviour<SoundManager>.Instance.SetSEVolumeRate(option.m_fSEVolume);
		SingletonMonoBehaviour<SoundManager>.Instance.SetLoopSEVolumeRate(option.m_fSEVolume);
		SingletonMonoBehaviour<SoundManager>.Instance.SetForceSEVolumeRate(option.m_fSEVolume);
		// Each option step adds 0.03 s to every tap check time, e.g. m_iButtonTiming 2 shifts
		// judgement windows 0.06 s later through LevelManager.GetTapCheckTime.
		LevelManager.SetCorrectTime((float)option.m_iButtonTiming * 0.03f);
		SingletonMonoBehaviour<SDKManager>.Instance.SetGrowthPushEnable(option.m_bPush);
		// The scene is expected to hold an active object named Debug, which is removed at startup.
		GameObject obj = GameObject.Find("Debug").gameObject;
		UnityEngine.Object.Destroy(obj);
		Input.multiTouchEnabled = true;
	}

	private void Update()
	{
		if (Time.frameCount % 30 == 0)
		{
			GC.Collect();
		}
		if (!EntangledInt.m_bValidate)
		{
			m_iCheat.Value |= 2;
		}
		// Updating the old value after the request means one report is sent per change of the
		// mask, not one per frame.
		if (m_iCheatOld.Value != m_iCheat.Value)
		{
			NetworkElement netelm = SingletonMonoBehaviour<NetworkManager>.Instance.gameObject.AddComponent<NetworkElement_cheat_send>();
			SingletonMonoBehaviour<NetworkManager>.Instance.Request(netelm, null, -1L);
			m_iCheatOld.Value = m_iCheat.Value;
		}
	}

	public void CheatCheck()
	{
		if (!NativePlugin.IsInnocentDevice())
		{
			m_iCheat.Value |= 1;
		}
		if (!EntangledInt.m_bValidate)
		{
			m_iCheat.Value |= 2;
		}
		// With the last-sent value at 0, the next Update sends a report whenever any cheat bit is
		// set.
		m_iCheatOld.Value = 0;
	}
}
