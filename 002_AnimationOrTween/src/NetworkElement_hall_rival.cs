/*
 * Requests rival data for the dance hall with id 1 from hall/rival. On a 200 reply it stores the
 * user's rate, step and rank, then replaces the normal hall's rival list from "rival_list".
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 hall/rival
/// </summary>
public class NetworkElement_hall_rival : NetworkElement_hall
{
	// コンストラクタ
	public NetworkElement_hall_rival()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "rival";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> post = new Dictionary<string, object>();

		// 取得データは常にノーマル
		post.Add( "id", 1 );	// ノーマルダンスホールのユニークIDは１

		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();

		// ユーザー情報取得
		UserDataStructures.User UserInfo = UserDataManager.GetUser();
		// These user fields are written even when the hall data below is missing.
		UserInfo.m_iDanceHallRate = json.GetInt( "rate_normal" );
		UserInfo.m_iDanceHallStep = json.GetInt( "step_normal" );
		UserInfo.m_iDanceHallOrder = json.GetInt( "rank_normal" );

		UserDataStructures.DanceHall DanceHall = UserDataManager.GetDanceHall();
		UserDataStructures.DanceHall.DanceHallInfo DanceHallInfo = DanceHall.m_NormalDanceHall;
		if( DanceHallInfo == null )
		{
			// With no normal hall data the rival list is skipped, but the reply still counts as
			// success.
			return true;
		}

		// Cleared first so the list holds only this response's rivals, each tagged NORMAL.
		DanceHallInfo.m_aRivalList.Clear();
		JsonDic InfoField1 = json.GetJsonDic( "rival_list" );
		NetworkUtility.ReadRivalList( InfoField1, DanceHallInfo.m_aRivalList, ParameterStructures.DanceHallGhost.eType.NORMAL );
		return true;
	}
}
