/*
 * Posts the product ID of the coin article held in the shop's temporary state to the shop
 * "androidcheck" endpoint. The response's "token" string is then stored in that same temporary
 * state.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_shop_androidcheck : NetworkElement_shop
{
	public NetworkElement_shop_androidcheck(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "androidcheck";
	}

	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("platform_product_id", UserDataManager.GetShop().m_Temp.m_CoinArticle.m_strProductID );
		return data;
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic a_Json = GetJson();
		
		Shop a_Shop = UserDataManager.GetShop();
		a_Shop.m_Temp.m_strToken = a_Json.GetString("token",true);

		return true;
	}
}
