/*
 * Posts the stored receipt to the shop "iosverify" endpoint and replaces the user's coin count
 * with the response's "coin" value.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_shop_iosverify : NetworkElement_shop
{
	public NetworkElement_shop_iosverify(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "iosverify";
	}

	/// <summary>
	/// The request_id argument is ignored, and the base header is always built with -1 instead.
	/// </summary>
	protected override Dictionary<string, string> GetHeader(long request_id = -1)
	{
		Dictionary<string,string> header = base.GetHeader(-1);
		return header;
	}

	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("receipt", UserDataManager.GetShop().m_Temp.m_strReceipt );
		return data;
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic	a_Json = GetJson();
		User    a_User = UserDataManager.GetUser();
		a_User.m_iPirateCoin = a_Json.GetInt("coin");
		return true;
	}
}
