/*
 * Posts an area id to area/open and, on a 200 reply, reads the returned "area_list" into the
 * cached area list through NetworkUtility.ReadAreaList.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 area/open
/// </summary>
public class NetworkElement_area_open : NetworkElement_area
{
	// コンストラクタ
	public NetworkElement_area_open()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "open";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		var post = new Dictionary<string, object>();
		// m_lUniqueID is a shared temp slot that the friend requests also send as public_id, so it
		// must hold the area id when Initialize runs.
		post.Add("area_id", UserDataManager.GetTemp().m_lUniqueID);
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();
		List<UserDataStructures.Area> area_list = UserDataManager.GetAreaList(false);

		// エリアリストの取得
		JsonList area_json = json.GetJsonList("area_list");
		NetworkUtility.ReadAreaList(area_json, area_list);

		return true;
	}
}
