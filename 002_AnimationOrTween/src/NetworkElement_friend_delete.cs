/*
 * Posts the temp m_lUniqueID as public_id to friend/delete. On a 200 reply it drops every REGIST
 * entry from the cached friend list and refills them from "friend_list", leaving PENDING entries
 * untouched.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 friend/delete
/// </summary>
public class NetworkElement_friend_delete : NetworkElement_friend
{
	// コンストラクタ
	public NetworkElement_friend_delete()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "delete";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("public_id", UserDataManager.GetTemp().m_lUniqueID);
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();
		List<UserDataStructures.Friend> friend_list = UserDataManager.GetFriendList(false);

		// フレンド一覧の再取得
		friend_list.RemoveAll( friend => friend.m_eFriendState == Constant.eFriendState.REGIST );
		JsonDic friend_json = json.GetJsonDic("friend_list");
		// Entries read here are tagged REGIST, the same state that was just removed.
		NetworkUtility.ReadFriendList(friend_json, friend_list, Constant.eFriendState.REGIST);

		return true;
	}
}
