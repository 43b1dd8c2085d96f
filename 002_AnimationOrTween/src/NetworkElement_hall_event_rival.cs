/*
 * Fetches the rivals for the current event dance hall. The request sends the hall's unique ID, and
 * the reply first updates the user's event rate, step and rank before the hall's rival list is
 * rebuilt from "rival_list".
 */
using System;
using System.Collections.Generic;

public class NetworkElement_hall_event_rival : NetworkElement_hall
{
	public NetworkElement_hall_event_rival() : base()
	{
	}

	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "event/rival";
	}
	
	protected override Dictionary<String, System.Object> GetPost()
	{
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();
	
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
	
		post.Add("id", danceHall.m_EventDanceHall.m_lUniqueID);
	
		return post;
	}
	
	protected override Boolean Callback_OnSuccess()
	{
		JsonDic json						= this.GetJson();

		// ユーザーのダンスホール順位更新.
		UserDataStructures.User user = UserDataManager.GetUser();
		user.m_iEventDanceHallRate  = json.GetInt("rate_event");
		user.m_iEventDanceHallStep  = json.GetInt("step_event");
		user.m_iEventDanceHallOrder = json.GetInt("rank_event");
		
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
		UserDataStructures.DanceHall.DanceHallInfo eventDanceHall	= danceHall.m_EventDanceHall;
		// The user's event ranking is written before this check, so it is kept even when no event
		// hall is set; only the rival list is skipped. Otherwise the list is cleared first so it
		// holds only this reply's rivals.
		if (eventDanceHall == null) {
			return true;
		}
		eventDanceHall.m_aRivalList.Clear();
		{
			JsonDic rivalListJson	= json.GetJsonDic("rival_list");
		
			NetworkUtility.ReadRivalList(rivalListJson, eventDanceHall.m_aRivalList, ParameterStructures.DanceHallGhost.eType.EVENT);
		}
	
		return true;
	}
}
