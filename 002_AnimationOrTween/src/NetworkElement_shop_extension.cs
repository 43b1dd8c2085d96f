/*
 * Posts the unique ID of the first extension article to the shop "extension" endpoint. The
 * response then overwrites the user's character possession cap and coin count.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_shop_extension : NetworkElement_shop
{
	public NetworkElement_shop_extension(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "extension";
	}

	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Only element 0 is sent, so the extension list filled by NetworkElement_shop_list must
		// hold at least one article.
		data.Add("seq", UserDataManager.GetShop().m_Extension.m_aArticleList[0].m_lUniqueID );
		return data;
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic a_Json = GetJson();
		User    a_User = UserDataManager.GetUser();
		a_User.m_iCharacterPossessionMax = a_Json.GetInt("count_chara");
		a_User.m_iPirateCoin             = a_Json.GetInt("coin");
		return true;
	}
}
