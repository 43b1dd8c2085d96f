using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// 友達
	/// </summary>
	public class Friend : Base
	{
		/// <summary>
		/// Master data of the friend's character. The other fields are per friend.
		/// </summary>
		public ParameterStructures.Character	m_Character;				// マスターデータ
		public long								m_lUniqueID;				// ユニークID
		public string							m_strName;					// 名前
		public int								m_iRank;					// ランク
		public int								m_iLevel;					// レベル
		public int								m_iHitPoint;				// HP
		public int								m_iAttack;					// 攻撃
		public int								m_iAccessoryID;				// 装着アクセサリ
		public int								m_iAccessoryLevel;			// アクセサリ装着レベル
		/// <summary>
		/// Held as an int, not as a DateTime.
		/// </summary>
		public int								m_iRegist;					// 登録日
		public Constant.eFriendState			m_eFriendState;				// ステータス
		public bool								m_bSelected;				// 選択
	}
}
