/*
 * Describes a team as one leader ID plus five support IDs, each resolved through
 * UserDataManager.GetCharacter, and sums the team's HP from those characters.
 */
using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// チーム
	/// </summary>
	public class Team : Base
	{
		public long						m_lUniqueID;			// ユニークID
		public string					m_strName;				// 名前
		public int						m_iLeaderCharacterID;	// リーダーCharacterID
		public int[]					m_aiSupportCharacterID	= new int[ 5 ];	//<Parameter.xls[CharacterParameter]charaID>


		/// <summary>
		/// HP取得
		/// </summary>
		public int GetHitPoint()
		{
			int hp = 0;

			Character leader = GetLeaderCharacter();
			if( leader != null )
			{
				// Uses m_iHitPoint rather than the base value, so a leader's accessory bonus is
				// included.
				hp += leader.m_iHitPoint.Value;
			}

			// Slots whose lookup returns null add nothing, so empty slots lower the total rather
			// than stop it.
			for( int i=0; i<5; i++ )
			{
				Character support = GetSupportCharacter( i );
				if( support != null )
				{
					hp += support.m_iHitPoint.Value;
				}
			}

			return hp;
		}

		/// <summary>
		/// リーダーキャラクター取得
		/// </summary>
		public Character GetLeaderCharacter()
		{
			return UserDataManager.GetCharacter( m_iLeaderCharacterID );
		}

		/// <summary>
		/// サポートキャラクター取得
		/// </summary>
		public Character GetSupportCharacter( int index )
		{
			// The index must be 0 to 4 to stay within the support array.
			return UserDataManager.GetCharacter( m_aiSupportCharacterID[ index ] );
		}
	}
}
