/*
 * Uses a recovery item by posting its ID from the temporary data's m_lUniqueID. On success it
 * refreshes the stamina values and the item list, so both the restored stamina and the spent item
 * show.
 */
using System.Collections.Generic;

/// <summary>
/// ショップ回復アイテム使用
/// </summary>
public class NetworkElement_shop_recovery : NetworkElement_shop
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "recovery";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();

		// アイテムの種類を取得する
		dic.Add("item_id", UserDataManager.GetTemp().m_lUniqueID);

		return dic;
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		// スタミナ
		UserDataStructures.User user = UserDataManager.GetUser();
		// Current stamina, its maximum and the next recovery time are updated together, so the
		// recovery timer matches the new stamina.
		user.m_iStamina = data.GetInt("strength");
		user.m_iStaminaMax = data.GetInt("strength_max");
		user.m_lStaminaRecoveryTime = data.GetLong("next_recovery_time");

        JsonDic itemList = data.GetJsonDic("item_list");
		// The item list is re-read so the count of the used recovery item reflects the
		// consumption.
		NetworkUtility.ReadItemList(itemList);

		return true;
	}
}
