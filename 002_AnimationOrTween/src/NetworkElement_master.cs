/*
 * Base for master data requests that adds "master/" to the parent request URL.
 */
using System;

public class NetworkElement_master : NetworkElement_JSON
{
	public NetworkElement_master() : base()
	{
	}
	
	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "master/";
	}
}
