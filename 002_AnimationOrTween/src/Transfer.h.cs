using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// 引継ぎ
	/// </summary>
	public class Transfer : Base
	{
		public long						m_lUniqueID;					// ユニークID
		/// <summary>
		/// Code and token are stored as the strings received.
		/// </summary>
		public string					m_strCode;						// 引継ぎコード
		public string					m_strToken;						// トークン
		public Constant.ePlatform		m_ePlatform;					// プラットフォーム
	}
}
