/*
 * Fills the present log list from a response whose present_list has the same shape as the pending
 * list's, mapping each ID-keyed entry into a Present record.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレゼント
/// </summary>
public class NetworkElement_present_log : NetworkElement_present
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "log";
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		// This writes to the log list, not to the pending present list, so viewing the history
		// does not disturb presents that are waiting.
		List<UserDataStructures.Present> presentLogList = UserDataManager.GetPresentLogList(true);

		JsonDic presentData = data.GetJsonDic("present_list");
		if ( presentData != null ) {
			ICollection keys = presentData.GetKeys();
			if ( keys != null ) {
				foreach ( string key in keys ) {
					JsonDic pd = presentData.GetJsonDic(key);
					UserDataStructures.Present present = new UserDataStructures.Present();
					// A non-numeric key gives ID 0; a detail_flag of exactly 1 enables the detail
					// text, and an unparseable in_date leaves DateTime.MinValue.
					long.TryParse(key, out present.m_lUniqueID);
					present.m_strMessage = pd.GetString("message");
					present.m_iMessageID = pd.GetInt("message_id");
					present.m_eItemID = (Constant.eItemID)pd.GetInt("id");
					present.m_iValue = pd.GetInt("num");
					present.m_strDetail = pd.GetString("detail");
					present.m_bDetail = (pd.GetInt("detail_flag") == 1) ? (true) : (false);
					DateTime.TryParse(pd.GetString("in_date"), out present.m_dtDateTime);
					presentLogList.Add(present);
				}
			}
		}
		
		return true;
	}
}
