/*
 * Holds the user's invite code and invite count, the invite and code-entry reward schedules, and a
 * temporary code being typed in. GetReward and GetInputReward each return the first schedule whose
 * start and end both bracket the current game time from UserDataManager.GetEtc(), or null when
 * none does.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// 招待
	/// </summary>
	public class Invite : Base
	{
		public string				m_strInviteCode;											// 紹介コード
		public int					m_iInviteCount;												// 招待数

		/// <summary>
		/// Schedules are checked in list order, so an earlier entry wins when date windows overlap.
		/// </summary>
		public List<Reward>			m_aReward		= new List<Reward>();						// 招待報酬リスト
		public List<InputReward>	m_aInputReward	= new List<InputReward>();					// 紹介報酬リスト
		public Temp					m_Temp			= new Temp();								// 一時保持


		/// <summary>
		/// 報酬取得
		/// </summary>
		public Reward GetReward()
		{
			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( Reward reward in m_aReward )
			{
				// Both bounds are inclusive, so a reward is still returned at its exact end time.
				if( reward.m_dtStart <= now && now <= reward.m_dtEnd )
				{
					return reward;
				}
			}

			return null;
		}

		/// <summary>
		/// 報酬取得
		/// </summary>
		public InputReward GetInputReward()
		{
			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( InputReward input in m_aInputReward )
			{
				// Same inclusive window check as GetReward, applied to the code-entry rewards.
				if( input.m_dtStart <= now && now <= input.m_dtEnd )
				{
					return input;
				}
			}

			return null;
		}

		/// <summary>
		/// 招待報酬
		/// </summary>
		public class Reward
		{
			public int						m_iLimitCount;					// 報酬上限
			public Constant.eItemID			m_eItemID		= Constant.eItemID.INVALID;		// ログボアイテムID
			public int						m_iItemNumber;					// 報酬数
			public DateTime					m_dtStart		= new DateTime();				// 開始日時
			public DateTime					m_dtEnd			= new DateTime();				// 終了日時
		}

		/// <summary>
		/// 紹介報酬
		/// </summary>
		public class InputReward
		{
			public Constant.eItemID			m_eItemID		= Constant.eItemID.INVALID;		// ログボアイテムID
			public int						m_iItemNumber;					// 報酬数
			public DateTime					m_dtStart		= new DateTime();				// 開始日時
			public DateTime					m_dtEnd			= new DateTime();				// 終了日時
		}

		/// <summary>
		/// 一時保持
		/// </summary>
		public class Temp
		{
			public string				m_strInviteCode;			// 紹介コード
		}
	}
}
