/*
 * Calls the stage "continue" endpoint with no post body of its own, then replaces the user's coin
 * count with the returned "coin" value.
 */
using static UserDataStructures;

public class NetworkElement_stage_continue : NetworkElement_stage
{
	public NetworkElement_stage_continue(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "continue";
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic	a_Json = GetJson();
		User	a_User = UserDataManager.GetUser();

		a_User.m_iPirateCoin = a_Json.GetInt("coin");

		return true;
	}
}
