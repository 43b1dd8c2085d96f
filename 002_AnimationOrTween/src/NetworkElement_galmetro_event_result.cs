/*
 * Sends the event draw's result request with the event entry id, a count from the leaves mode and
 * a numbered change_list of rates. The reply updates the pirate coin balance, read from the "coin"
 * key as in the coin requests, and refills the card's obtained-character list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkElement_galmetro_event_result : NetworkElement_galmetro
{
	public NetworkElement_galmetro_event_result()
	{
	}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "event/result";
	}

	protected override Dictionary<string, object> GetPost()
	{
		UserDataStructures.GalmetroCard card = UserDataManager.GetGalmetroCard();
		UserDataStructures.GalmetroCard.EventInfo info = card.m_Event;

		// When there is no event info, null is returned and no body is built.
		if (info == null)
			return null;

		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("event_galmetro_id", info.m_lUniqueID);

		// 本葉引継ぎ
		switch(card.m_eGalmetroCardLeaves)
		{
		case Constant.eGalmetroCardLeaves.EVENT_ONCE:
			post.Add("count", 1);
			break;
		case Constant.eGalmetroCardLeaves.EVENT_SEVERAL:
			post.Add("count", Constant.GALMETRO_CARD_SEVERAL_NUM);
			break;
		// A non-event mode is only logged, so the body then has no count key.
		default:
			Debug.LogError("m_eGalmetroCardLeaves = " + card.m_eGalmetroCardLeaves);
			break;
		}

		// ビブルカード情報
		Dictionary<string, object> dicPost = new Dictionary<string, object>();
		// Each rate in m_aPostList is sent under its 1-based index as a string, e.g. "1" for the
		// first entry.
		for(int i = 0; i < card.m_aPostList.Count; i++)
		{
			Dictionary<string, object> postData = new Dictionary<string, object>();
			postData.Add("rate", card.m_aPostList[i].m_iRate);
			dicPost.Add((i + 1).ToString(), postData);
		}
		post.Add("change_list", dicPost);

		return post;
	}

	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();

		// プレイヤー情報			
		UserDataStructures.User user = UserDataManager.GetUser();
		user.m_iPirateCoin = json.GetInt("coin");

		// ビブルカード情報
		UserDataStructures.GalmetroCard card = UserDataManager.GetGalmetroCard();
		// The old list is cleared before the reply's get_chara_list is read into it.
		card.m_aGetList.Clear();
		JsonList getCharaList = json.GetJsonList("get_chara_list");
		NetworkUtility.ReadGetCharacterList(getCharaList, card.m_aGetList);	

		return true;
	}
}
