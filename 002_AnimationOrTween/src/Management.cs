/*
 * Holds server-driven settings: feature flags for the shop, dance hall and gacha types, SDK and ad
 * lists, serial campaigns, and keys. Inside this class, the names DanceHall and GalmetroCard refer
 * to the nested flag classes, not the outer UserDataStructures types. Those outer types read these
 * flags through UserDataManager.GetManagement(). GetSerial returns the serial campaign that is
 * active at the current game time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// 管理
	/// </summary>
	public class Management : Base
	{
		public long						m_lStaminaRecoveryTime		= 0;							// スタミナ回復時間
		public List<SDK>				m_aSDKList					= new List<SDK>();				// SDKリスト
		public bool						m_bEnvironmentTest			= false;						// 環境接続テスト
		public List<Ad>					m_aAdList					= new List<Ad>();				// 広告リスト
		public Shop						m_Shop						= new Shop();					// ショップ
		public DanceHall				m_DanceHall					= new DanceHall();				// ダンスホール
		public GalmetroCard				m_GalmetroCard					= new GalmetroCard();				// ビブルカード
		public List<Present.Serial>		m_aSerialList				= new List<Present.Serial>();	// シリアルリスト
		public string					m_strCipherKey				= "ABCDEFGHIJKLMNOP";			// 暗号化キー
		public string					m_strPackListKey			= "PACKLISTKEY_HERE";			// packリストキー
		public bool						m_bUpdate					= true;							// 更新確認

		/// <summary>
		/// シリアル取得
		/// </summary>
		public Present.Serial GetSerial()
		{
			DateTime now = UserDataManager.GetEtc().GetTime();
			foreach( Present.Serial serial in m_aSerialList )
			{
				// Both bounds are inclusive; the first matching serial in list order is returned,
				// or null when none covers the current time.
				if( serial.m_dtStart <= now && now <= serial.m_dtEnd )
				{
					return serial;
				}
			}

			return null;
		}

		public class SDK
		{
			public long						m_lUniqueID									= 0;						// ユニークID
			public string					m_strName;																// 名前
			public bool						m_bEnable									= true;						// 有効
		}

		public class Shop
		{
			public bool						m_bEnable									= false;					// 有効
		}

		public class DanceHall
		{
			/// <summary>
			/// Off by default, so GetNormalDanceHall returns null until this is set to true.
			/// </summary>
			public bool						m_bEnable									= false;					// 有効
			public bool						m_bEventEnable								= false;					// イベント有効
		}

		public class GalmetroCard
		{
			/// <summary>
			/// All three gacha flags default to false, so GetBerry, GetCoin and GetEvent return
			/// null until the loaded data turns them on.
			/// </summary>
			public bool						m_bBerryEnable								= false;					// ベリー有効
			public bool						m_bCoinEnable								= false;					// コイン有効
			public bool						m_bEventEnable								= false;					// イベント有効
		}

		public class Ad
		{
			public long						m_lUniqueID									= 0;						// ユニークID
			public string					m_strLinkURL;															// リンクURL
			public string					m_strBannerURL;															// バナーURL
			public DateTime					m_dtStart									= new DateTime();			// 開始日時
			public DateTime					m_dtEnd										= new DateTime();			// 終了日時
		}
	}
}
