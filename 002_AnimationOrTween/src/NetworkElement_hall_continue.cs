/*
 * Builds the hall "continue" request URL and, on success, copies the reply's "coin" integer into
 * the current user's pirate coin count.
 */
using System;

public class NetworkElement_hall_continue : NetworkElement_hall
{
	public NetworkElement_hall_continue() : base()
	{
	}

	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "continue";
	}

	protected override Boolean Callback_OnSuccess()
	{
		JsonDic json = this.GetJson();
		UserDataStructures.User user = UserDataManager.GetUser();

		user.m_iPirateCoin = json.GetInt("coin");

		return true;
	}
}
