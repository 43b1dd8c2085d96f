/*
 * Holds one owned character's level, experience and stats, with separate rules for leaders and
 * supports. Experience enters through AddExperience or SetExperience, which find the level for the
 * total and pass it to SetLevel. Leaders take their stats and thresholds from their status table
 * and then reapply their accessory. Supports take their stats and skill percentages from their
 * support skill. Attack and HP are base values plus the equipped accessory's bonuses.
 * SetAccessory, RemoveAccessory and the accessory's character ID list must change together so both
 * sides agree.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class UserDataStructures
{
	// キャラクター
	public class Character : Base
	{
		public ParameterStructures.Character			m_Character;					// マスターデータ

		// データ
		protected int									m_iAccessoryID;					// 装着アクセサリ
		protected int									m_iLevel;						// レベル
		public int										m_iReturnPower;					// 返還時のパワー
		public int										m_iReturnExperience;			// 返還時の経験値
		public int										m_iReturnBerry;					// 返還時の獲得ベリー
		public int										m_iExperienceTotal;				// 経験値
		public int										m_iExperienceStart;				// 経験値
		public int										m_iExperienceNext;				// 次の経験値
		public EncryptInt								m_iHitPointBase		= new EncryptInt();	// HP基礎値
		public EncryptInt								m_iHitPoint			= new EncryptInt();	// HP
		/// <summary>
		/// Base values hold the level stats only; for leaders, m_iAttack and m_iHitPoint add the
		/// accessory bonus on top.
		/// </summary>
		public EncryptInt								m_iAttackBase		= new EncryptInt();	// 攻撃（お守りによる上昇が含まれた値）
		public EncryptInt								m_iAttack			= new EncryptInt();	// 攻撃
		public int										m_iSkillAttackRatio;			// スキル攻撃%
		public int										m_iSkillRecoverRatio;			// スキル回復%
		public int										m_iUseCount;					// スキル使用回数
		public DateTime									m_dtDateTime;					// スキル使用時間
		public List<long>								m_alTeamID			= new List<long>();	// チームID
		public bool										m_bAlreadyGet;					// キャラ手に入れたことあるか


		// レベル取得
		public int GetLevel()
		{
			return m_iLevel;
		}

		/// <summary>
		/// Level設定
		/// </summary>
		protected void SetLevel( int level )
		{
			if( m_Character == null )
			{
				return;
			}

			// A leader must stay between LEVEL_MIN and MAX_lv and needs a row in its status table;
			// an out-of-range level or a missing row leaves every field unchanged.
			if( m_Character.leader )
			{
				// リーダー

				if( level < Constant.LEVEL_MIN ||
					m_Character.MAX_lv < level )
				{
					return;
				}

				ParameterStructures.Status status = new ParameterStructures.Status();
				if( ! status.InitializeFromLevel( level, m_Character.status_table ) )
				{
					return;
				}

				// Linear growth from level 1; e.g. a level-1 HP of 100 with 20 per level gives 100
				// + 20 * 4 = 180 at level 5.
				m_iHitPointBase.Value	= (int)( m_Character.Lv1_HP		+ ( m_Character.Lv_plus_HP		* ( level - 1 ) ) );
				m_iAttackBase.Value		= (int)( m_Character.Lv1_attack	+ ( m_Character.Lv_plus_attack	* ( level - 1 ) ) );
				m_iReturnPower			= status.return_power;
				m_iReturnExperience		= status.return_experience;
				m_iExperienceStart		= status.required_experience;
				m_iLevel				= level;

				// Stays 0 at MAX_lv or when the next row is missing, which GetExperienceRatio
				// shows as a full bar. Afterwards the accessory is reapplied, which resets
				// m_iAttack and m_iHitPoint from the new base values and adds the bonus back.
				m_iExperienceNext		= 0;
				level ++;
				if( ( level ) <= m_Character.MAX_lv )
				{
					ParameterStructures.Status statusNext = new ParameterStructures.Status();
					if( statusNext.InitializeFromLevel( level, m_Character.status_table ) )
					{
						m_iExperienceNext = statusNext.required_experience;
					}
				}

				// アクセサリーを入れ直して合計値を計算する
				SetAccessory( m_iAccessoryID );
			}
			else
			{
				// Supports level through their support skill: MAX_SkillLv is the cap, and the
				// skill's level table supplies the thresholds and refunds.
				ParameterStructures.SupportSkill supportSkill = SingletonMonoBehaviour<ParameterManager>.Instance.GetSupportSkill( m_Character.support_skill_ID );
				if( supportSkill == null )
				{
					return;
				}

				if( level > supportSkill.MAX_SkillLv )
				{
					return;
				}

				ParameterStructures.SupportSkillStatus status = new ParameterStructures.SupportSkillStatus();
				if( ! status.InitializeFromLevel( level ) )
				{
					return;
				}

				// Supports carry no accessory, so current HP and attack are set equal to their
				// base values here.
				m_iHitPointBase.Value	= (int)( m_Character.Lv1_HP	 + ( m_Character.Lv_plus_HP	 * ( level - 1 ) ) );
				m_iHitPoint.Value		= (int)( m_Character.Lv1_HP	 + ( m_Character.Lv_plus_HP	 * ( level - 1 ) ) );
				m_iAttackBase.Value		= (int)( m_Character.Lv1_attack + ( m_Character.Lv_plus_attack * ( level - 1 ) ) );
				m_iAttack.Value			= (int)( m_Character.Lv1_attack + ( m_Character.Lv_plus_attack * ( level - 1 ) ) );
				// Skill percentages grow by the same linear rule; e.g. 10 at level 1 with 2 per
				// level gives 14 at level 3.
				m_iSkillAttackRatio		= (int)( supportSkill.Lv1_attack  + ( supportSkill.Lv_plus_attack  * ( level - 1 ) ) );
				m_iSkillRecoverRatio	= (int)( supportSkill.Lv1_recover + ( supportSkill.Lv_plus_recover * ( level - 1 ) ) );
				m_iReturnExperience		= status.Supportskill_experience;
				m_iReturnBerry			= supportSkill.support_skill_berry_base + ( supportSkill.support_skill_berry_LV * ( level - 1 ) );
				m_iExperienceStart		= status.required_experience;
				m_iLevel				= level;

				m_iExperienceNext		= 0;
				level ++;
				if( ( level ) <= supportSkill.MAX_SkillLv )
				{
					ParameterStructures.SupportSkillStatus statusNext = new ParameterStructures.SupportSkillStatus();
					if( statusNext.InitializeFromLevel( level ) )
					{
						m_iExperienceNext = statusNext.required_experience;
					}
				}
			}
		}

		/// <summary>
		/// Level最大値取得
		/// </summary>
		public int GetLevelMax()
		{
			if( m_Character == null )
			{
				return 0;
			}

			int level = 0;
			if( m_Character.leader )
			{
				// リーダー
				level = m_Character.MAX_lv;
			}
			else
			{
				ParameterStructures.SupportSkill supportSkill = SingletonMonoBehaviour<ParameterManager>.Instance.GetSupportSkill( m_Character.support_skill_ID );
				if( supportSkill == null )
				{
					return 0;
				}

				level = supportSkill.MAX_SkillLv;
			}

			return level;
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
			bool levelup = false;

			if( m_Character == null )
			{
				return levelup;
			}

			m_iExperienceTotal = exp;

			if( m_Character.leader )
			{
				// リーダー

				int level = ParameterStructures.Status.GetLevelFromExperience( exp, m_Character.status_table );

				// The flag is taken before SetLevel runs. Unlike Accessory.SetExperience, this
				// calls SetLevel even when the level is unchanged, which refreshes the derived
				// fields.
				levelup = ( GetLevel() != level ) ? true : false;
				SetLevel( level );
			}
			else
			{
				// サポート

				int level = ParameterStructures.SupportSkillStatus.GetLevelFromExperience( exp );

				levelup = ( GetLevel() != level ) ? true : false;
				SetLevel( level );
			}

			return levelup;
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

			// Example: start 400, next 600 and total 450 give 50 / 200 = 0.25; totals at or below
			// the start give 0.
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
			// At the level cap, where m_iExperienceNext is 0, the remaining experience is reported
			// as 0.
			return ( m_iExperienceNext <= 0 ) ? 0 : m_iExperienceNext - m_iExperienceTotal;
		}

		/// <summary>
		/// アクセサリ解除
		/// </summary>
		public void RemoveAccessory()
		{
			// 外す
			Accessory unitUserDataAccessory = GetAccessory();
			if( unitUserDataAccessory != null )
			{
				// Removes every entry for this character from the accessory's list; this happens
				// before the ID is cleared, so GetAccessory still finds the old accessory here.
				unitUserDataAccessory.m_aiCharacterIDList.RemoveAll( (charaID) => charaID == m_Character.charaID );
			}

			// リセット
			m_iAccessoryID			= 0;
			// Falls back to the base values, dropping any accessory bonus.
			m_iAttack.Value			= m_iAttackBase.Value;
			m_iHitPoint.Value		= m_iHitPointBase.Value;
		}

		/// <summary>
		/// アクセサリセット
		/// </summary>
		public void SetAccessory( int id )
		{
			// Only leaders may equip accessories; for a support this logs an error and changes
			// nothing.
			if( ! m_Character.leader )
			{
				Debug.LogError( "leader is false." );
				return;
			}

			// リセット
			RemoveAccessory();

			// アクセサリ
			Accessory accessory = UserDataManager.GetAccessory( id );
			// An ID with no owned accessory leaves the character unequipped after the reset.
			if( accessory == null )
			{
				return;
			}

			// セット
			SetAccessory( accessory );
		}

		/// <summary>
		/// アクセサリセット
		/// </summary>
		public void SetAccessory( Accessory accessory )
		{
			if( ! m_Character.leader )
			{
				Debug.LogError( "leader is false." );
				return;
			}

			// This overload does not clear the list of a previously equipped accessory; the ID
			// overload calls RemoveAccessory first for that.
			if( accessory == null )
			{
				return;
			}

			// 外す
			accessory.m_aiCharacterIDList.RemoveAll( (charaID) => charaID == m_Character.charaID );

			// セット
			accessory.m_aiCharacterIDList.Add( m_Character.charaID );
			m_iAccessoryID		= accessory.m_Accessory.AccessoryID;
			// Bonuses come from the accessory's own level fields; e.g. base attack 200 with an
			// m_iAttackUp of 20 gives 220.
			m_iAttack.Value		= m_iAttackBase.Value		+ accessory.m_iAttackUp;
			m_iHitPoint.Value	= m_iHitPointBase.Value		+ accessory.m_iHitPointUp;
		}

		/// <summary>
		/// アクセサリ取得
		/// </summary>
		public Accessory GetAccessory()
		{
			return UserDataManager.GetAccessory( m_iAccessoryID );
		}
	}
}
