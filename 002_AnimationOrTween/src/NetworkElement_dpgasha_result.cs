/*
 * Posts a DP gasha id and a draw count to dpgasha/result. On a 200 reply it stores the user's
 * remaining dance points and replaces the dance hall's obtained-accessory list with
 * "get_accessory_list".
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 dpgasha/result
/// </summary>
public class NetworkElement_dpgasha_result : NetworkElement_dpgasha
{
	// コンストラクタ
	public NetworkElement_dpgasha_result()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "result";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
		UserDataStructures.DanceHall.DPgasyaInfo dpgasya = danceHall.m_DPgasya;
		if(dpgasya == null)
		{
			// With no gasha info the post is null, so the request is sent without a body.
			return null;
		}

		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("dpgasha_id", dpgasya.m_lUniqueID);
		switch (danceHall.m_eDPgasyaLeaves)
		{
		// A single draw always sends a count of 1.
		case Constant.eDPgasyaLeaves.ONCE:
			post.Add("count", 1);
			break;
		case Constant.eDPgasyaLeaves.SEVERAL:
			// Draws as many as the dance points afford, using integer division; 1000 points at 300
			// per draw gives 3, then the cap is applied. A cost of 0 or less sends 0.
			int count = (dpgasya.m_iConsumeDancePoint > 0) ? UserDataManager.GetUser().m_iDancePoint / dpgasya.m_iConsumeDancePoint : 0;
			count = Mathf.Min(count, Constant.DP_GASYA_SEVERAL_MAX);
			post.Add("count", count);
			break;
		default:
			// Any other value is logged and the post goes out with dpgasha_id but no "count".
			Debug.LogError("m_eDPgasyaLeaves = " + danceHall.m_eDPgasyaLeaves);
			break;
		}
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();

		// DP残高を格納しておく
		UserDataStructures.User user_info = UserDataManager.GetUser();
		// The server's balance replaces the local dance points.
		user_info.m_iDancePoint = json.GetInt("dp");

		// ガシャ結果を格納しておく
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
		// Cleared first so the list holds only this draw's results.
		danceHall.m_aGetList.Clear();
		JsonList accessory_list = json.GetJsonList("get_accessory_list");
		NetworkUtility.ReadGetAccessoryList(accessory_list, danceHall.m_aGetList);

		return true;
	}
}
