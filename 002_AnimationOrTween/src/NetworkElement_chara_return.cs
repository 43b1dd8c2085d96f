/*
 * Posts the temp character id to chara/return and, on a 200 reply, overwrites the user's growth
 * power and berry with the values in the response.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 chara/return
/// </summary>
public class NetworkElement_chara_return : NetworkElement_chara
{
	// コンストラクタ
	public NetworkElement_chara_return()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "return";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add( "chara_id", UserDataManager.GetTemp().m_iCharacterID);
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();

		UserDataStructures.User user_info = UserDataManager.GetUser();
		// Both values are absolute totals from the server and replace the local ones.
		user_info.m_iGrowPower = json.GetInt("growth_power");
		user_info.m_iBerry = json.GetInt("berry");

		return true;
	}
}
