using UnityEngine;
using System;

public partial class UserDataStructures
{
	/// <summary>
	/// プレゼント
	/// </summary>
	public class Present : Base
	{
		public long						m_lUniqueID;					// ユニークID
		public string					m_strMessage;					// メッセージ
		/// <summary>
		/// INVALID until it is set.
		/// </summary>
		public Constant.eItemID			m_eItemID		= Constant.eItemID.INVALID;		// ログボアイテムID
		public int						m_iMessageID;					// メッセージID
		public int						m_iValue;						// 値
		public string					m_strDetail;					// 詳細
		public bool						m_bDetail;						// キャラチェックボックス
		/// <summary>
		/// The default DateTime until it is set.
		/// </summary>
		public DateTime					m_dtDateTime = new DateTime();	// 日時


		/// <summary>
		/// キャラクター取得通知
		/// </summary>
		public class GetCharacterInfo
		{
			public UserDataStructures.Character			m_Character;
			public long									m_lPresentID;	// ユニークID
		}

		/// <summary>
		/// キャラクター探しに行くよ情報
		/// </summary>
		public class PostCharacterInfo
		{
			/// <summary>
			/// 獲得通知タイプ
			/// </summary>
			public enum eGetType : int
			{
				/// <summary>
				/// Numbering starts at 1, so a default 0 matches no named value.
				/// </summary>
				NEW			= 1,		// 新規獲得
				LEVEL_UP	= 2,		// レベル上昇
				RETURN		= 3,		// パワーに返還
			}

			public long										m_lPresentID;	// ユニークID
			public eGetType									m_eGetType;		// 獲得通知タイプ
		}

		/// <summary>
		/// 装備取得通知
		/// </summary>
		public class GetAccessoryInfo
		{
			public long										m_lPresentID;		// ユニークID
			public int										m_iAccessoryID;		// 装備ID
		}

		/// <summary>
		/// 装備探しに行くよ情報
		/// </summary>
		public class PostAccessoryInfo
		{
			/// <summary>
			/// 獲得通知タイプ
			/// </summary>
			public enum eGetType : int
			{
				/// <summary>
				/// Numbering starts at 1, so a default 0 matches no named value.
				/// </summary>
				NEW			= 1,		// 新規獲得
				LEVEL_UP	= 2,		// レベル上昇
				RETURN		= 3,		// パワーに返還
			}

			public long										m_lPresentID;	// ユニークID
			public eGetType									m_eGetType;		// 獲得通知タイプ
		}

		/// <summary>
		/// シリアルリスト
		/// </summary>
		public class Serial
		{
			/// <summary>
			/// Management.GetSerial checks this period, with both ends inclusive.
			/// </summary>
			public long					m_lUniqueID;					// ユニークID
			public Constant.eItemID		m_eItemID		= Constant.eItemID.INVALID;		// ログボアイテムID
			public int					m_iItemNumber;					// 所持数
			public string				m_strBannerURL;					// バナー
			public DateTime				m_dtStart		= new DateTime();	// 開始日時
			public DateTime				m_dtEnd			= new DateTime();	// 終了日時
		}
	}
}
