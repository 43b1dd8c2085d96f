/*
 * Posts the world id from the temp user data to world/open. It then refreshes the stored world map
 * list from the reply's world_list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkElement_world_open : NetworkElement_world
{
	public NetworkElement_world_open()
	{
	}

	public override string GetRequestURL()
	{
		// This is appended after "world/", which gives the path world/open.
		return base.GetRequestURL() + "open";
	}

	protected override Dictionary<string, object> GetPost()
	{ 
		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("world_id", UserDataManager.GetTemp().m_lUniqueID);
		return post;
	}

    protected override bool Callback_OnSuccess()
    {
		JsonDic json = GetJson();

		// エリア情報
		List<UserDataStructures.WorldMap> worldMapList = UserDataManager.GetWorldMapList(false);
		JsonList lstJson = json.GetJsonList("world_list");
		// Reads the reply's world_list into the list returned by GetWorldMapList.
		NetworkUtility.ReadWorldMapList(lstJson, worldMapList);
	
        return true;
    }	
}
