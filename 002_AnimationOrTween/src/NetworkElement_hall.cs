using UnityEngine;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 hall/
/// </summary>
public class NetworkElement_hall : NetworkElement_JSON
{
	// コンストラクタ
	public NetworkElement_hall()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		// Path segment shared by hall requests.
		return base.GetRequestURL() + "hall/";
	}
}
