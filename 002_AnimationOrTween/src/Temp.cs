/*
 * Keeps values carried between screens: selected IDs, grow power, friend search and present
 * settings, gain notices for characters and accessories, a team list, and serial code input with
 * its server result.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// テンポラリ
	/// </summary>
	public class Temp : Base
	{
		public long						m_lUniqueID;					// ユニークID
		public int						m_iCharacterID;					// CharacterID
		public int						m_iAccessoryID;					// アクセサリID
		public int						m_iGrowPower;					// 育成パワー
		public string					m_strFriendSearch;				// フレンド検索ヒット文字列
		public string					m_strBirthDate;					// 誕生日
		public Constant.eFriendSearchType	m_eFriendSearch;				// フレンド検索タイプ
		public Constant.ePresentReceiveType	m_ePresentReceiveType;			// プレゼント取得タイプ
		/// <summary>
		/// Both notice lists start empty; each entry pairs a present ID with how the character or
		/// accessory was gained.
		/// </summary>
		public List<UserDataStructures.Present.PostCharacterInfo>	m_aPostCharacterList	= new List<UserDataStructures.Present.PostCharacterInfo>();			// 獲得キャラクターリスト
		public List<UserDataStructures.Present.PostAccessoryInfo>	m_aPostAccessoryList	= new List<UserDataStructures.Present.PostAccessoryInfo>();			// 獲得アクセサリリスト
		public List<UserDataStructures.Team>		m_aTeamList	= new List<UserDataStructures.Team>();	// チームリスト
		public string					m_strSerialCode;				// サーバーから送られてきたデータ照合に使われるシリアル
		public Constant.eSerialCodeResult	m_eSerialCodeResult;			// サーバーから送られてきたデータ照合の結果を持つ変数
	}
}
