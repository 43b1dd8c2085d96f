/*
 * Starts an event dance hall battle by posting the event hall's unique ID, the selected hall, the
 * chosen rival's step and the user's selected team. On success only the user's dance hall ticket
 * count is updated, taken from the reply's "ticket" value.
 */
using System;
using System.Collections.Generic;

public class NetworkElement_hall_event_start : NetworkElement_hall
{
	public NetworkElement_hall_event_start() : base()
	{
	}

	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "event/start";
	}
	
	protected override Dictionary<String, System.Object> GetPost()
	{
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();
	
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
		
		post.Add("id", danceHall.m_EventDanceHall.m_lUniqueID);		// イベントダンスホールID.
		post.Add("event_hall_id", danceHall.m_SelectDanceHall.Hall_ID);			// イベント曲ID.
		// m_SelectDanceHallRival must be set before this request, because its step is read without
		// a null check.
		post.Add("rival_step", danceHall.m_SelectDanceHallRival.m_iStep);		// ステップ番号.
		post.Add("team_no", UserDataManager.GetUser().m_lSelectedTeamID);	// チーム番号.
	
		return post;
	}
	
	protected override Boolean Callback_OnSuccess()
	{
		JsonDic json	= this.GetJson();
		UserDataStructures.User user = UserDataManager.GetUser();
		
		user.m_iDanceHallTicket = json.GetInt("ticket");	// チケット.
	
		return true;
	}
}
