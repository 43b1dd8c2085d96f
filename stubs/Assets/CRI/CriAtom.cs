// Stand-in for CRI ADX2's CriAtom: the registry of loaded cue sheets, by name.
using System.Collections.Generic;

public static class CriAtom
{
	static Dictionary<string, CriAtomCueSheet> s_CueSheets = new Dictionary<string, CriAtomCueSheet>();

	/// <summary>Registers the sheet under its name, replacing one of the same name.</summary>
	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, object binder)
	{
		CriAtomCueSheet sheet = new CriAtomCueSheet();
		sheet.name = name;
		sheet.acbFile = acbFile;
		sheet.awbFile = awbFile;
		sheet.acb = CriAtomExAcb.LoadAcbFile(binder, acbFile, awbFile);
		s_CueSheets[name] = sheet;
		return sheet;
	}

	/// <summary>The registered sheet, or null.</summary>
	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		return (name != null && s_CueSheets.TryGetValue(name, out sheet)) ? sheet : null;
	}

	/// <summary>The registered sheet's cue bank, or null.</summary>
	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		CriAtomCueSheet sheet = GetCueSheet(cueSheetName);
		return sheet != null ? sheet.acb : null;
	}
}
