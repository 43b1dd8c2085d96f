/*
 * Fetches purchase totals and history, storing the free and purchased counts on the purchase
 * record and handing the history entries to NetworkUtility to fill that record's history list.
 */
using System.Collections.Generic;

/// <summary>
/// 課金
/// </summary>
public class NetworkElement_purchase_history : NetworkElement_purchase
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "history";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		// Returns null rather than a dictionary, so what is sent is up to how the base request
		// treats a null post.
		return null;
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		UserDataStructures.Purchase purchase = UserDataManager.GetPurchase();
		purchase.free = data.GetInt("free");
		purchase.purchase = data.GetInt("purchase");

		JsonList purchaseHistoryList = data.GetJsonList("purchase_history_list");

		NetworkUtility.ReadPurchaseHistoryList(purchaseHistoryList, purchase.m_aHistoryList);

		return true;
	}
}
