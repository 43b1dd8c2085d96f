using UnityEngine;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 areaのルート
/// </summary>
public class NetworkElement_area : NetworkElement_JSON
{
	// コンストラクタ
	public NetworkElement_area()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		// Path segment shared by all area requests.
		return base.GetRequestURL() + "area/";
	}
}
