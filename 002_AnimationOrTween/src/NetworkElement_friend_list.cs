/*
 * Calls friend/list with no body, as a GET. On a 200 reply it fills the friend list from
 * "friend_list" as REGIST and from "receive_list" as PENDING.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 friend/list
/// </summary>
public class NetworkElement_friend_list : NetworkElement_friend
{
	// コンストラクタ
	public NetworkElement_friend_list()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "list";
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();
		List<UserDataStructures.Friend> friend_list = UserDataManager.GetFriendList(true);

		// フレンド一覧
		JsonDic regist_json = json.GetJsonDic("friend_list");
		// REGIST entries are read before PENDING ones, so they come first in the list.
		NetworkUtility.ReadFriendList(regist_json, friend_list, Constant.eFriendState.REGIST);

		// フレンド申請一覧
		JsonDic pending_json = json.GetJsonDic("receive_list");
		NetworkUtility.ReadFriendList(pending_json, friend_list, Constant.eFriendState.PENDING);

		return true;
	}
}
