/*
 * Claims a batch of character presents. It posts each chosen present ID with its receive type,
 * plus a box number that depends on the current scene. On success it refreshes berry, growth power
 * and the character list from the response.
 */
using System.Collections.Generic;

/// <summary>
/// プレゼント
/// </summary>
public class NetworkElement_present_chara : NetworkElement_present
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "chara";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		// The box is 1 in the Player scene and 2 in any other scene, the same rule the other
		// present claims use.
		dict.Add("get_box", SceneManager.Instance.CurrentScene == SceneManager.eScene.Player ? 1 : 2);

		Dictionary<string, object> dictPresetList = new Dictionary<string, object>();
		UserDataStructures.Temp temp = UserDataManager.GetTemp();
		for (int i = 0; i < temp.m_aPostCharacterList.Count; i++) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			UserDataStructures.Present.PostCharacterInfo pc = temp.m_aPostCharacterList[i];
			d.Add("type", (int)pc.m_eGetType);
			// Each present ID string maps to {"type": n}; one list entry per present is required,
			// since a duplicate ID makes Dictionary.Add throw.
			dictPresetList.Add(pc.m_lPresentID.ToString(), d);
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
		// 所持成長秘伝書数
		user.m_iGrowPower = data.GetInt("growth_power");

		// キャラクターリスト
		JsonDic getCharaJo = data.GetJsonDic("chara_list");
		NetworkUtility.ReadCharacterList(getCharaJo);

		return true;
	}
}
