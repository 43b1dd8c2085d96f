using UnityEngine;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 charaのルート
/// </summary>
public class NetworkElement_chara : NetworkElement_JSON
{
	// コンストラクタ
	public NetworkElement_chara()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		// Path segment shared by all chara requests.
		return base.GetRequestURL() + "chara/";
	}
}
