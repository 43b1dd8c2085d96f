/*
 * Base for invite requests that adds "invite/" to the parent request URL.
 */
using System;

public class NetworkElement_invite : NetworkElement_JSON
{
	public NetworkElement_invite() : base()
	{
	}
	
	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "invite/";
	}
}
