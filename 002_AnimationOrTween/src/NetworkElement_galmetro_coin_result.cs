/*
 * Sends the coin draw's result request with the coin entry id, a count from the leaves mode and a
 * numbered change_list of rates. The reply overwrites the pirate coin balance and refills the
 * card's obtained-character list. Unlike the berry requests, no status key is sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkElement_galmetro_coin_result : NetworkElement_galmetro
{
	public NetworkElement_galmetro_coin_result()
	{
	}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "coin/result";
	}

	/// <summary>
	/// The count must match what the temporary request sent, since both read m_eGalmetroCardLeaves.
	/// </summary>
	protected override Dictionary<string, object> GetPost()
	{
		UserDataStructures.GalmetroCard card = UserDataManager.GetGalmetroCard();
		UserDataStructures.GalmetroCard.CoinInfo info = card.m_Coin;

		// When there is no coin info, null is returned and no body is built.
		if (info == null)
			return null;

		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("coin_galmetro_id", info.m_lUniqueID);

		// 本葉引継ぎ
		switch(card.m_eGalmetroCardLeaves)
		{
		case Constant.eGalmetroCardLeaves.COIN_ONCE:
			post.Add("count", 1);
			break;
		case Constant.eGalmetroCardLeaves.COIN_SEVERAL:
			post.Add("count", Constant.GALMETRO_CARD_SEVERAL_NUM);
			break;
		// Berry and event modes land here. They are only logged, so the body carries no count.
		default:
			Debug.LogError("m_eGalmetroCardLeaves = " + card.m_eGalmetroCardLeaves);
			break;
		}

		// ビブルカード情報
		Dictionary<string, object> dicPost = new Dictionary<string, object>();
		// Keys are the 1-based position as a string, e.g. three entries give "1", "2", "3". Each
		// key holds that entry's rate, and an empty list still sends an empty change_list.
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
		// Cleared first so the list holds only the characters from this reply.
		card.m_aGetList.Clear();
		JsonList getCharaList = json.GetJsonList("get_chara_list");
		NetworkUtility.ReadGetCharacterList(getCharaList, card.m_aGetList);	

		return true;
	}	
}
