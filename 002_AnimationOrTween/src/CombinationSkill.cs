/*
 * Wraps a combination skill's master data with a usage flag. It checks the skill's ID against
 * characters' combination skill ID lists, either across every non-leader character from
 * UserDataManager or for one character given by ID.
 */
using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// 連結スキル
	/// </summary>
	public class CombinationSkill : Base
	{
		public ParameterStructures.CombinationSkill	m_CombinationSkill;			// マスターデータ
		public bool									m_bUse;						// 使用

		/// <summary>
		/// 現在のチームにいるキャラクター同士で有効か(合成したとき確認用)
		/// </summary>
		public bool IsValid()
		{
			System.Collections.Generic.List<UserDataStructures.Character> list = UserDataManager.GetCharacterList( false );
			foreach( UserDataStructures.Character data in list )
			{
				// Leaders are skipped, so only support characters can make the skill valid in this
				// overload.
				if( data.m_Character.leader )
				{
					continue;
				}

				// 連結スキルリストにあるかどうか
				foreach( int skillID in data.m_Character.combination_skill_ID )
				{
					if( skillID == m_CombinationSkill.combinationSkillID )
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 指定したcharacterの最新時点に有効な連結スキルかどうか(バトルでのダメージ計算用)
		/// </summary>
		public bool IsValid(int iCharaID)
		{
			UserDataStructures.Character data = UserDataManager.GetCharacter( iCharaID );
			// An unknown character ID yields false instead of an exception.
			if (data == null) {
				return false;
			}

			// 連結スキルリストにあるかどうか
			foreach( int skillID in data.m_Character.combination_skill_ID )
			{
				if( skillID == m_CombinationSkill.combinationSkillID )
				{
					return true;
				}
			}

			return false;
		}
	}
}
