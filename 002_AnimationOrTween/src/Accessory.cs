/*
 * Holds one owned accessory's level and experience, and turns them into stat bonuses and refund
 * values from master data. Callers change experience through AddExperience or SetExperience. These
 * look up the level for the new total and call SetLevel only when that level differs from the
 * current one. SetLevel refills the bonus, refund and threshold fields, which GetExperienceRatio
 * and GetExperienceRest then read for display. Character reads m_iAttackUp and m_iHitPointUp when
 * it equips the accessory, and records its ID in m_aiCharacterIDList.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UserDataStructures
{
	// 装備
	public class Accessory : Base
	{
		public ParameterStructures.Accessory	m_Accessory;					// マスターデータ

		public int								m_iLevel;						// レベル
		public int								m_iExperienceTotal;				// 経験値
		/// <summary>
		/// Experience required to reach the current level, taken from the level table; the ratio
		/// and the remaining-experience values are measured from here.
		/// </summary>
		public int								m_iExperienceStart;				// 経験値
		/// <summary>
		/// Zero at the maximum level or when the next level's row cannot be loaded; the getters
		/// treat zero as a full bar.
		/// </summary>
		public int								m_iExperienceNext;				// 次の経験値
		public int								m_iAttackUp;					// 一時作業領域(キャラクターのデータが参照しない)
		public int								m_iHitPointUp;					// 一時作業領域(キャラクターのデータが参照しない)
		public float							m_fPerfectUp;					// 一時作業領域(キャラクターのデータが参照しない)
		public float							m_fSpecialSkillUp;				// 一時作業領域(キャラクターのデータが参照しない)
		public int								m_iReturnExperience;			// 返還時の経験値
		public int								m_iReturnBerry;					// 返還時の獲得ベリー
		/// <summary>
		/// Character.SetAccessory removes any earlier entry for its own ID before adding it, so
		/// through that path each ID appears at most once.
		/// </summary>
		public List<int>						m_aiCharacterIDList = new List<int>();	// セットしているキャラクター<Parameter.xls[CharacterParameter]charaID>

		/// <summary>
		/// Level取得
		/// </summary>
		public int GetLevel()
		{
			return m_iLevel;
		}

		/// <summary>
		/// Level設定
		/// </summary>
		protected void SetLevel( int level )
		{
			if( m_Accessory == null )
			{
				return;
			}

			// A level above the master maximum is ignored, and every derived field keeps its
			// previous value; the same happens when the status row for the level is missing.
			if( level > m_Accessory.Max_AccessoryLv )
			{
				return;
			}

			ParameterStructures.AccessoryStatus status = new ParameterStructures.AccessoryStatus();
			if( ! status.InitializeFromLevel( level ) )
			{
				return;
			}

			// Bonuses grow linearly from level 1; e.g. a level-1 attack bonus of 10 with 5 per
			// level gives 10 + 5 * 2 = 20 at level 3.
			m_iAttackUp					= (int)( m_Accessory.Lv1_attack_up		+ ( m_Accessory.Lv_plus_attack_up	* ( level - 1 ) ) );
			m_iHitPointUp				= (int)( m_Accessory.Lv1_hp_up		 	+ ( m_Accessory.Lv_plus_hp_up	* ( level - 1 ) ) );
			m_fPerfectUp				= 		 ( m_Accessory.Lv1_perfect_up 	+ ( m_Accessory.Lv_plus_perfect_up	* ( level - 1 ) ) );
			m_fSpecialSkillUp			= 		 ( m_Accessory.Lv1_specialskill_up 	+ ( m_Accessory.Lv_plus_specialskill_up	* ( level - 1 ) ) );
			m_iReturnExperience			= status.Accessory_experience;
			m_iReturnBerry				= (int)( m_Accessory.AccessoryLv_berry_base + ( m_Accessory.AccessoryLv_berry_LV * ( level - 1 ) ) );
			m_iExperienceStart			= status.required_experience;
			m_iLevel					= level;

			// Cleared first so that, at the cap or when the next row is missing, the accessory
			// reads as fully levelled.
			m_iExperienceNext			= 0;
			level ++;
			if( ( level ) <= m_Accessory.Max_AccessoryLv )
			{
				ParameterStructures.AccessoryStatus statusNext = new ParameterStructures.AccessoryStatus();
				if( statusNext.InitializeFromLevel( level ) )
				{
					m_iExperienceNext = statusNext.required_experience;
				}
			}
		}

		/// <summary>
		/// 経験値追加
		/// </summary>
		public bool AddExperience( int add )
		{
			return SetExperience( m_iExperienceTotal + add );
		}

		/// <summary>
		/// 経験値セット
		/// 直接セットだと次のレベルが正しく設定されないので
		/// 必ずここの関数でセットする
		/// </summary>
		public bool SetExperience( int exp )
		{
			if( m_Accessory == null )
			{
				return false;
			}

			m_iExperienceTotal = exp;

			// The total is stored even when the level does not change, so the return value reports
			// only a level change, not whether the experience was kept.
			int level = ParameterStructures.AccessoryStatus.GetLevelFromExperience( exp );
			if( level == GetLevel() )
			{
				return false;
			}

			SetLevel( level );
			return true;
		}

		/// <summary>
		/// 経験値取得
		/// </summary>
		public float GetExperienceRatio()
		{
			if( m_iExperienceNext <= 0 )
			{
				return 1f;
			}

			// Example: start 100, next 200 and total 150 give 50 / 100 = 0.5.
			int all = m_iExperienceNext - m_iExperienceStart;
			int now = m_iExperienceTotal - m_iExperienceStart;
			if( now <= 0 )
			{
				return 0f;
			}

			return (float)now / (float)all;
		}

		/// <summary>
		/// 次の経験値取得
		/// </summary>
		public int GetExperienceRest()
		{
			return ( m_iExperienceNext <= 0 ) ? 0 : m_iExperienceNext - m_iExperienceTotal;
		}

		/// <summary>
		/// アクセサリセットキャラクターリスト取得
		/// </summary>
		public List<int> GetCharacterIDList()
		{
			return m_aiCharacterIDList;
		}
	}
}
