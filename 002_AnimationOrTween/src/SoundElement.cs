/*
 * Bundles a CRI Atom playback handle with its length and cue names.
 */
using UnityEngine;

// CRI音声再生に必要な引数一式
public struct SoundElement
{
	public CriAtomExPlayback playback;
	public float length;
	
	// 音を再生する際にキューシートを追加した場合、そのキューシート名を保存しておく。
	public string strCueSheetName;
	public string strCueName;
}
