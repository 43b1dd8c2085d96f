using UnityEngine;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// コイン履歴
	/// </summary>
	public class Purchase : Base
	{
		/// <summary>
		/// Free and paid coin counts are held apart.
		/// </summary>
		public int					free;											// 無償コイン数
		public int					purchase;										// 有償コイン数

		/// <summary>
		/// Starts empty, so callers can add without a null check.
		/// </summary>
		public List<History>		m_aHistoryList	= new List<History>();		// 履歴


		/// <summary>
		/// コイン履歴
		/// </summary>
		public class History
		{
			public System.DateTime	get_date;							// 履歴発生時間
			public int				item_id;							// 履歴発生要因アイテムID
			public int				get_num;							// 加減算数
			public int				purchase_price;						// 課金額
		}
	}
}
