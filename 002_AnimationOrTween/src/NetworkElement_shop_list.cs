/*
 * Rebuilds the shop catalogue from the response: the coin, item and extension article lists. The
 * coin and item sections also set a sale flag and sale start and end times. Each list is a JSON
 * dictionary keyed by sequence number, and keys that parse as a long become the article's unique
 * ID. A missing coin or item section leaves that part of the shop data untouched, but the
 * extension list is cleared on every call.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using static UserDataStructures;

public class NetworkElement_shop_list : NetworkElement_shop
{
	public NetworkElement_shop_list(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "list";
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic a_Json = GetJson();
		Shop    a_Shop = UserDataManager.GetShop();

		JsonDic a_Coin = a_Json.GetJsonDic("shop_coin");
		if( a_Coin != null )
		{
			// Only a sale_flag of exactly 1 counts as a sale, so 0 or any other value, such as 2,
			// leaves m_bSale false.
			a_Shop.m_Coin.m_bSale = ( a_Coin.GetInt("sale_flag") == 1 ) ? true : false;

			// DateTime.TryParse writes DateTime.MinValue into the field when the string does not
			// parse, so an unparsable date replaces the stored start or end.
			DateTime.TryParse( a_Coin.GetString("sale_op_date",true), out a_Shop.m_Coin.m_dtStart );
			DateTime.TryParse( a_Coin.GetString("sale_ed_date",true), out a_Shop.m_Coin.m_dtEnd );
			
			// The list is cleared first so that it holds only this response's articles and none
			// from an earlier fetch.
			a_Shop.m_Coin.m_aArticleList.Clear();

			JsonDic a_List = a_Coin.GetJsonDic("list");
			if( a_List != null )
			{
				ICollection a_Keys = a_List.GetKeys();
				if( a_Keys != null )
				{
					foreach( string a_Seq in a_Keys )
					{
						Shop.Coin.Article a_Article = new Shop.Coin.Article();
						// A key such as "12" becomes unique ID 12, while a non-numeric key fails
						// TryParse and that article is not added.
						if( long.TryParse(a_Seq,out a_Article.m_lUniqueID) )
						{
							JsonDic a_ArticleJson = a_List.GetJsonDic(a_Seq);
							a_Article.m_strText = a_ArticleJson.GetString( "text_id", true );
							a_Article.m_iNumber = a_ArticleJson.GetInt( "coin_num" );
							a_Article.m_iSaleNumber = a_ArticleJson.GetInt( "coin_free" );
							a_Article.m_iPrice = a_ArticleJson.GetInt( "price" );
							a_Article.m_strProductID = a_ArticleJson.GetString( "product_id", true );
							a_Shop.m_Coin.m_aArticleList.Add(a_Article);
						}
					}
				}
			}
		}

		JsonDic a_Item = a_Json.GetJsonDic("shop_item");
		if( a_Item != null )
		{
			a_Shop.m_Item.m_bSale = ( a_Item.GetInt("sale_flag") == 1 ) ? true : false;

			DateTime.TryParse( a_Item.GetString("sale_op_date",true), out a_Shop.m_Item.m_dtStart );
			DateTime.TryParse( a_Item.GetString("sale_ed_date",true), out a_Shop.m_Item.m_dtEnd );

			a_Shop.m_Item.m_aArticleList.Clear();

			JsonDic a_List = a_Item.GetJsonDic("list");
			if( a_List != null )
			{
				ICollection a_Keys = a_List.GetKeys();
				if( a_Keys != null )
				{
					foreach( string a_Seq in a_Keys )
					{
						Shop.Item.Article a_Article = new Shop.Item.Article();
						if( long.TryParse(a_Seq,out a_Article.m_lUniqueID) )
						{
							JsonDic a_ArticleJson = a_List.GetJsonDic(a_Seq);
							a_Article.m_iShopItemID = a_ArticleJson.GetInt("set_id");
							a_Article.m_eConsumeItemID = (Constant.eItemID)a_ArticleJson.GetInt("consume_item_id");
							a_Article.m_iConsumeItemNumber = a_ArticleJson.GetInt("consume_item_num");
							a_Shop.m_Item.m_aArticleList.Add(a_Article);
						}
					}
				}
			}
		}

		a_Shop.m_Extension.m_aArticleList.Clear();

		JsonDic a_Extention = a_Json.GetJsonDic("shop_extension_list");
		if( a_Extention != null )
		{
			ICollection a_Keys = a_Extention.GetKeys();
			if( a_Keys != null )
			{
				foreach( string a_Seq in a_Keys )
				{
					Shop.Extension.Article a_Article = new Shop.Extension.Article();
					if( long.TryParse(a_Seq,out a_Article.m_lUniqueID) )
					{
						JsonDic a_ArticleJson = a_Extention.GetJsonDic(a_Seq);
						a_Article.m_iCoin = a_ArticleJson.GetInt("coin");
						a_Article.m_iExtensionNumber = a_ArticleJson.GetInt("extension_num");
						a_Shop.m_Extension.m_aArticleList.Add(a_Article);
					}
				}
			}
		}

		return true;
	}
}
