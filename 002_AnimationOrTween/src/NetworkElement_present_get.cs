/*
 * Claims a single present chosen by ID from the scene-dependent box. On success it refreshes every
 * currency the present could have added, re-reads the item list and removes each received present
 * from the local present list by matching IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレゼント
/// </summary>
public class NetworkElement_present_get : NetworkElement_present
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "get";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("get_box", SceneManager.Instance.CurrentScene == SceneManager.eScene.Player ? 1 : 2);
		// The present to claim is taken from the temporary data's m_lUniqueID.
		dic.Add("present_id", UserDataManager.GetTemp().m_lUniqueID);

		return dic;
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
		// 所持DP数
		user.m_iDancePoint = data.GetInt("dp");
		// キャラクター所持数
		user.m_iCharacterPossessionMax = data.GetInt("count_chara");
		// 所持ドクロコイン数
		user.m_iPirateCoin = data.GetInt("coin");
		// 所持チケット枚数
		user.m_iDanceHallTicket = data.GetInt("ticket");

		// アイテムリスト
		JsonDic getItemJo = data.GetJsonDic("item_list");
		NetworkUtility.ReadItemList(getItemJo);

		// Without get_present in the response, the local list is left as it is.
		JsonList presentIdList = data.GetJsonList("get_present");
		if ( presentIdList != null ) {
			System.Collections.IList aList = presentIdList.GetList();
			long[] ids = new long[aList.Count];
			aList.CopyTo(ids, 0);
			for ( int j = 0; j < ids.Length; j++ ) {
				// Only the first present with a matching ID is removed for each returned ID, and
				// unmatched IDs are ignored. For returned IDs [5, 9] and a list of [3, 5, 9], the
				// list ends as [3].
				for ( int i = 0, count = UserDataManager.GetPresentList(false).Count; i < count; i++ ) {
					if ( UserDataManager.GetPresentList(false)[i].m_lUniqueID == ids[j] ) {
						UserDataManager.GetPresentList(false).RemoveAt(i);
						count--;
						break;
					}
				}
			}
		}

		return true;
	}
}
