/*
 * Links an area's master data with its per-user state, which starts as OPEN.
 */
using UnityEngine;

// エリア
public partial class UserDataStructures
{
	public class Area : Base
	{
		public Constant.eAreaState	m_eState	= Constant.eAreaState.OPEN;		// 状態
		public ParameterStructures.Area	m_Area;									// エリアマスターデータ
	}
}
