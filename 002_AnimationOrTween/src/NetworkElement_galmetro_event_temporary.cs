/*
 * Builds the event temporary request from the event entry id and a count from the leaves mode. The
 * reply sets the pirate coin balance and the card's rare flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkElement_galmetro_event_temporary : NetworkElement_galmetro
{
	public NetworkElement_galmetro_event_temporary()
	{
	}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "event/temporary";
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
		default:
			// A non-event mode is only logged, and the body keeps just the id.
			Debug.LogError("m_eGalmetroCardLeaves = " + card.m_eGalmetroCardLeaves);
			break;
		}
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
		// Only a probability_result of 2 marks the draw rare.
		card.m_bRare = ((json.GetInt("probability_result") == 2) ? true : false);

		return true;
	}
}
