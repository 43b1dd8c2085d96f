/*
 * Buys a shop item by posting the unique ID of the item article held in the shop's temporary
 * state. It then refreshes the user's coin, berry, growth power, ticket and dance point totals
 * from the response.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_shop_item_purchase : NetworkElement_shop
{
	public NetworkElement_shop_item_purchase(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "item/purchase";
	}

	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("seq", UserDataManager.GetShop().m_Temp.m_ItemArticle.m_lUniqueID );
		return data;
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic	a_Json = GetJson();
		User    a_User = UserDataManager.GetUser();
		
		// Each value replaces the stored total rather than being added to it.
		a_User.m_iPirateCoin	 = a_Json.GetInt("coin");
		a_User.m_iBerry			 = a_Json.GetInt("berry");
		a_User.m_iGrowPower		 = a_Json.GetInt("growth_power");
		a_User.m_iDanceHallTicket= a_Json.GetInt("ticket");
		a_User.m_iDancePoint	 = a_Json.GetInt("dp");

		// 所持アイテムデータを更新する
		JsonDic a_ItemList = a_Json.GetJsonDic("item_list");
		NetworkUtility.ReadItemList( a_ItemList );

		return true;
	}
}
