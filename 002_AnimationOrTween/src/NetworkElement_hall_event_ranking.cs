/*
 * Requests the ranking of the current event dance hall by sending its unique ID, then refills that
 * hall's two ranking lists from the reply. The top list comes from "top_list" and the full list
 * from "ranking_list". Each list is cleared before NetworkUtility.ReadRankingList fills it, so no
 * entries from an earlier reply remain.
 */
using System;
using System.Collections.Generic;

public class NetworkElement_hall_event_ranking : NetworkElement_hall
{
	public NetworkElement_hall_event_ranking() : base()
	{
	}

	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "event/ranking";
	}
	
	protected override Dictionary<String, System.Object> GetPost()
	{
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();
	
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
	
		// m_EventDanceHall must already be set when the post is built, because its ID is read
		// without a null check.
		post.Add("id", danceHall.m_EventDanceHall.m_lUniqueID);
	
		return post;
	}
	
	protected override Boolean Callback_OnSuccess()
	{
		JsonDic									json		= GetJson();
		UserDataStructures.DanceHall			danceHall	= UserDataManager.GetDanceHall();
		List<UserDataStructures.DanceHall.Ranking>	higherRankingList;
		List<UserDataStructures.DanceHall.Ranking>	rankingList;
		
		// ランキング上位.
		higherRankingList = danceHall.m_EventDanceHall.m_aHigherRankingList;
		higherRankingList.Clear();
		{
			JsonList	rankingListJson = json.GetJsonList("top_list");
			NetworkUtility.ReadRankingList(rankingListJson, higherRankingList);
		}
		
		// ランキング.
		rankingList = danceHall.m_EventDanceHall.m_aRankingList;
		rankingList.Clear();
		{
			JsonList	rankingListJson = json.GetJsonList("ranking_list");
			NetworkUtility.ReadRankingList(rankingListJson, rankingList);
		}
		return true;
	}
}
