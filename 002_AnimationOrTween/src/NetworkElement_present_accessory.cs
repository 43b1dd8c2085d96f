/*
 * Claims a batch of accessory presents. Each chosen present ID is posted with how it should be
 * received, along with the box that depends on the current scene. On success the user's berry
 * balance and accessory list are refreshed from the response.
 */
using System.Collections.Generic;

/// <summary>
/// プレゼント
/// </summary>
public class NetworkElement_present_accessory : NetworkElement_present
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "accessory";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		// The box is 1 while the Player scene is current and 2 in any other scene.
		dict.Add("get_box", SceneManager.Instance.CurrentScene == SceneManager.eScene.Player ? 1 : 2);

		Dictionary<string, object> dictPresetList = new Dictionary<string, object>();
		UserDataStructures.Temp temp = UserDataManager.GetTemp();
		for (int i = 0; i < temp.m_aPostAccessoryList.Count; i++) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			UserDataStructures.Present.PostAccessoryInfo pa = temp.m_aPostAccessoryList[i];
			d.Add("type", (int)pa.m_eGetType);
			// Keys are present IDs as strings, each mapped to {"type": n}; IDs 101 and 102 give
			// {"101":{...},"102":{...}}, and a repeated ID makes Dictionary.Add throw.
			dictPresetList.Add(pa.m_lPresentID.ToString(), d);
		}

		dict.Add("present_list", dictPresetList);

		return dict;
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		// ユーザー
		UserDataStructures.User user = UserDataManager.GetUser();
		// 所持ベリー金額
		user.m_iBerry = data.GetInt("berry");

		// アクセサリーリスト
		JsonDic getAccessoryJo = data.GetJsonDic("accessory_list");
		// Only berry and the accessory list are read back; other balances are left as they were.
		NetworkUtility.ReadAccessoryList(getAccessoryJo);

		return true;
	}
}
