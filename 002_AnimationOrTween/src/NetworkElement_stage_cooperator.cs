/*
 * Requests the stage "cooperator" endpoint and reads the response's "cooperator_list" section into
 * the list returned by UserDataManager.GetCooperatorList(true). The reading is done by
 * NetworkUtility.ReadFriendList with friend state NONE.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_stage_cooperator : NetworkElement_stage
{
	public NetworkElement_stage_cooperator(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "cooperator";
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic a_Json = GetJson();

		// フレンドリストを更新する
		List<Friend> a_FriendList = UserDataManager.GetCooperatorList(true);
		JsonDic a_StageCooperatorList = a_Json.GetJsonDic("cooperator_list");
		NetworkUtility.ReadFriendList( a_StageCooperatorList, a_FriendList, Constant.eFriendState.NONE );

		return true;
	}
}
