// Stand-in for CRI ADX2's CriAtomExAcb: a cue bank. There is no sound data, so every cue it is asked for exists and lasts CUE_LENGTH ms.
public class CriAtomExAcb
{
	/// <summary>The length every cue has, in milliseconds.</summary>
	public const long CUE_LENGTH = 2000;

	public static CriAtomExAcb LoadAcbFile(object binder, string acbFile, string awbFile) { return new CriAtomExAcb(); }

	public bool GetCueInfo(string cueName, out CriAtomEx.CueInfo info)
	{
		info = new CriAtomEx.CueInfo();
		if (string.IsNullOrEmpty(cueName)) return false;
		info.length = CUE_LENGTH;
		return true;
	}
}
