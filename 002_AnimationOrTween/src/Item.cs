using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// アイテム
	/// </summary>
	public class Item : Base
	{
		/// <summary>
		/// Pairs the master data with the count held in m_iNumber.
		/// </summary>
		public ParameterStructures.Item		m_Item;		// アイテムマスターデータ
		public int							m_iNumber;	// 所持数
	}
}
