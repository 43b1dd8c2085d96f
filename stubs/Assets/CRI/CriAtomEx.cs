// Stand-in for CRI ADX2's CriAtomEx: the cue information record.
public static class CriAtomEx
{
	public struct CueInfo
	{
		/// <summary>Length in milliseconds.</summary>
		public long length;
	}
}
