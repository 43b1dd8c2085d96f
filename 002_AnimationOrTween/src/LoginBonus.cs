using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// ログインボーナス
	/// </summary>
	public class LoginBonus : Base
	{
		/// <summary>
		/// Seven slots. The elements start null and must be created before use.
		/// </summary>
		public Date[]					m_aDateList				= new Date[7];						// 取得日
		public Constant.eItemID			m_eItemID				= Constant.eItemID.INVALID;			// ログボアイテムID
		public int						m_iItemNumber;												// ログボ数
		public Constant.eDayWeek		m_eDayWeek;													// 報酬取得曜日
		/// <summary>
		/// Like m_aDateList, these seven elements start null.
		/// </summary>
		public Bonus[]					m_aBonusList			= new Bonus[7];						// ログボ
		public Constant.eItemID			m_eCompleteItemID		= Constant.eItemID.INVALID;			// 7日目報酬アイテムID
		public int						m_iCompleteItemNumber;										// 7日目報酬数
		/// <summary>
		/// Created up front, unlike the array elements above.
		/// </summary>
		public Bonus					m_Complete				= new Bonus();						// 最後振り返り報酬処理
		public bool						m_bUpdate				= true;								// 更新


		/// <summary>
		/// 取得日
		/// </summary>
		public class Date
		{
			public bool					m_bGet					= false;							// 取得済み
		}

		/// <summary>
		/// ログボ
		/// </summary>
		public class Bonus
		{
			public Constant.eItemID		m_eItemID				= Constant.eItemID.INVALID;			// アイテムID
			public int					m_iItemNumber;												// アイテム数
		}
	}
}
