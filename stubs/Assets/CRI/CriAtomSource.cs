// Stand-in for CRI ADX2's CriAtomSource: plays cues of its cue sheet silently, keeping their status and time over game time.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	public string cueSheet = string.Empty;
	public string cueName = string.Empty;
	public bool loop = false;
	public float volume = 1f;

	List<CriAtomExPlayback.Voice> m_aVoices = new List<CriAtomExPlayback.Voice>();
	Status m_eLast = Status.Stop;
	bool m_bPaused = false;

	/// <summary>Playing while any of its cues sounds; otherwise how the last one ended.</summary>
	public Status status
	{
		get
		{
			foreach (CriAtomExPlayback.Voice v in m_aVoices) if (!v.m_bEnded) return Status.Playing;
			return m_eLast;
		}
	}

	public CriAtomExPlayback Play() { return Play(cueName); }

	/// <summary>Starts the cue; a sheet not registered with CriAtom or an unknown cue gives Error and a removed handle.</summary>
	public CriAtomExPlayback Play(string name)
	{
		CriAtomExAcb acb = CriAtom.GetAcb(cueSheet);
		CriAtomEx.CueInfo info;
		if (acb == null || !acb.GetCueInfo(name, out info))
		{
			Debug.LogWarning("CriAtomSource: no cue " + name + " in cue sheet " + cueSheet);
			m_eLast = Status.Error;
			return new CriAtomExPlayback();
		}
		CriAtomExPlayback.Voice voice = new CriAtomExPlayback.Voice();
		voice.m_lLength = info.length;
		voice.m_bLoop = loop;
		voice.m_bPaused = m_bPaused;
		m_aVoices.Add(voice);
		return new CriAtomExPlayback(voice);
	}

	public void Stop()
	{
		foreach (CriAtomExPlayback.Voice v in m_aVoices) { v.m_bEnded = true; v.m_bStopped = true; }
		m_aVoices.Clear();
		m_eLast = Status.Stop;
	}

	public void Pause(bool sw)
	{
		m_bPaused = sw;
		foreach (CriAtomExPlayback.Voice v in m_aVoices) v.m_bPaused = sw;
	}

	void Update()
	{
		for (int i = 0; i < m_aVoices.Count; i++)
		{
			CriAtomExPlayback.Voice v = m_aVoices[i];
			if (!v.m_bEnded && !v.m_bPaused)
			{
				v.m_fTime += Time.deltaTime;
				if (!v.m_bLoop && v.m_fTime * 1000f >= v.m_lLength) v.m_bEnded = true;
			}
			if (v.m_bEnded)
			{
				m_eLast = v.m_bStopped ? Status.Stop : Status.PlayEnd;
				m_aVoices.RemoveAt(i--);
			}
		}
	}
}
