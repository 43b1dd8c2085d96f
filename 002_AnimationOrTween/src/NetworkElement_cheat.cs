using UnityEngine;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 cheatのルート
/// </summary>
public class NetworkElement_cheat : NetworkElement_JSON
{
	// コンストラクタ
	public NetworkElement_cheat()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		// Path segment shared by cheat requests.
		return base.GetRequestURL() + "cheat/";
	}
}
