/*
 * Posts the public ID and token from the shared Transfer data to the transfer "execute" endpoint,
 * with no response handling of its own. The token is the same field that
 * NetworkElement_transfer_input fills from its response.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_transfer_execute : NetworkElement_transfer
{
	public NetworkElement_transfer_execute(){}
	
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "execute";
	}
	
	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		
		Transfer a_Transfer = UserDataManager.GetTransfer();
		data.Add("public_id"	, a_Transfer.m_lUniqueID );
		data.Add("token"        , a_Transfer.m_strToken );
		
		return data;
	}
}
