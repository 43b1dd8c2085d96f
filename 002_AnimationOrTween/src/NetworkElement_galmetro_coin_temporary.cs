/*
 * Builds the coin temporary request from the coin entry id and a count chosen by the card's leaves
 * mode. The reply updates the pirate coin balance and the card's rare flag, and no change_list is
 * sent at this step.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkElement_galmetro_coin_temporary : NetworkElement_galmetro
{
	public NetworkElement_galmetro_coin_temporary()
	{
	}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "coin/temporary";
	}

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
			// The several mode sends GALMETRO_CARD_SEVERAL_NUM as the count, so one request pays for
			// that many draws.
			post.Add("count", Constant.GALMETRO_CARD_SEVERAL_NUM);
			break;
		// Modes other than the two coin modes are only logged, leaving the body with just the id.
		default:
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
		// m_bRare becomes true only when probability_result equals 2.
		card.m_bRare = ((json.GetInt("probability_result") == 2) ? true : false);

		return true;
	}
}
