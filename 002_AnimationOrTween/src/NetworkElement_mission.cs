/*
 * Reports a mission result to the mission endpoint using the ID stored in the temporary user data,
 * then refreshes which missions are marked cleared. The response replaces the cleared set: every
 * CLEAR mission is reset to NONE, then each mission ID in the response is marked CLEAR with its
 * clear time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------
// ミッションの実績報告をします.
//------------------------------------------------------------
public class NetworkElement_mission : NetworkElement_JSON
{
	//============================================================
	// 生成と破棄.
	//============================================================
	public NetworkElement_mission() : base()
	{
	}

	//============================================================
	// 通信.
	//============================================================
	//------------------------------------------------------------
	//------------------------------------------------------------
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "mission";
	}

	//------------------------------------------------------------
	//------------------------------------------------------------
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> table = new Dictionary<string, object>();
		// The ID is read from UserDataManager.GetTemp(), so it must be set there before the
		// request is sent.
		table.Add("mission_id", UserDataManager.GetTemp().m_lUniqueID);
		return table;
	}

	//------------------------------------------------------------
	//------------------------------------------------------------
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();
		List<UserDataStructures.Mission> list = UserDataManager.GetMissionList(false);

		foreach (UserDataStructures.Mission mission in list) {
			if (mission.m_eMissionState == Constant.eMissionState.CLEAR) {
				mission.m_eMissionState = Constant.eMissionState.NONE;
			}
		}
		// The reset above has already run when keys is null, so returning false here leaves no
		// mission marked CLEAR.
		ICollection keys = json.GetKeys();
		if (keys == null) {
			return false;
		}
		foreach (string key in keys) {
			JsonDic temp4 = json.GetJsonDic(key);
			if (temp4 == null) {
				continue;
			}
			int id = temp4.GetInt("mission_id");
			// Only the first mission with a matching ID is updated, and a response ID with no
			// match is ignored. For example, response IDs 5 and 9 with only mission 5 in the list
			// mark just mission 5.
			foreach (UserDataStructures.Mission mission in list) {
				if (mission.m_Mission.MissionID == id) {
					mission.m_eMissionState = Constant.eMissionState.CLEAR;
					System.DateTime.TryParse(temp4.GetString("in_date", true), out mission.m_ClearTime);
					break;
				}
			}
		}

		return true;
	}
}
