/*
 * Holds the player's profile, currencies, progress and dance hall standing, and derives rank data
 * from experience. SetExperience looks up the rank for a total and calls SetRank only when that
 * rank differs. SetRank refreshes maximum stamina and the next threshold from the rank table. The
 * title and multiplier methods pass the user's rates, with the active hall's step list, to the
 * static DanceHall helpers. GetTrophy and GetPopupCount total values taken from other
 * UserDataManager lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// ユーザー
	/// </summary>
	public class User : Base
	{
		public long					m_lUniqueID;												// ユニークID
		public string				m_strName				= "テスト";						// 名前
		public int					m_iGroupID				= 0;							// グループID

		public string				m_strBirthDate;												// 誕生日
		public bool					m_bPurchaseConsent		= false;						// 機能制限
		/// <summary>
		/// Protected, along with the experience fields, so the rank changes only through
		/// SetExperience or SetRankDirect.
		/// </summary>
		protected int				m_iRank;													// ランク
		protected int				m_iExperience;												// 経験値
		protected int				m_iExperienceNext;											// 次経験値
		public WorldMap				m_WorldMap;													// 海域
		public Area					m_Area;														// エリア
		public Stage				m_Stage;													// ステージ
		public StageGuerrilla		m_StageGuerrilla;											// ゲリラバトル
		public StageWeek			m_StageWeek;												// 曜日バトル

		/// <summary>
		/// Starts at Constant.UNIQUE_ID_MIN until a team is chosen.
		/// </summary>
		public long					m_lSelectedTeamID		= Constant.UNIQUE_ID_MIN;		// 編成チームID
		public Constant.ePlace		m_ePlace;													// 居場所
		public int					m_iSelectedUnitID;											// ユニット
		public int					m_iCharacterPossessionMax = 30;								// キャラクター所持数(最大値)
		public int					m_iAccessoryPossessionMax = Constant.ACCESSORY_POSESSION_MAX;	// 装備所持数(最大値)
		public int					m_iBerry;													// ベリー
		public int					m_iPirateCoin;												// 海賊コイン
		public int					m_iGrowPower;												// キャラ育成パワー
		public int					m_iDancePoint;												// ダンスポイント
		public int					m_iDanceHallTicket;											// ダンスホール参加券
		public int					m_iDanceHallOrder;											// ダンスホール順番
		public int					m_iDanceHallRate;											// ダンスホールレート値
		public int					m_iDanceHallRateNext;										// ダンスホール次レート値
		public int					m_iDanceHallStep;											// ダンスホールステップ
		public int					m_iEventDanceHallOrder;										// イベントダンスホール順番
		public int					m_iEventDanceHallRate;										// イベントダンスホールレート値
		public int					m_iEventDanceHallRateNext;									// イベントダンスホール次レート値
		public int					m_iEventDanceHallStep;										// イベントダンスホールステップ
		public int					m_iHitPoint;												// HP
		public int					m_iStamina;													// スタミナ
		public int					m_iStaminaMax;												// スタミナ最大値
		public long					m_lStaminaRecoveryTime;										// スタミナ回復時間
		public int					m_iBattleCount;												// バトル回数
		public long					m_lBestScore;												// ハイスコア
		public int					m_iBestCombo;												// コンボ
		public int					m_iHallPlayCount;											// ダンスホール挑戦
		public int					m_iBerryGalmetroCount;											// ベリーガシャ
		public int					m_iCoinGalmetroCount;											// コインガシャ
		public int					m_iEventGalmetroCount;											// イベントガシャ
		public int					m_iLoginCount;												// ログイン回数
		public bool					m_bMojaLinkStatus		= false;							// モジャ連携
		public bool					m_bNotice				= true;								// 通知
		public Cooperator			m_Cooperator			= new Cooperator();					// 助っ人
		public Friend				m_BattleFriend;												// バトル
		public int					m_iFriendRequestCount;										// 申請数
		public int					m_iFriendRequestCountTemp;									// 申請数
		public DateTime				m_dtGuerrillaStart		= new DateTime();					// ゲリラバトル開始時間
		public Temp					m_Temp					= new Temp();						// 一時


		/// <summary>
		/// Static limits that can be reassigned; SetRank checks Constant.RANK_MAX, not this field.
		/// </summary>
		public static int			RANK_MAX		= 99;
		public static int			EXPERIENCE_MAX	= 99999;
		public static int			GROWPOWER_MAX	= 99999;
		public static int			DANCE_POINT_MAX	= 9999;


		/// <summary>
		/// ランク直接セット
		/// </summary>
		public void SetRankDirect( int rank )
		{
			// Sets only the rank; unlike SetRank, it leaves maximum stamina and next-rank
			// experience as they are.
			m_iRank = rank;
		}

		/// <summary>
		/// ランク取得
		/// </summary>
		public int GetRank()
		{
			return m_iRank;
		}

		/// <summary>
		/// 経験値取得
		/// </summary>
		public int GetExperience()
		{
			return m_iExperience;
		}

		/// <summary>
		/// 次ランク経験値取得
		/// </summary>
		public int GetExperienceNext()
		{
			return m_iExperienceNext;
		}

		/// <summary>
		/// 経験値セット
		/// </summary>
		public bool SetExperience( int exp )
		{
			// Experience is stored even when the rank stays the same, and the return value reports
			// only a rank change.
			m_iExperience = exp;

			int rank = ParameterStructures.Rank.GetRankFromExperience( exp );
			if( rank == GetRank() )
			{
				return false;
			}

			SetRank( rank );
			return true;
		}

		/// <summary>
		/// ランクセット
		/// </summary>
		protected void SetRank( int rank )
		{
			ParameterStructures.Rank rankStatus = new ParameterStructures.Rank();
			// An unknown rank leaves maximum stamina, rank and threshold all unchanged.
			if( ! rankStatus.InitializeFromRank( rank ) )
			{
				return;
			}

			m_iStaminaMax = rankStatus.stamina;
			m_iRank = rank;

			// Zero at Constant.RANK_MAX or when the next rank's row is missing.
			m_iExperienceNext = 0;
			rank ++;
			if( rank <= Constant.RANK_MAX )
			{
				ParameterStructures.Rank rankStatusNext = new ParameterStructures.Rank();
				if( rankStatusNext.InitializeFromRank( rank ) )
				{
					m_iExperienceNext = rankStatusNext.experience_point;
				}
			}
		}

		/// <summary>
		/// 海賊見習いランク取得
		/// </summary>
		public string GetDanceHallTitle()
		{
			// Uses the time-window lookup, so when no hall is active or halls are turned off the
			// title is an empty string.
			DanceHall.DanceHallInfo normalDanceHall = UserDataManager.GetDanceHall().GetNormalDanceHall();
			if( normalDanceHall == null )
			{
				return "";
			}
			string title = DanceHall.GetTitle( m_iDanceHallRate, normalDanceHall.m_aStepList );
			return title;
		}

		/// <summary>
		/// 海賊見習いランク(イベントダンスホール)取得
		/// </summary>
		public string GetEventDanceHallTitle()
		{
			DanceHall.DanceHallInfo eventDanceHall = UserDataManager.GetDanceHall().GetEventDanceHall();
			if( eventDanceHall == null )
			{
				return "";
			}
			string title = DanceHall.GetTitle( m_iEventDanceHallRate, eventDanceHall.m_aStepList );
			return title;
		}

		/// <summary>
		/// ダンスポイント倍率取得
		/// </summary>
		public float GetDancePointRate()
		{
			// Reads the stored m_NormalDanceHall field rather than calling GetNormalDanceHall, and
			// returns 0 when that field is null.
			DanceHall.DanceHallInfo normalDanceHall = UserDataManager.GetDanceHall().m_NormalDanceHall;
			if( normalDanceHall == null )
			{
				return 0f;
			}
			float rate = DanceHall.GetDancePointRate( m_iDanceHallRate, normalDanceHall.m_aStepList );
			return rate;
		}

		/// <summary>
		/// ダンスポイント倍率(イベントダンスホール)取得
		/// </summary>
		public float GetEventDancePointRate()
		{
			// Same as above for the event hall, through m_EventDanceHall.
			DanceHall.DanceHallInfo eventDanceHall = UserDataManager.GetDanceHall().m_EventDanceHall;
			if( eventDanceHall == null )
			{
				return 0f;
			}
			float rate = DanceHall.GetDancePointRate( m_iEventDanceHallRate, eventDanceHall.m_aStepList );
			return rate;
		}

		/// <summary>
		/// トロフィー数取得
		/// </summary>
		public int GetTrophy()
		{
			int trophy = 0;

			// Adds up the trophies recorded on every stage in the list UserDataManager returns.
			List<Stage> stageList = UserDataManager.GetStageList( false );
			foreach( Stage stage in stageList )
			{
				trophy += stage.m_iTrophy;
			}

			return trophy;
		}

		/// <summary>
		/// ポップアップ数取得
		/// </summary>
		public int GetPopupCount()
		{
			// Presents count only up to Constant.PRESENT_MAX; friend requests and pending missions
			// are then added. For example, 3 presents, 2 requests and 1 mission give 6 when 3 is
			// under the cap.
			int count = Math.Min( UserDataManager.GetPresentList(false).Count, Constant.PRESENT_MAX ) +
						m_iFriendRequestCount +
						UserDataManager.GetPendingMissionNum();
			return count;
		}

		/// <summary>
		/// 助っ人
		/// </summary>
		public class Cooperator
		{
			/// <summary>
			/// Totals for friend and other helpers; each Item in m_aItemList keeps its own counts.
			/// </summary>
			public int						m_iFriendCount;				// 友達の数
			public int						m_iOtherCount;				// その他の数
			public List<Item>				m_aItemList		= new List<Item>();		// 助っ人リスト

			/// <summary>
			/// 助っ人
			/// </summary>
			public class Item
			{
				public ParameterStructures.Item		m_Item;			// マスターデータ
				public int							m_iFriendNumber;// 友達の数
				public int							m_iOtherNumber;	// その他の数
			}
		}

		/// <summary>
		/// 一時
		/// </summary>
		public class Temp
		{
			public string				m_strUserName;			// ユーザー名
		}
	}
}
