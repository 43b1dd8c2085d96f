/*
 * Carries the outcome of one battle: rewards, judgement counts, logs, and copies of the user and
 * character data after the battle. GetButtonCount reads only m_aiJudge and works out how many
 * presses were counted and how many scored GOOD or better.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UserDataStructures
{
	// バトル結果
	public class BattleResult : Base
	{
		public Constant.eResult			m_eResult;				// 結果
		public bool						m_bGiveUp;				// あきらめたか
		public int						m_iExperience;			// 経験値
		public int						m_iCombo;				// コンボ
		public long						m_lScore;				// スコア
		public int						m_iGrowPower;			// キャラパワー
		public int						m_iBerry;				// ベリー
		public int						m_iTrophy;				// トロフィー
		public int						m_iDancePoint;			// ダンスポイント
		public bool						m_bSpeedBonus;			// スピードボーナス
		public List<Log>				m_aLogList		= new List<Log>();		// バトルログ
		public List<Present.GetCharacterInfo>	m_aGetList		= new List<Present.GetCharacterInfo>();		// 取得全般
		public User						m_User			= new User();			// 変化後ユーザーデータ
		public Character				m_Character		= new Character();		// 変化後キャラデータ
		/// <summary>
		/// Indexed by the integer value of Constant.eJudge; GetButtonCount relies on GOOD and
		/// PERFECT being valid indices into this array.
		/// </summary>
		public int[]					m_aiJudge		= new int[ 4 ];			// 判定数(Miss, Bad, Good, Perfect)
		public List<CombinationSkill>	m_aCombinationSkill	= new List<CombinationSkill>();		// 連携スキル情報


		/// <summary>
		/// ボタン数取得
		/// </summary>
		public void GetButtonCount( out int total_button_count, out int valid_button_count )
		{
			// Every slot adds to the total, but only the GOOD and PERFECT slots add to the valid
			// count. If the slots follow the order given above, counts of 2, 3, 10 and 20 give 35
			// total and 30 valid.
			total_button_count = 0;
			valid_button_count = 0;

			for( int i=0; i<m_aiJudge.Length; i++ )
			{
				int count = m_aiJudge[ i ];
				total_button_count += count;

				switch( i )
				{
				case (int)Constant.eJudge.GOOD:
				case (int)Constant.eJudge.PERFECT:
					valid_button_count += count;
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// バトルログ
		/// </summary>
		public class Log
		{
			public int				m_iStageID;				// ステージID		Stage.xls[StageParameter]StageID
			public int				m_iLeaderCharacterID;	// リーダーID		Parameter.xls[CharacterParameter]charaID
			public Constant.eResult m_eResult;				// 結果
			public int				m_iAttackTurn;			// ターン到達数(0～9)
		}
	}
}
