// Stand-in for CRI ADX2's CriAtomExPlayback: the handle of one sound started by a CriAtomSource.
public struct CriAtomExPlayback
{
	public enum Status { Prep, Playing, Removed }

	/// <summary>One sounding cue; a default handle has none and counts as removed.</summary>
	public class Voice
	{
		public long m_lLength;
		public bool m_bLoop;
		public float m_fTime;
		public bool m_bPaused;
		public bool m_bEnded;
		public bool m_bStopped;
	}

	public Voice m_Voice;

	public CriAtomExPlayback(Voice voice) { m_Voice = voice; }

	public Status GetStatus() { return (m_Voice == null || m_Voice.m_bEnded) ? Status.Removed : Status.Playing; }

	public void Stop()
	{
		if (m_Voice == null || m_Voice.m_bEnded) return;
		m_Voice.m_bEnded = true;
		m_Voice.m_bStopped = true;
	}

	/// <summary>Milliseconds played, or -1 once removed.</summary>
	public long GetTime() { return GetStatus() == Status.Removed ? -1 : (long)(m_Voice.m_fTime * 1000f); }
}
