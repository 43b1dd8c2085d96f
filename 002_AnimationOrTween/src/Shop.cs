using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// ショップ
	/// </summary>
	public class Shop : Base
	{
		/// <summary>
		/// All sections are created up front. Each one has its own period and sale flag.
		/// </summary>
		public Coin					m_Coin			= new Coin();			// コイン
		public Item					m_Item			= new Item();			// アイテム
		public Extension			m_Extension		= new Extension();		// 拡張
		public Temp					m_Temp			= new Temp();			// 一時保持

		/// <summary>
		/// コイン
		/// </summary>
		public class Coin
		{
			public DateTime					m_dtStart;						// 開始日時
			public DateTime					m_dtEnd;						// 終了日時
			public bool						m_bSale;						// セール
			public List<Article>			m_aArticleList = new List<Article>();	// 記事リスト

			/// <summary>
			/// 記事
			/// </summary>
			public class Article
			{
				public long					m_lUniqueID;					// ユニークID
				public string				m_strText;						// 表示品名
				public int					m_iNumber;						// ショップ中コイン数(課金処理でプレイヤーに付与する)
				public int					m_iSaleNumber;					// セール中コイン数
				public int					m_iPrice;						// 価格
				/// <summary>
				/// Passed to App Store purchase processing.
				/// </summary>
				public string				m_strProductID;					// ProductID(App Storeにおける課金処理に使用)
			}
		}

		/// <summary>
		/// 物品
		/// </summary>
		public class Item
		{
			public DateTime					m_dtStart;						// 開始日時
			public DateTime					m_dtEnd;						// 終了日時
			public bool						m_bSale;						// セール
			public List<Article>			m_aArticleList	= new List<Article>();	// 記事リスト

			/// <summary>
			/// 記事
			/// </summary>
			public class Article
			{
				public long					m_lUniqueID;					// ユニークID
				/// <summary>
				/// INVALID until it is set.
				/// </summary>
				public Constant.eItemID		m_eConsumeItemID	= Constant.eItemID.INVALID;	// 購入アイテム(ID)
				public int					m_iConsumeItemNumber;			// 購入アイテム数
				public int					m_iShopItemID;					// 購入物品ID
			}
		}

		/// <summary>
		/// 拡張
		/// </summary>
		public class Extension
		{
			public DateTime					m_dtStart;						// 開始日時
			public DateTime					m_dtEnd;						// 終了日時
			public bool						m_bSale;						// セール
			public List<Article>			m_aArticleList	= new List<Article>();	// 記事リスト

			/// <summary>
			/// 記事
			/// </summary>
			public class Article
			{
				public long					m_lUniqueID;					// ユニークID
				public int					m_iCoin;						// 拡張に必要なコイン
				public int					m_iExtensionNumber;				// 拡張数
			}
		}

		public class Temp
		{
			/// <summary>
			/// The article picked for the purchase in progress.
			/// </summary>
			public Coin.Article			m_CoinArticle;							// 購入するコイン
			public Item.Article			m_ItemArticle;							// 購入する物品
			public string				m_strToken;								// トークン
			public string				m_strReceipt	= "receipt";			// コインレシート
			public bool					m_bDialog;								// ポップアップ表示
		}
	}
}
