/*
 * Calls chara/accessory/remove with no body, so it goes out as a GET, and accepts any 200 reply
 * without reading a field.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 chara/accessory/remove
/// </summary>
public class NetworkElement_chara_accessory_remove : NetworkElement_chara
{
	// コンストラクタ
	public NetworkElement_chara_accessory_remove()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "accessory/remove";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		// Null makes NetworkElement send the request with no body.
		return null;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		return true;
	}
}
