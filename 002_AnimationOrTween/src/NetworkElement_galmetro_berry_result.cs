/*
 * Sends the berry draw's result request and applies its reply. The body holds the berry entry's
 * id, a status and count picked from the card's leaves mode, and a numbered change_list of rates
 * from m_aPostList. On success the user's berry balance and the card's list of obtained characters
 * are overwritten from the reply. The berry temporary request reads the same card fields, so both
 * send matching id, status and count values.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkElement_galmetro_berry_result : NetworkElement_galmetro
{
	public NetworkElement_galmetro_berry_result()
	{
	}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "berry/result";
	}

	protected override Dictionary<string, object> GetPost()
	{
		UserDataStructures.GalmetroCard card = UserDataManager.GetGalmetroCard();
		UserDataStructures.GalmetroCard.BerryInfo info = card.m_Berry;

		// Without berry info, no body is built and null is returned.
		if (info == null)
			return null;

		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("berry_galmetro_id", info.m_lUniqueID);

		// 本葉引継ぎ
		switch(card.m_eGalmetroCardLeaves)
		{
		// BERRY_FREE sends status 1, and both paid berry modes send status 2. Only BERRY_SEVERAL
		// takes its count from GALMETRO_CARD_SEVERAL_NUM.
		case Constant.eGalmetroCardLeaves.BERRY_FREE:
			post.Add("status", 1);
			post.Add("count", 1);
			break;
		case Constant.eGalmetroCardLeaves.BERRY_ONCE:
			post.Add("status", 2);
			post.Add("count", 1);
			break;
		case Constant.eGalmetroCardLeaves.BERRY_SEVERAL:
			post.Add("status", 2);
			post.Add("count", Constant.GALMETRO_CARD_SEVERAL_NUM);
			break;
		default:
			// Any other mode is only logged, and the body then goes out without status or count.
			Debug.LogError("m_eGalmetroCardLeaves = " + card.m_eGalmetroCardLeaves);
			break;
		}

		// ビブルカード情報
		Dictionary<string, object> dicPost = new Dictionary<string, object>();
		// Keys are 1-based strings in list order. Two entries give "1" and "2", each holding
		// {"rate": m_iRate}. An empty list still sends an empty change_list.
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
		user.m_iBerry = json.GetInt("berry");

		// ビブルカード情報
		UserDataStructures.GalmetroCard card = UserDataManager.GetGalmetroCard();
		// Cleared first so characters from an earlier draw are not kept alongside the new ones.
		card.m_aGetList.Clear();
		JsonList getCharaList = json.GetJsonList("get_chara_list");
		NetworkUtility.ReadGetCharacterList(getCharaList, card.m_aGetList);	

		return true;
	}
}
