/*
 * Posts the public ID and transfer code from the shared Transfer data to the transfer "input"
 * endpoint. The returned platform and token are then stored back into that Transfer.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_transfer_input : NetworkElement_transfer
{
	public NetworkElement_transfer_input(){}
	
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "input";
	}
	
	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();

		Transfer a_Transfer = UserDataManager.GetTransfer();
		data.Add("public_id"	, a_Transfer.m_lUniqueID );
		data.Add("transfer_code", a_Transfer.m_strCode );

		return data;
	}
	
	protected override bool Callback_OnSuccess()
	{
		JsonDic	a_Json = GetJson();
		
		Transfer a_Transfer = UserDataManager.GetTransfer();
		// The integer platform_id is cast straight to Constant.ePlatform, so a value outside the
		// enum's members is kept unnamed.
		a_Transfer.m_ePlatform = (Constant.ePlatform)a_Json.GetInt("platform_id");
		a_Transfer.m_strToken  = a_Json.GetString("token", true);
		
		return true;
	}
}
