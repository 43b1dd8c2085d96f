/*
 * Posts the ID held in UserDataManager.GetTemp() as stage_id to the stage "open" endpoint. It then
 * passes the returned "open_stage_list" to NetworkUtility.ReadOpenStageList together with the list
 * from GetStageList(false).
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_stage_open : NetworkElement_stage
{
	public NetworkElement_stage_open(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "open";
	}

	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("stage_id", UserDataManager.GetTemp().m_lUniqueID );
		return data;
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic a_Json = GetJson();

		List<Stage> a_StageList = UserDataManager.GetStageList(false);
		JsonList a_OpenStageList = a_Json.GetJsonList("open_stage_list");
		NetworkUtility.ReadOpenStageList( a_OpenStageList, a_StageList );

		return true;
	}
}
