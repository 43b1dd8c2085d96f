using UnityEngine;
using System;

public partial class UserDataStructures
{
	/// <summary>
	/// セーブ
	/// </summary>
	public class Save : Base
	{
		/// <summary>
		/// 初回
		/// </summary>
		public enum eFirst : int
		{
			EVENT_STAGE,		// イベントステージTOP
			DANCE_HALL,			// ダンスホールTOP
			GALMETRO_CARD,			// ビブルカードTOP
			PLAYER_INFORMATION,	// プレイヤー画面
			MISSION,			// ミッション
			FRIEND,				// フレンド
			PRESENT,			// プレゼント
			LEADER_GROW,		// リーダー育成
			CHARACTER_LIST,		// キャラクター一覧
			COMBINATION_SKILL,	// 連結スキル一覧
			CHARACTER_RETURN,	// キャラクター廃棄
			ACCESSORY,			// 装備画面
			SHOP,				// ショップ画面
			SYSTEM,				// 設定画面

			/// <summary>
			/// Must equal the number of entries above, which is 14, because m_abFirst is sized from
			/// it. A new entry needs NUM raised.
			/// </summary>
			NUM = 14,
		}



		public bool[]		m_abFirst			= new bool[ (int)eFirst.NUM ];		// 初回

		public Temp			m_Temp				= new Temp();				// 一時保持

		/// <summary>
		/// 初回
		/// </summary>
		public bool IsFirst( eFirst first )
		{
			// Checking also marks the screen as seen: the first call returns true and every later
			// call returns false.
			bool status = m_abFirst[(int)first];
			m_abFirst[(int)first] = true;
			return ! status;
		}

		/// <summary>
		/// 保持
		/// </summary>
		public class Temp
		{
			public string					m_strHash					= null;						// セーブデータのバックアップIDの衝突を避けるためのハッシュ値
			public Constant.eSaveDataType		m_eSaveDataType			= Constant.eSaveDataType.INVALID;			// 現在参照しているデータのタイプ
			public Data						m_UUID						= new Data();
			public Data						m_BackupID					= new Data();

			public class Data
			{
				public int m_iRank			= 0;
				public DateTime m_dtLogin	= new DateTime();
				public string m_strName		= string.Empty;
			}
		}
	}
}
