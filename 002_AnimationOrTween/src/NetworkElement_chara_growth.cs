/*
 * Posts a character id and an amount of growth power to chara/growth. On a 200 reply it stores the
 * user's remaining growth power and updates one character from the same JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 chara/growth
/// </summary>
public class NetworkElement_chara_growth : NetworkElement_chara
{
	// コンストラクタ
	public NetworkElement_chara_growth()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "growth";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("chara_id", UserDataManager.GetTemp().m_iCharacterID);
		post.Add("use_growth_power", UserDataManager.GetTemp().m_iGrowPower);
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();

		// 残同調力の読み取り
		UserDataStructures.User user_info = UserDataManager.GetUser();
		// The server's remaining total replaces the local value rather than being subtracted from
		// it.
		user_info.m_iGrowPower = json.GetInt("growth_power");

		// キャラクター情報の取得
		UserDataStructures.Character character = UserDataManager.GetCharacter(json.GetInt("chara_id"));
		// ReadCharacter receives the whole root object, not a nested field.
		NetworkUtility.ReadCharacter(json, character);

		return true;
	}
}
