/*
 * Posts the temp character id and accessory id to chara/accessory/set. On a 200 reply it passes
 * the returned "accessory_list" object to NetworkUtility.ReadAccessoryList.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 chara/accessory/set
/// </summary>
public class NetworkElement_chara_accessory_set : NetworkElement_chara
{
	// コンストラクタ
	public NetworkElement_chara_accessory_set()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "accessory/set";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		// Both ids are read from UserDataManager temp when Initialize calls GetPost, so they must
		// be set before then.
		post.Add("chara_id", UserDataManager.GetTemp().m_iCharacterID);
		post.Add("accessory_id", UserDataManager.GetTemp().m_iAccessoryID);
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();

		// アクセサリーリストの取得
		JsonDic accessory_list = json.GetJsonDic("accessory_list");
		NetworkUtility.ReadAccessoryList(accessory_list);

		return true;
	}
}
