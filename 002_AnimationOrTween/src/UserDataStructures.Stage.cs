using UnityEngine;
using System.Collections.Generic;
using System;

public partial class UserDataStructures
{
	/// <summary>
	/// ステージ
	/// </summary>
	public class Stage : Base
	{
		public ParameterStructures.Stage	m_Stage;					// ステージマスターデータ

		// データ
		public int									m_iTrophy;			// 獲得トロフィー
		public int									m_iBestScore;		// ハイスコア
		public int									m_iPlayCount;		// プレイ回数
		/// <summary>
		/// Clearing a stage and getting its character are tracked separately.
		/// </summary>
		public bool									m_bClear;			// クリア（キャラを倒した）
		public bool									m_bEnemyGet;		// キャラ手に入れる
		public Constant.eStageState					m_eState;			// 状態
	}

	/// <summary>
	/// 曜日バトル
	/// </summary>
	public class StageWeek : Base
	{
		public long									m_lUniqueID;		// ユニークID
		public Constant.eDayWeek					m_eDayWeek;			// 曜日
		public string								m_strName;			// 名前
		public string								m_strDescription;	// 説明文
		public string								m_strBannerURL;		// バナー
		public DateTime								m_dtStart;			// 開始日時
		public DateTime								m_dtEnd;			// 終了日時
		/// <summary>
		/// Three stage IDs, fixed at construction.
		/// </summary>
		public int[]								m_aiStage		= new int[ 3 ];	// 曜日バトル<StageID>
	}

	/// <summary>
	/// ゲリラバトル
	/// </summary>
	public class StageGuerrilla : Base
	{
		/// <summary>
		/// グループ
		/// </summary>
		public class Group
		{
			/// <summary>
			/// ID
			/// </summary>
			public long					m_iID;

			/// <summary>
			/// 終了時間
			/// </summary>
			public DateTime					m_dtEnd		= new DateTime();

			/// <summary>
			/// 開始リスト
			/// </summary>
			public List<DateTime>			m_adtStartList	= new List<DateTime>();

			/// <summary>
			/// 終了
			/// </summary>
			public List<DateTime>			m_adtEndList	= new List<DateTime>();
		}

		public long							m_lUniqueID;			// ユニークID
		public string						m_strName;				// 名前
		public string						m_strPrefab;			// プレハブ
		public string						m_strBannerURL;			// バナー
		public Group						m_Group;				// グループ
		/// <summary>
		/// Starts empty. m_Group is a separate single reference.
		/// </summary>
		public List<Group>					m_aGroup		= new List<Group>();	// グループリスト
		/// <summary>
		/// Three slots each, fixed at construction.
		/// </summary>
		public int[]						m_aiStage		= new int[ 3 ];		// ステージ<StageID>
		public int[]						m_aiTrophy		= new int[ 3 ];		// 倒したゲリラのトロフィー数<ゲリラバトル(BattleType.GUERRILLA)TrophyRequired>
	}
}
