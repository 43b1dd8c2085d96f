using UnityEngine;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// チュートリアル
	/// </summary>
	public class Tutorial : Base
	{
		public List<Step>				m_aStepList		= new List<Step>();		// ステップリスト
		/// <summary>
		/// Starts true, so a new instance counts as cleared until it is set otherwise.
		/// </summary>
		public bool						m_bClear		= true;					// クリア


		/// <summary>
		/// ステップ
		/// </summary>
		public class Step
		{
			public int					m_iStep;				// ステップ
			public int					m_iCharacterID;			// キャラクターID
			public bool					m_bClear;				// クリア
		}
	}
}
