using UnityEngine;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 friend/
/// </summary>
public class NetworkElement_friend : NetworkElement_JSON
{
	// コンストラクタ
	public NetworkElement_friend()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		// Path segment shared by friend requests.
		return base.GetRequestURL() + "friend/";
	}
}
