/*
 * Posts a search type and keyword to friend/search. On a 200 reply it fills the friend search list
 * from "player_list", with every entry in state NONE.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 friend/search
/// </summary>
public class NetworkElement_friend_search : NetworkElement_friend
{
	// コンストラクタ
	public NetworkElement_friend_search()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "search";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();

		// 検索タイプ
		// 1：フレンドID
		// ２：名前
		post.Add("type", (UserDataManager.GetTemp().m_eFriendSearch == Constant.eFriendSearchType.ID) ? 1 : 2);
		// 検索キーワード
		post.Add("string", UserDataManager.GetTemp().m_strFriendSearch);
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();
		List<UserDataStructures.Friend> friend_list = UserDataManager.GetFriendSearchList(true);

		// フレンド検索一覧
		JsonDic search_json = json.GetJsonDic("player_list");
		// Results are tagged NONE, which keeps them apart from REGIST and PENDING entries.
		NetworkUtility.ReadFriendList(search_json, friend_list, Constant.eFriendState.NONE);

		return true;
	}
}
