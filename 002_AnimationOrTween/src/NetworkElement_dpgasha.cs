using UnityEngine;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 dpgashaのルート
/// </summary>
public class NetworkElement_dpgasha : NetworkElement_JSON
{
	// コンストラクタ
	public NetworkElement_dpgasha()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		// Path segment shared by DP gasha requests.
		return base.GetRequestURL() + "dpgasha/";
	}
}
