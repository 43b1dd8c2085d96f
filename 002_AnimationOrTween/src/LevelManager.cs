/*
 * Loads a sequence of level files and plays their phrases one at a time, each with its own music
 * cue. Initialize must finish, as a coroutine, before Play, and it clears the callback list, so
 * callbacks must be added after it. While a phrase plays, Run fires every callback when a tap
 * check's navi lead time, its exact time or its miss deadline is reached. NextPhrase steps through
 * phrases and then levels. Judge grades a tap by which window around the check time it falls in.
 * All check times are shifted by the static correct time set from options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : BaseMonoBehaviour
{
	public enum eCallback
	{
		TAP,
		NAVI,
		MISS
	}

	public enum eCallbackArgs
	{
		TYPE,
		PHRASE,
		TAPCHECK,
		TAPCHECK_RELEASE,
		NUM
	}

	public enum eJudge
	{
		NONE = -1,
		MISS,
		BAD,
		GOOD,
		PERFECT,
		NUM
	}

	public static int DEFAULT_BPM = 120;

	public static int INTRO_BGM_NUM = 2;

	protected static float m_fCorrectTime;

	private Level[] m_aLevel;

	private string[] m_aFileName;

	private Level m_Level;

	private int m_iLevelIndex;

	private Phrase m_Phrase;

	private int m_iPhraseIndex;

	private float m_fStartTime;

	private float m_fPlayTime;

	private List<Phrase.TapCheck> m_TapCheckList;

	private List<Phrase.TapCheck> m_NaviCheckList;

	private List<Phrase.TapCheck> m_MissCheckList;

	private ArrayList m_aCallback = new ArrayList();

	private string m_strNumberBGM;

	private string m_strPreludeBGM;

	private string m_strEndingBGM;

	private float m_fPerfectUpTime;

	private bool m_bIsPlaying;

	private string[] m_astrIntroBGM = new string[INTRO_BGM_NUM];

	public static void SetCorrectTime(float f)
	{
		m_fCorrectTime = f;
	}

	public void SetPerfectUpTime(float f)
	{
		m_fPerfectUpTime = f;
	}

	public Phrase GetPhrase()
	{
		return m_Phrase;
	}

	public string GetNumberBGM()
	{
		return m_strNumberBGM;
	}

	public string GetPreludeBGM()
	{
		return m_strPreludeBGM;
	}

	public string GetEndingBGM()
	{
		return m_strEndingBGM;
	}

	public bool IsPlaying()
	{
		return m_bIsPlaying;
	}

	public void SetLevelIndex(int index)
	{
		// An index at or past the array length, or any call before Initialize, leaves the current
		// level unchanged.
		if (m_aLevel != null && m_aLevel.Length > index)
		{
			m_iLevelIndex = index;
			m_Level = m_aLevel[index];
		}
	}

	public int GetLevelIndex()
	{
		return m_iLevelIndex;
	}

	public void SetPhraseIndex(int index)
	{
		m_iPhraseIndex = index;
	}

	public int GetPhraseIndex()
	{
		return m_iPhraseIndex;
	}

	public IEnumerator Initialize(string[] filename)
	{
		if (filename != null && filename.Length > 0)
		{
			m_aLevel = new Level[filename.Length];
			m_aFileName = filename;
			for (int i = 0; i < filename.Length; i++)
			{
				// Empty names leave a null slot in m_aLevel; NextPhrase later skips such slots.
				if (filename[i] == string.Empty)
				{
					continue;
				}
				yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadLevelData(filename[i], delegate(Level ret)
				{
					m_aLevel[i] = ret;
				}));
				// A failed load stops initialization here, so later files stay unloaded and the
				// BGM names and current level are not set.
				if (m_aLevel[i] == null)
				{
					Debug.LogError(filename[i] + " is not found.");
					yield break;
				}
			}
			// BGM names come from the first file's text before '_': for "bgm01_easy" they are
			// "bgm01", "bgm01_pre", "bgm01_end", "bgm01_int001" and "bgm01_int002".
			string[] split = filename[0].Split('_');
			if (split.Length > 0)
			{
				m_strNumberBGM = split[0];
				m_strPreludeBGM = split[0] + "_pre";
				m_strEndingBGM = split[0] + "_end";
				for (int j = 0; j < m_astrIntroBGM.Length; j++)
				{
					string number = $"{j + 1:000}";
					m_astrIntroBGM[j] = split[0] + "_int" + number;
				}
			}
			m_Level = m_aLevel[0];
			Debug.Log(m_aFileName[0]);
			m_aCallback.Clear();
		}
	}

	public void Play()
	{
		if (m_Level == null)
		{
			Debug.LogError("Level is null.");
		}
		else if (m_Level.phraseData.Count > 0 && !IsEnd())
		{
			Phrase phrase = m_Level.phraseData[m_iPhraseIndex];
			if (phrase == null)
			{
				Debug.LogError("m_iPhraseIndex = " + m_iPhraseIndex + " is null.");
				return;
			}
			m_Phrase = phrase;
			// Play time is measured from this moment; RunPause moves it forward by each paused
			// frame's delta so paused time is not counted.
			m_fStartTime = Time.time;
			m_TapCheckList = m_Phrase.GetTapCheckList();
			m_NaviCheckList = m_Phrase.GetTapCheckList();
			m_MissCheckList = m_Phrase.GetTapCheckList();
			CriAtomAcfInfo.AcbInfo acbInfo = CriAtomAcfInfo.acfInfo.acbInfoList[m_Phrase.cueSheetID];
			// The cue is looked up by the phrase's cueSheetID and cueID in the CRI Atom config.
			SingletonMonoBehaviour<SoundManager>.Instance.PlayMusic(acbInfo.name, acbInfo.cueInfoList[m_Phrase.cueID].name, SoundManager.VOLUME_DEFAULT, true, true);
			m_bIsPlaying = true;
		}
	}

	/// <summary>
	/// Plays the current phrase's music only; unlike Play it leaves the timer, the check lists and
	/// the playing flag untouched.
	/// </summary>
	public void PlayMusic()
	{
		if (m_Level == null)
		{
			Debug.LogError("Level is null.");
		}
		else if (m_Level.phraseData.Count > 0 && !IsEnd())
		{
			Phrase phrase = m_Level.phraseData[m_iPhraseIndex];
			if (phrase == null)
			{
				Debug.LogError("m_iPhraseIndex = " + m_iPhraseIndex + " is null.");
				return;
			}
			m_Phrase = phrase;
			CriAtomAcfInfo.AcbInfo acbInfo = CriAtomAcfInfo.acfInfo.acbInfoList[m_Phrase.cueSheetID];
			SingletonMonoBehaviour<SoundManager>.Instance.PlayMusic(acbInfo.name, acbInfo.cueInfoList[m_Phrase.cueID].name, SoundManager.VOLUME_DEFAULT, true, true);
		}
	}

	public void Cancel()
	{
		if (IsPlaying())
		{
			m_bIsPlaying = false;
		}
	}

	protected static float GetTapCheckTime(Phrase.TapCheck check)
	{
		return check.time + m_fCorrectTime;
	}

	protected override void Run()
	{
		if (!IsPlaying())
		{
			return;
		}
		// Each loop below fires only for checks whose isTap flag is still false and then sets it,
		// so a given TapCheck object is reported at most once by a loop. Callbacks receive { event
		// type, phrase, check, next release check }.
		m_fPlayTime = Time.time - m_fStartTime;
		foreach (Phrase.TapCheck navi in m_NaviCheckList)
		{
			// Navi fires m_NaviPrematureTime ahead of the corrected check time.
			if (!(m_fPlayTime < GetTapCheckTime(navi) - BalanceAdjustingManager.Level.m_NaviPrematureTime) && !navi.isTap)
			{
				Phrase.TapCheck naviRelease = m_Phrase.GetNextRelease(navi);
				for (int j = 0; j < m_aCallback.Count; j++)
				{
					Callback naviCallback = (Callback)m_aCallback[j];
					object[] naviParam = new object[4]
					{
						eCallback.NAVI,
						m_Phrase,
						navi,
						naviRelease
					};
					StartCoroutine(naviCallback.Callback_Execute(naviParam));
				}
				navi.isTap = true;
			}
		}
		foreach (Phrase.TapCheck tap in m_TapCheckList)
		{
			if (!(m_fPlayTime < GetTapCheckTime(tap)) && !tap.isTap)
			{
				Phrase.TapCheck tapRelease = m_Phrase.GetNextRelease(tap);
				for (int i = 0; i < m_aCallback.Count; i++)
				{
					Callback tapCallback = (Callback)m_aCallback[i];
					object[] tapParam = new object[4]
					{
						eCallback.TAP,
						m_Phrase,
						tap,
						tapRelease
					};
					StartCoroutine(tapCallback.Callback_Execute(tapParam));
				}
				tap.isTap = true;
			}
		}
		foreach (Phrase.TapCheck miss in m_MissCheckList)
		{
			Phrase.TapCheck missRelease = m_Phrase.GetNextRelease(miss);
			// The miss deadline is the corrected check time plus the bad, good and perfect widths;
			// e.g. time 1.0, correct 0, widths 0.1, 0.1 and 0.05 give 1.25 s.
			if (!(m_fPlayTime < GetTapCheckTime(miss) + BalanceAdjustingManager.Level.m_BadTime + BalanceAdjustingManager.Level.m_GoodTime + BalanceAdjustingManager.Level.m_PerfectTime) && !miss.isTap)
			{
				for (int n = 0; n < m_aCallback.Count; n++)
				{
					Callback missCallback = (Callback)m_aCallback[n];
					object[] missParam = new object[4]
					{
						eCallback.MISS,
						m_Phrase,
						miss,
						missRelease
					};
					StartCoroutine(missCallback.Callback_Execute(missParam));
				}
				miss.isTap = true;
			}
		}
		// Once the phrase's play time is reached, Run returns early, so checks not yet due are
		// never reported.
		if (m_Phrase.playTime <= m_fPlayTime)
		{
			m_bIsPlaying = false;
		}
	}

	protected override void RunPause()
	{
		m_fStartTime += Time.deltaTime;
	}

	public void ResetPhrase()
	{
		m_iPhraseIndex = 0;
	}

	public bool NextPhrase()
	{
		bool result = false;
		// Past the last phrase, the level advances if one remains and the phrase resets to 0; on
		// the last level, play restarts at phrase 0 of the same level. Either way the result is
		// true. E.g. 3 phrases at index 2 gives index 3, IsEnd is true, the next level is selected
		// and the index becomes 0.
		m_iPhraseIndex++;
		if (IsEnd())
		{
			if (m_iLevelIndex + 1 < m_aLevel.Length)
			{
				m_iLevelIndex++;
				if (m_aLevel[m_iLevelIndex] != null)
				{
					m_Level = m_aLevel[m_iLevelIndex];
					Debug.Log(m_aFileName[m_iLevelIndex]);
				}
			}
			ResetPhrase();
			result = true;
		}
		return result;
	}

	public eJudge Judge(Phrase.TapCheck tapcheck)
	{
		return Judge(tapcheck, m_fPlayTime, m_fPerfectUpTime);
	}

	/// <summary>
	/// The windows run in order from the check time minus m_NaviPrematureTime: BAD, GOOD, PERFECT,
	/// PERFECT, GOOD, BAD, then MISS. E.g. time 1.0, correct 0, premature 0.2, bad 0.1, good 0.1,
	/// perfect 0.05 and no bonus give BAD 0.8–0.9, GOOD 0.9–1.0, PERFECT 1.0–1.1, GOOD 1.1–1.2, BAD
	/// 1.2–1.3. fPerfectUpTime widens each PERFECT window and narrows each BAD window by the same
	/// amount, so the total span stays the same.
	/// </summary>
	public static eJudge Judge(Phrase.TapCheck tapcheck, float fPlayTime, float fPerfectUpTime = 0f)
	{
		float tapCheckTime = GetTapCheckTime(tapcheck);
		tapCheckTime -= BalanceAdjustingManager.Level.m_NaviPrematureTime;
		if (fPlayTime < tapCheckTime)
		{
			return eJudge.MISS;
		}
		float badTime = BalanceAdjustingManager.Level.m_BadTime - fPerfectUpTime;
		if (tapCheckTime <= fPlayTime && fPlayTime <= tapCheckTime + badTime)
		{
			return eJudge.BAD;
		}
		tapCheckTime += badTime;
		float goodTime = BalanceAdjustingManager.Level.m_GoodTime;
		if (tapCheckTime <= fPlayTime && fPlayTime <= tapCheckTime + goodTime)
		{
			return eJudge.GOOD;
		}
		tapCheckTime += goodTime;
		float perfectTime = BalanceAdjustingManager.Level.m_PerfectTime + fPerfectUpTime;
		if (tapCheckTime <= fPlayTime && fPlayTime <= tapCheckTime + perfectTime)
		{
			return eJudge.PERFECT;
		}
		tapCheckTime += perfectTime;
		if (tapCheckTime <= fPlayTime && fPlayTime <= tapCheckTime + perfectTime)
		{
			return eJudge.PERFECT;
		}
		tapCheckTime += perfectTime;
		if (tapCheckTime <= fPlayTime && fPlayTime <= tapCheckTime + goodTime)
		{
			return eJudge.GOOD;
		}
		tapCheckTime += goodTime;
		if (tapCheckTime <= fPlayTime && fPlayTime <= tapCheckTime + badTime)
		{
			return eJudge.BAD;
		}
		return eJudge.MISS;
	}

	public int GetPhraseBPM()
	{
		if (m_Phrase == null)
		{
			return DEFAULT_BPM;
		}
		return m_Phrase.bpm;
	}

	public string GetIntroBGM(int index)
	{
		if (index < 0 || index >= m_astrIntroBGM.Length)
		{
			return string.Empty;
		}
		return m_astrIntroBGM[index];
	}

	/// <summary>
	/// Returns the size of the whole navi list for the phrase, not the count still pending; it
	/// returns 0 when not playing.
	/// </summary>
	public int GetNaviNumber()
	{
		if (!IsPlaying())
		{
			return 0;
		}
		return m_NaviCheckList.Count;
	}

	/// <summary>
	/// Also true when no level is loaded.
	/// </summary>
	public bool IsEnd()
	{
		if (m_Level != null && m_iPhraseIndex < m_Level.phraseData.Count)
		{
			return false;
		}
		return true;
	}

	public void AddCallback(Callback callback)
	{
		m_aCallback.Add(callback);
	}
}
