/*
 * Posts the temp m_lUniqueID as public_id to friend/agree. On a 200 reply it drops every PENDING
 * entry from the cached friend list and refills them from "receive_list", leaving REGIST entries
 * as they are.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 friend/agree
/// </summary>
public class NetworkElement_friend_agree : NetworkElement_friend
{
	// コンストラクタ
	public NetworkElement_friend_agree()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "agree";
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

		// 申請列削除
		friend_list.RemoveAll( friend => friend.m_eFriendState == Constant.eFriendState.PENDING );

		// フレンド申請一覧
		JsonDic receive_json = json.GetJsonDic("receive_list");
		// Entries read here are tagged PENDING, matching what was just removed.
		NetworkUtility.ReadFriendList(receive_json, friend_list, Constant.eFriendState.PENDING);

		return true;
	}
}
