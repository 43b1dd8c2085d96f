/*
 * Posts the normal hall id, the selected hall id, the selected rival's step and the selected team
 * number to hall/start. On a 200 reply it stores the user's remaining ticket count.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 hall/start
/// </summary>
public class NetworkElement_hall_start : NetworkElement_hall
{
	// コンストラクタ
	public NetworkElement_hall_start()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "start";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();

		UserDataStructures.DanceHall DanceHall = UserDataManager.GetDanceHall();
		// m_NormalDanceHall, m_SelectDanceHall and m_SelectDanceHallRival must all be set before
		// Initialize, because GetPost dereferences each of them.
		post.Add( "id",DanceHall.m_NormalDanceHall.m_lUniqueID );
		post.Add( "hall_id", DanceHall.m_SelectDanceHall.Hall_ID );
		post.Add( "rival_step", DanceHall.m_SelectDanceHallRival.m_iStep );

		post.Add( "team_no", UserDataManager.GetUser().m_lSelectedTeamID );
		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();
		UserDataStructures.User UserInfo = UserDataManager.GetUser();
		// The server's ticket count replaces the local value.
		UserInfo.m_iDanceHallTicket = json.GetInt( "ticket" );
		return true;
	}
}
