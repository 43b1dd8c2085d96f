/*
 * Posts the temp m_lUniqueID as public_id to friend/request and accepts a 200 reply without
 * reading any field or changing the cached friend lists.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 friend/request
/// </summary>
public class NetworkElement_friend_request : NetworkElement_friend
{
	// コンストラクタ
	public NetworkElement_friend_request()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "request";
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
		// The local friend list is not updated here.
		return true;
	}
}
