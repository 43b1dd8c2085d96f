/*
 * Keeps the berry, coin and event gacha schedules and returns the one that is active at the
 * current game time. GetBerry, GetCoin and GetEvent each check their enable flag in Management
 * first. They then return the first list entry whose start and end both bracket
 * UserDataManager.GetEtc().GetTime(). GetPopupCount builds on GetBerry to count how many berry
 * draws the user can make, adding one when m_bOnceFree is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// ビブルカード
	/// </summary>
	public class GalmetroCard : Base
	{
		/// <summary>
		/// Stored apart from m_aBerryList; GetBerry neither reads nor updates it.
		/// </summary>
		public BerryInfo					m_Berry;				// ベリー
		public CoinInfo						m_Coin;					// コイン
		public EventInfo					m_Event;				// イベント
		public Constant.eGalmetroCardLeaves	m_eGalmetroCardLeaves;		// ビブルカード残留タイプ
		public bool							m_bRare;				// レア

		public List<BerryInfo>				m_aBerryList	= new List<BerryInfo>();	// ベリーリスト
		public List<CoinInfo>				m_aCoinList		= new List<CoinInfo>();		// コインリスト
		public List<EventInfo>				m_aEventList	= new List<EventInfo>();	// イベントリスト
		public List<PostInfo>				m_aPostList		= new List<PostInfo>();		// 配置情報
		public List<Present.GetCharacterInfo>	m_aGetList		= new List<Present.GetCharacterInfo>();		// ガシャ獲得リスト
		/// <summary>
		/// When set, GetPopupCount adds one draw on top of what the berry balance can pay for.
		/// </summary>
		public bool							m_bOnceFree;					// 毎日ベリー無料


		/// <summary>
		/// ポップアップ数取得
		/// </summary>
		public int GetPopupCount()
		{
			// Without an active berry schedule the count is 0, even when the free flag is set.
			BerryInfo berry = GetBerry();
			if( berry == null )
			{
				return 0;
			}

			UserDataStructures.User user = UserDataManager.GetUser();

			// Divides the user's berries by m_iBerry1, rounding down: 350 berries with an
			// m_iBerry1 of 100 gives 3, or 4 with the free flag. An m_iBerry1 of zero or less
			// counts as 0 draws before the free draw is added.
			int num = ( berry.m_iBerry1 <= 0 ) ? 0 : user.m_iBerry / berry.m_iBerry1;

			if( m_bOnceFree )
			{
				num ++;
			}

			return num;
		}

		/// <summary>
		/// ベリー取得
		/// </summary>
		public BerryInfo GetBerry()
		{
			// When the berry flag in Management is off, no schedule is returned, whatever its
			// dates.
			if( ! UserDataManager.GetManagement().m_GalmetroCard.m_bBerryEnable )
			{
				return null;
			}

			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( BerryInfo berry in m_aBerryList )
			{
				// Both bounds are inclusive, and when windows overlap the first matching entry in
				// list order wins.
				if( berry.m_dtStart <= now && now <= berry.m_dtEnd )
				{
					return berry;
				}
			}

			return null;
		}

		/// <summary>
		/// コイン取得
		/// </summary>
		public CoinInfo GetCoin()
		{
			// Same flag-then-window lookup as GetBerry, gated by the coin flag.
			if( ! UserDataManager.GetManagement().m_GalmetroCard.m_bCoinEnable )
			{
				return null;
			}

			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( CoinInfo coin in m_aCoinList )
			{
				if( coin.m_dtStart <= now && now <= coin.m_dtEnd )
				{
					return coin;
				}
			}

			return null;
		}

		/// <summary>
		/// イベント取得
		/// </summary>
		public EventInfo GetEvent()
		{
			// Same lookup again, gated by the event flag.
			if( ! UserDataManager.GetManagement().m_GalmetroCard.m_bEventEnable )
			{
				return null;
			}

			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( EventInfo eventInfo in m_aEventList )
			{
				if( eventInfo.m_dtStart <= now && now <= eventInfo.m_dtEnd )
				{
					return eventInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// 配置情報
		/// </summary>
		public class PostInfo
		{
			public int								m_iRate;	// レート
		}

		/// <summary>
		/// ベリー情報
		/// </summary>
		public class BerryInfo
		{
			public long								m_lUniqueID;				// ユニークID
			public int								m_iBerry1;
			public int								m_iBerry11;
			public DateTime							m_dtStart;					// 開始日時
			public DateTime							m_dtEnd;					// 終了日時

			/// <summary>
			/// Character IDs in the normal pool of this berry schedule; m_aRareList holds the rare
			/// pool.
			/// </summary>
			public List<GetInfo>					m_aNormalList	= new List<GetInfo>();	// キャラクター獲得リスト(ノーマル)
			public List<GetInfo>					m_aRareList		= new List<GetInfo>();	// キャラクター獲得リスト(レア)
		}

		/// <summary>
		/// リーダーキャラクター情報
		/// </summary>
		public class LeaderCharacter
		{
			public int								m_iCharacterID;				// キャラID
			public int								m_iMaxLevel;				// MAXレベル
			public int								m_iMaxAttack;				// 最大攻撃
			public int								m_iMaxHitPoint;				// 最大HP
		}

		/// <summary>
		/// サポートキャラクター情報
		/// </summary>
		public class SupportCharacter
		{
			public int								m_iCharacterID;				// キャラID
		}

		/// <summary>
		/// コイン情報
		/// </summary>
		public class CoinInfo
		{
			public long								m_lUniqueID;				// ユニークID
			public int								m_iCoin1;
			public int								m_iCoin11;
			public string							m_strLeaderIntroduction;	// リーダー紹介
			public string							m_strSupportIntroduction;	// サポート紹介
			public DateTime							m_dtStart;					// 開始日時
			public DateTime							m_dtEnd;					// 終了日時

			/// <summary>
			/// Leader entries carry maximum level, attack and HP for display along with the ID;
			/// support entries carry only the ID.
			/// </summary>
			public List<LeaderCharacter>			m_aLeaderList	= new List<LeaderCharacter>();	// リーダーキャラクターリスト
			public List<SupportCharacter>			m_aSupportList	= new List<SupportCharacter>();	// サポートキャラクターリスト

			public List<GetInfo>					m_aNormalList	= new List<GetInfo>();	// キャラクター獲得リスト(ノーマル)
			public List<GetInfo>					m_aRareList		= new List<GetInfo>();	// キャラクター獲得リスト(レア)
		}

		/// <summary>
		/// イベント情報
		/// </summary>
		public class EventInfo
		{
			public long								m_lUniqueID;				// ユニークID
			public int								m_iCoin1;
			public int								m_iCoin11;
			public string							m_strEventName;				// イベント名
			public string							m_strBannerURL;				// バナー
			public string							m_strPrefab;				// プレハブ
			public string							m_strLeaderIntroduction;	// リーダー紹介
			public string							m_strSupportIntroduction;	// サポート紹介
			public DateTime							m_dtStart;					// 開始日時
			public DateTime							m_dtEnd;					// 終了日時

			public List<LeaderCharacter>			m_aLeaderList	= new List<LeaderCharacter>();	// リーダーキャラクターリスト
			public List<SupportCharacter>			m_aSupportList	= new List<SupportCharacter>();	// サポートキャラクターリスト

			public List<GetInfo>					m_aNormalList	= new List<GetInfo>();	// キャラクター獲得リスト(ノーマル)
			public List<GetInfo>					m_aRareList		= new List<GetInfo>();	// キャラクター獲得リスト(レア)
		}

		/// <summary>
		/// キャラクター獲得情報
		/// </summary>
		public class GetInfo
		{
			public int								m_iCharacterID;				// キャラID
		}
	}
}
