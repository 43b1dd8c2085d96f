/*
 * Keeps the dance hall and DP gacha schedules and results for the user, and picks the entry that
 * is active at the current game time. Each Get method scans its list in order and returns the
 * first entry whose start and end both bracket UserDataManager.GetEtc().GetTime(). The normal and
 * event halls also require their flag in Management to be set. The static GetStep, GetTitle and
 * GetDancePointRate map a rate onto a step list sorted by ascending m_iRateMin. The nested classes
 * hold rivals, BGM favorites saved in PlayerPrefs, rankings, payouts and results.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// ダンスホール
	/// </summary>
	public class DanceHall : Base
	{
		/// <summary>
		/// Stored apart from the lists; the getters below neither read nor update this field.
		/// </summary>
		public DanceHallInfo				m_NormalDanceHall;		// ダンスホール
		public DanceHallInfo				m_EventDanceHall;		// イベントダンスホール
		public DPgasyaInfo					m_DPgasya;				// DPガシャ
		public Constant.eDPgasyaLeaves		m_eDPgasyaLeaves;		// DPガシャ残留タイプ

		public List<DanceHallInfo>			m_aNormalDanceHallList	= new List<DanceHallInfo>();	// ダンスホールリスト
		public List<DanceHallInfo>			m_aEventDanceHallList	= new List<DanceHallInfo>();	// イベントダンスホールリスト
		public List<DPgasyaInfo>			m_aDPgasyaList	= new List<DPgasyaInfo>();	// DPガシャ
		public List<Present.GetAccessoryInfo>	m_aGetList	= new List<Present.GetAccessoryInfo>();		// 獲得アイテム
		public List<Result>					m_aResultList	= new List<Result>();	// 結果


		/// <summary>
		/// Defaults to one ticket per entry until it is overwritten.
		/// </summary>
		public int							m_iNormalConsumeTicket	= 1;		// ダンスホール参加券消費数
		public int							m_iEventConsumeTicket	= 1;		// イベントダンスホール参加券消費数
		public ParameterStructures.DanceHall	m_SelectDanceHall;		// ダンスホール
		public Rival						m_SelectDanceHallRival;		// 選択ダンスホールライバル


		/// <summary>
		/// ポップアップ数取得
		/// </summary>
		public int GetPopupCount()
		{
			// Counts how many DP gacha draws the user's current dance points can pay for.
			DPgasyaInfo dp = GetDPgasya();
			if( dp == null )
			{
				return 0;
			}

			UserDataStructures.User user = UserDataManager.GetUser();

			// Integer division rounds down, so 250 points at a cost of 100 gives 2; a cost of zero
			// or less yields 0 instead of dividing.
			int num = ( dp.m_iConsumeDancePoint <= 0 ) ? 0 : user.m_iDancePoint / dp.m_iConsumeDancePoint;

			return num;
		}

		/// <summary>
		/// ダンスホール取得
		/// </summary>
		public DanceHallInfo GetNormalDanceHall()
		{
			// When the flag in Management is off, no scheduled hall is returned, whatever its
			// dates.
			if( ! UserDataManager.GetManagement().m_DanceHall.m_bEnable )
			{
				return null;
			}

			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( DanceHallInfo normalDanceHall in m_aNormalDanceHallList )
			{
				// Both bounds are inclusive, and when windows overlap the first matching entry in
				// list order wins.
				if( normalDanceHall.m_dtStart <= now && now <= normalDanceHall.m_dtEnd )
				{
					return normalDanceHall;
				}
			}

			return null;
		}

		/// <summary>
		/// イベントダンスホール取得
		/// </summary>
		public DanceHallInfo GetEventDanceHall()
		{
			if( ! UserDataManager.GetManagement().m_DanceHall.m_bEventEnable )
			{
				return null;
			}

			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( DanceHallInfo eventDanceHall in m_aEventDanceHallList )
			{
				if( eventDanceHall.m_dtStart <= now && now <= eventDanceHall.m_dtEnd )
				{
					return eventDanceHall;
				}
			}

			return null;
		}

		/// <summary>
		/// DPガシャ取得
		/// </summary>
		public DPgasyaInfo GetDPgasya()
		{
			// Unlike the hall getters, no Management flag gates the DP gacha; only the date window
			// does.
			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( DPgasyaInfo dPgasyaInfo in m_aDPgasyaList )
			{
				if( dPgasyaInfo.m_dtStart <= now && now <= dPgasyaInfo.m_dtEnd )
				{
					return dPgasyaInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// レートから現在の海賊見習いステップ取得
		/// </summary>
		public static int GetStep( int rate, List<Step> stepList )
		{
			int i = 0;
			// Counts steps until the first one whose minimum is above the rate, so the list must
			// be sorted ascending by m_iRateMin for the count to mean steps reached.
			foreach( Step step in stepList )
			{
				if( rate < step.m_iRateMin )
				{
					break;
				}
				i ++;
			}
			// The result is 1-based. With minimums 0, 100 and 300, a rate of 150 counts 2 and
			// returns 2, and a rate below the first minimum still returns 1.
			i = Mathf.Max( i, 1 ); // 0はあり得ない
			return i;
		}

		/// <summary>
		/// レートから現在の見習いランク取得
		/// </summary>
		public static string GetTitle( int rate, List<Step> stepList )
		{
			int i = 0;
			foreach( Step step in stepList )
			{
				if( rate < step.m_iRateMin )
				{
					break;
				}
				i ++;
			}
			// Turns the count into a 0-based index: with minimums 0, 100 and 300, a rate of 150
			// picks index 1 and a rate of 500 picks index 2. The list needs at least one step,
			// since index 0 is read even for a rate below every minimum.
			i = Mathf.Max( i - 1, 0 ); // 0はあり得る
			ParameterStructures.Message param = new ParameterStructures.Message();
			// The step's text ID is resolved through the dance hall message table.
			param.Initialize( ParameterManager.eTable.DANCE_HALL_MESSAGE, stepList[ i ].m_iTextID );
			return param.GetMessage();
		}

		/// <summary>
		/// レートから現在のDP倍率取得
		/// </summary>
		public static float GetDancePointRate( int rate, List<Step> stepList )
		{
			int i = 0;
			foreach( Step step in stepList )
			{
				if( rate < step.m_iRateMin )
				{
					break;
				}
				i ++;
			}
			// Uses the same indexing as GetTitle, so the multiplier of the highest step reached
			// applies.
			i = Mathf.Max( i - 1, 0 ); // 0はあり得る
			return stepList[ i ].m_fDancePointRate;
		}

		public class Rival
		{
			public Constant.eRivalType		m_eRivalType;			// ライバルタイプ
			public int						m_iID;					// ライバルID
			public string					m_strName;				// ユーザー名
			public string					m_strTitle;				// 称号
			public int						m_iRank;				// ランク
			public int						m_iRate;				// レート
			public int						m_iStep;				// ステップ
			public int						m_iHitPoint;			// 体力
			public int						m_iLeaderCharacterID;	// リーダーキャラクター
			public int						m_iLevel;				// リーダーレベル
			public int						m_iAttack;				// 攻撃
			public int						m_iAccessoryID;			// アクセサリ
			public int						m_iAccessoryLevel;		// アクセサリ装着レベル
			public SupportCharacter[]		m_aSupportCharacterList	= new SupportCharacter[ 5 ];	// サポートキャラクター

			/// <summary>
			/// Fills this rival from a ghost row and marks it as GHOST; it returns false only when
			/// the row is null.
			/// </summary>
			public bool InitializeFromGhost( ParameterStructures.DanceHallGhost dancehallghost )
			{
				if( dancehallghost == null )
				{
					return false;
				}

				m_eRivalType				= Constant.eRivalType.GHOST;
				m_iID						= dancehallghost.ghost_ID;
				m_iRate						= dancehallghost.rate;
				m_strName					= dancehallghost.user_name;
				m_iRank						= dancehallghost.rank;
				m_strTitle					= dancehallghost.title;
				m_iHitPoint					= dancehallghost.HP;
				m_iLeaderCharacterID		= dancehallghost.leader_chara_ID;
				m_iLevel					= dancehallghost.leader_level;
				m_iAttack					= dancehallghost.leader_attack;
				// Reads indexes 0 to 4 of the ghost's support ID and attack arrays, so both need
				// at least five entries; each slot gets a new SupportCharacter.
				for( int i=0; i<m_aSupportCharacterList.Length; i++)
				{
					m_aSupportCharacterList[ i ] = new SupportCharacter();
					m_aSupportCharacterList[ i ].m_iCharacterID = dancehallghost.support_chara_ID[ i ];
					m_aSupportCharacterList[ i ].m_iAttack		= dancehallghost.support_attack[ i ];
				}

				return true;
			}

			/// <summary>
			/// サポートキャラクター
			/// </summary>
			public class SupportCharacter
			{
				public int				m_iCharacterID;			// キャラクターID
				public int				m_iLevel;				// キャラクターレベル
				public int				m_iAttack;				// キャラクター攻撃力
			}
		}
		/// <summary>
		/// BGM
		/// </summary>
		public class BGM
		{
			// DanceHallID<PrefID>の形でセーブする Constant から直接キーにアクセスできないのでここで宣言する力技
			private const string PREFERENCE_KEY_FAVORITE = "UserDataStructures.DanceHall.BGM.m_bFavorite";

			public ParameterStructures.DanceHall	m_DanceHall;	// ダンスホール
			public bool								m_bFavorite;	// お気に入り

			/// <summary>
			/// セーブ
			/// </summary>
			public void Save()
			{
				if( m_DanceHall == null )
				{
					return;
				}

				// The key is the constant prefix followed by the hall ID, so each hall has its own
				// saved flag; true is stored as 1 and false as 0.
				PlayerPrefs.SetInt( PREFERENCE_KEY_FAVORITE + m_DanceHall.Hall_ID.ToString(), m_bFavorite ? 1 : 0 );
			}

			/// <summary>
			/// ロード
			/// </summary>
			public void Load()
			{
				if( m_DanceHall == null )
				{
					return;
				}

				// A hall with no saved key reads back as 0 from PlayerPrefs, and so as not a
				// favorite.
				m_bFavorite = PlayerPrefs.GetInt( PREFERENCE_KEY_FAVORITE + m_DanceHall.Hall_ID.ToString() ) == 1 ? true : false;
			}
		}

		public class Ranking
		{
			public long					m_lUniqueID;			// ユニークID
			public string				m_strName;				// 名前
			public int					m_iRank;				// ランク
			public int					m_iRate;				// レート
			public int					m_iOrder;				// 順位
			public ParameterStructures.Character	m_Character;	// キャラクター
			public int					m_iLevel;				// キャラクターレベル
		}

		/// <summary>
		/// 順位ダンスポイント支払い
		/// </summary>
		public class RankingPay
		{
			public int								m_iMinRank;				// 最小順位
			public int								m_iMaxRank;				// 最大順位
			public List<RankingPayItem>				m_aPayItem = new List<RankingPayItem>();	// 支払いアイテムリスト
		}

		/// <summary>
		/// 順位ダンスポイント支払い
		/// </summary>
		public class RankingPayItem
		{
			public Constant.eItemID					m_eItemID;				// アイテムID
			public int								m_iItemNumber;			// アイテム数
		}

		/// <summary>
		/// 結果
		/// </summary>
		public class Result
		{
			public long					m_lUniqueID;			// ユニークID
			public Constant.eDanceHallType	m_eDanceHallType;	// ダンスホールタイプ
			public string				m_strEventName;			// 名前
			public DateTime				m_dtStart;				// 開始時間
			public DateTime				m_dtEnd;				// 終了時間
			public int					m_iOrder;				// 順位
			public int					m_iRate;				// レート
			public int					m_iTitleTextID;			// TitleText - DanceHallMessage.xlsx[DanceHallMessageParameter]textID
		}

		/// <summary>
		/// 称号
		/// </summary>
		public class Title
		{
			public long	m_lUniqueID;
			public int	m_iMinRate;				// レート下限
			public int	m_iMaxRate;				// レート上限
			public string m_strTitle;			// 称号
		}

		/// <summary>
		/// ステップ
		/// </summary>
		public class Step
		{
			public long	m_lUniqueID;			// ユニークID
			/// <summary>
			/// Lower rate bound of this step; GetStep, GetTitle and GetDancePointRate compare the
			/// rate against it.
			/// </summary>
			public int	m_iRateMin;				// レート下限
			public int	m_iTextID;				// テキストID
			public float m_fDancePointRate;		// ダンスポイント倍率
			public float m_fEnemyHP;			// HP倍率
			public float m_fEnemyAttack;		// 攻撃倍率
		}

		/// <summary>
		/// ダンスホール情報
		/// </summary>
		public class DanceHallInfo
		{
			public long								m_lUniqueID;							// ユニークID
			public string							m_strEventName;							// イベント名
			public string							m_strDescription;						// イベント説明
			public DateTime							m_dtStart;								// 開始日時
			public DateTime							m_dtEnd;								// 終了日時
			public List<Rival>						m_aRivalList = new List<Rival>();		// ダンスホールライバルリスト
			public List<BGM>						m_aBGMList = new List<BGM>();			// ダンスホールBGMリスト
			public List<Ranking>					m_aRankingList = new List<Ranking>();	// 順位リスト
			public List<Ranking>					m_aHigherRankingList = new List<Ranking>();	// 順位リスト上位
			public List<RankingPay>					m_aRankingPayList = new List<RankingPay>();	// 順位ダンスポイント支払いリスト
			public List<Step>						m_aStepList = new List<Step>();			// ステップリスト
		}

		/// <summary>
		/// DPガシャ情報
		/// </summary>
		public class DPgasyaInfo
		{
			public long								m_lUniqueID;			// ユニークID
			/// <summary>
			/// Cost of one draw; GetPopupCount divides the user's dance points by it.
			/// </summary>
			public int								m_iConsumeDancePoint;	// 消費ダンスポイント
			public DateTime							m_dtStart;				// 開始日時
			public DateTime							m_dtEnd;				// 終了日時
		}
	}
}
