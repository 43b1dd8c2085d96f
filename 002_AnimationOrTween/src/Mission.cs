using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// ミッション
	/// </summary>
	public class Mission : Base
	{
		public ParameterStructures.Mission		m_Mission;				// マスターデータ
		public Constant.eMissionState			m_eMissionState;		// 状態
		public System.DateTime					m_ClearTime;			// クリア時間
	}
}
