/*
 * Requests the ranking of the normal dance hall by sending its unique ID, then refills the normal
 * hall's top and full ranking lists from the reply. It matches the event hall ranking request,
 * except that it reads and writes m_NormalDanceHall.
 */
using System;
using System.Collections.Generic;

public class NetworkElement_hall_ranking : NetworkElement_hall
{
	public NetworkElement_hall_ranking() : base()
	{
	}

	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "ranking";
	}

	protected override Dictionary<String, System.Object> GetPost()
	{
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();

		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();

		post.Add("id", danceHall.m_NormalDanceHall.m_lUniqueID);

		return post;
	}

	protected override Boolean Callback_OnSuccess()
	{
		JsonDic									json		= GetJson();
		UserDataStructures.DanceHall			danceHall	= UserDataManager.GetDanceHall();
		List<UserDataStructures.DanceHall.Ranking>	higherRankingList;
		List<UserDataStructures.DanceHall.Ranking>	rankingList;
		
		// ランキング上位.
		higherRankingList = danceHall.m_NormalDanceHall.m_aHigherRankingList;
		// Clearing first means the lists hold only what this reply carries. Whatever GetJsonList
		// returns for "top_list" is passed straight to ReadRankingList.
		higherRankingList.Clear();
		{
			JsonList	rankingListJson = json.GetJsonList("top_list");
			NetworkUtility.ReadRankingList(rankingListJson, higherRankingList);
		}
		
		// ランキング.
		rankingList = danceHall.m_NormalDanceHall.m_aRankingList;
		rankingList.Clear();
		{
			JsonList	rankingListJson = json.GetJsonList("ranking_list");
			NetworkUtility.ReadRankingList(rankingListJson, rankingList);
		}
		return true;
	}
}
