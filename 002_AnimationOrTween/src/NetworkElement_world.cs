/*
 * Base for world requests, appending "world/" to the inherited request URL.
 */
using UnityEngine;

public class NetworkElement_world : NetworkElement_JSON
{
	public NetworkElement_world()
	{
	}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "world/";
	}
}
