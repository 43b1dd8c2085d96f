/*
 * Calls the transfer "issue" endpoint without a post body of its own and stores the returned
 * transfer_code in the shared Transfer data.
 */
using static UserDataStructures;

public class NetworkElement_transfer_issue : NetworkElement_transfer
{
	public NetworkElement_transfer_issue(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "issue";
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic a_Json = GetJson();
		
		Transfer a_Transfer = UserDataManager.GetTransfer();
		a_Transfer.m_strCode = a_Json.GetString("transfer_code", true);
		return true;
	}
}
