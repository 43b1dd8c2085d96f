/*
 * Posts the stored purchase receipt to the shop "androidverify" endpoint. The returned purchase
 * token and dialog flag go into the shop's temporary state, and the returned coin count replaces
 * the user's coin total.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_shop_androidverify : NetworkElement_shop
{
	public NetworkElement_shop_androidverify(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "androidverify";
	}
	
	/// <summary>
	/// The request_id argument is ignored, and the base header is always built with -1.
	/// </summary>
	protected override Dictionary<string, string> GetHeader(long request_id = -1)
	{
		Dictionary<string,string> header = base.GetHeader(-1);
		return header;
	}

	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("purchase_data", UserDataManager.GetShop().m_Temp.m_strReceipt );
		return data;
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic a_Json = GetJson();
		
		Shop a_Shop = UserDataManager.GetShop();
		a_Shop.m_Temp.m_strToken = a_Json.GetString("purchase_token",true);
		a_Shop.m_Temp.m_bDialog  = a_Json.GetBool("purchase_dialog_flag");

		User a_User = UserDataManager.GetUser();
		a_User.m_iPirateCoin = a_Json.GetInt("coin");

		return true;
	}
}
