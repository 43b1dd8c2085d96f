/*
 * Builds the berry temporary request from the card's berry id and leaves mode. It uses the same
 * status and count mapping as the berry result request but sends no change_list. The reply sets
 * the berry balance and the card's rare flag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draw paid with in-game money, first step: the server picks the outcome and charges the berry
/// balance, and the result request later reports the same berry_galmetro_id.
/// </summary>
public class NetworkElement_galmetro_berry_temporary : NetworkElement_galmetro
{
	public NetworkElement_galmetro_berry_temporary()
	{
	}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "berry/temporary";
	}

	protected override Dictionary<string, object> GetPost()
	{
		UserDataStructures.GalmetroCard card = UserDataManager.GetGalmetroCard();
		UserDataStructures.GalmetroCard.BerryInfo info = card.m_Berry;

		// When the card has no berry info, null is returned instead of a body.
		if (info == null)
			return null;

		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("berry_galmetro_id", info.m_lUniqueID);

		// 本葉引継ぎ
		switch(card.m_eGalmetroCardLeaves)
		{
		// Status 1 is sent only for BERRY_FREE. BERRY_ONCE and BERRY_SEVERAL both send status 2
		// and differ only in count.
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
			// A non-berry mode is only logged, and the body is returned with just the id.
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
		user.m_iBerry = json.GetInt("berry");

		// ビブルカード情報
		UserDataStructures.GalmetroCard card = UserDataManager.GetGalmetroCard();
		// Only a probability_result of 2 sets m_bRare. Any other value, such as 1, leaves it
		// false.
		card.m_bRare = ((json.GetInt("probability_result") == 2) ? true : false);

		return true;
	}
}
