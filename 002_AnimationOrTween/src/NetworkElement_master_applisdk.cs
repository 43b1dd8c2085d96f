/*
 * Fetches the app SDK list from the applisdk endpoint and replaces the SDK list in the shared
 * management data with it. The success callback reads the JSON response and rebuilds that list in
 * place, and it always reports success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------
// サーバーから必要なデータを取得します.
//------------------------------------------------------------
public class NetworkElement_master_applisdk : NetworkElement_master
{
	//============================================================
	// 生成と破棄.
	//============================================================
	public NetworkElement_master_applisdk() : base()
	{
	}

	//============================================================
	// 通信.
	//============================================================
	//------------------------------------------------------------
	//------------------------------------------------------------
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "applisdk";
	}

	//------------------------------------------------------------
	//------------------------------------------------------------
	protected override bool Callback_OnSuccess()
	{
		// App系のSDKリスト.
		JsonDic json = GetJson();
		UserDataStructures.Management management = UserDataManager.GetManagement();

		// The list is cleared before the response is read, so a response without appli_sdk_list
		// leaves it empty instead of keeping stale entries.
		management.m_aSDKList.Clear();
		JsonDic json1 = json.GetJsonDic("appli_sdk_list");

		if (json1 != null) {
			ICollection keys = json1.GetKeys();

			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.Management.SDK sdk = new UserDataStructures.Management.SDK();

					// Each key is the SDK's numeric ID. A key that does not parse as a long, such
					// as "abc", is skipped and adds no entry.
					if (long.TryParse(key, out sdk.m_lUniqueID) == true) {
						JsonDic temp4 = json1.GetJsonDic(key);
						sdk.m_strName		= temp4.GetString("sdk_name", true);
						// Only a flag of exactly 1 enables the SDK; 0, 2 or any other value gives
						// false.
						sdk.m_bEnable		= (temp4.GetInt("enable_flag") == 1) ? true : false;

						management.m_aSDKList.Add(sdk);
					}
				}
			}
		}



		return true;
	}
}
