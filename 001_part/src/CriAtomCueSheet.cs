/*
 * Serializable record of a cue sheet's name, file names and acb object.
 */
using System;

[Serializable]
public class CriAtomCueSheet
{
	public CriAtomCueSheet()
	{
	}

	public CriAtomExAcb acb;

	public string name = string.Empty;

	public string acbFile = string.Empty;

	public string awbFile = string.Empty;
}
