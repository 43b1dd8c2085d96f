/*
 * Stores the user's settings for button timing, volumes, push, sort orders and language.
 */
using UnityEngine;

/// <summary>
/// オプション
/// </summary>
public partial class UserDataStructures
{
	public class Option : Base
	{
		/// <summary>
		/// The timing adjustment runs from -5 to 5; these are static fields that can be reassigned,
		/// not constants.
		/// </summary>
		public static int BUTTON_TIMING_MIN			= -5;						// ボタンタイミング最小
		public static int BUTTON_TIMING_MAX			= 5;						// ボタンタイミング最大
		public static float VOLUME_DEFAULT			= 0.8f;						// サウンド初期ボリューム

		public int							m_iButtonTiming;					// タイミング調整
		/// <summary>
		/// Both volumes start at VOLUME_DEFAULT, read when each Option instance is created.
		/// </summary>
		public float						m_fBGMVolume = VOLUME_DEFAULT;		// BGMボリューム
		public float						m_fSEVolume = VOLUME_DEFAULT;		// SEボリューム
		public bool							m_bPush = true;						// プッシュ
		public Constant.eCharacterSort		m_eCharacterSort1 = Constant.eCharacterSort.MIN;	// 合成選択キャラ並び替え
		public Constant.eCharacterSort		m_eCharacterSort2;					// 並び替え
		public Constant.eLanguage			m_eLanguage;						// 言語切り替え
	}
}
