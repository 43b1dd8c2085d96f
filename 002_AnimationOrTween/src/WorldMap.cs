/*
 * Links a world map entry's master data with its per-user state, which starts as OPEN.
 */
using UnityEngine;

// 海域
public partial class UserDataStructures
{
	public class WorldMap : Base
	{
		public Constant.eWorldMapState	m_eState	= Constant.eWorldMapState.OPEN;		// 状態
		public ParameterStructures.WorldMap	m_WorldMap;										// 海域マスターデータ
	}
}
