/*
 * Posts the coin article's product ID from the shop's temporary state to the shop "ioscheck"
 * endpoint, with no response handling of its own.
 */
using System.Collections.Generic;

public class NetworkElement_shop_ioscheck : NetworkElement_shop
{
	public NetworkElement_shop_ioscheck(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "ioscheck";
	}
	
	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("platform_product_id", UserDataManager.GetShop().m_Temp.m_CoinArticle.m_strProductID );
		return data;
	}
}
