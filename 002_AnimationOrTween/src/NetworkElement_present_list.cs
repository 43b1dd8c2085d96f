/*
 * Rebuilds the present list from present_list, which is keyed by present ID, turning each entry
 * into a Present with its message, item, amount, detail text and received date.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレゼント
/// </summary>
public class NetworkElement_present_list : NetworkElement_present
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "list";
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		List<UserDataStructures.Present> presentList = UserDataManager.GetPresentList(true);

		JsonDic presentData = data.GetJsonDic("present_list");
		if ( presentData != null ) {
			ICollection keys = presentData.GetKeys();
			if ( keys != null ) {
				foreach ( string key in keys ) {
					JsonDic pd = presentData.GetJsonDic(key);
					UserDataStructures.Present present = new UserDataStructures.Present();
					// A key that is not numeric leaves the ID at 0, which the claim request in
					// present_get would then post as is.
					long.TryParse(key, out present.m_lUniqueID);
					present.m_strMessage = pd.GetString("message");
					present.m_iMessageID = pd.GetInt("message_id");
					present.m_eItemID = (Constant.eItemID)pd.GetInt("id");
					present.m_iValue = pd.GetInt("num");
					present.m_strDetail = pd.GetString("detail");
					present.m_bDetail = (pd.GetInt("detail_flag") == 1) ? (true) : (false);
					// An in_date that cannot be parsed leaves DateTime.MinValue.
					DateTime.TryParse(pd.GetString("in_date"), out present.m_dtDateTime);
					presentList.Add(present);
				}
			}
		}
		
		return true;
	}
}
