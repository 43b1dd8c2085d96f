/*
 * Posts GameManager's cheat value under "cheat_status" to cheat/send and keeps the inherited
 * success handling, so a 200 reply is accepted without reading any field.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 cheat/send
/// </summary>
public class NetworkElement_cheat_send : NetworkElement_cheat
{
	// コンストラクタ
	public NetworkElement_cheat_send()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "send";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		// The value is read when Initialize calls GetPost, not when the object is constructed.
		post.Add("cheat_status", SingletonMonoBehaviour<GameManager>.Instance.GetCheat());
		return post;
	}
}
