/*
 * Fetches login bonus data with an empty post and copies the reply into the shared LoginBonus
 * object. Today's item, count and weekday, the optional completion reward, the per-day collected
 * flags and the seven-day reward table are each read from their own part of the reply. Each
 * optional part is skipped when it is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NetworkElement_loginbonus : NetworkElement_JSON
{
	public NetworkElement_loginbonus() : base()
	{
	}
	
	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "loginbonus";
	}
	
	protected override Dictionary<String, System.Object> GetPost()
	{
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();
	
		return post;
	}

	protected override Boolean Callback_OnSuccess()
	{
		JsonDic								json		= GetJson();
		UserDataStructures.LoginBonus		loginBonus	= UserDataManager.GetLoginBonus();

		loginBonus.m_eItemID		= (Constant.eItemID)json.GetInt("item_id");	// item ID.
		loginBonus.m_iItemNumber	=					json.GetInt("item_num");	// item 数.
		loginBonus.m_eDayWeek		= (Constant.eDayWeek)json.GetInt("week_no");	// 曜日.

		JsonDic completeJsonDic		= json.GetJsonDic("complete");
		if (completeJsonDic != null) {
			loginBonus.m_eCompleteItemID	= (Constant.eItemID)completeJsonDic.GetInt("item_id");	// 全達成のitem ID.
			loginBonus.m_iCompleteItemNumber	=				completeJsonDic.GetInt("item_num");	// 全達成のitem 数.
		}

		// ログイン日数.
		JsonDic dateList = json.GetJsonDic("login_date_list");
		if (dateList != null) {
			System.Collections.ICollection dateKeys = dateList.GetKeys();
			if (dateKeys != null) {
				foreach (String dateIndex in dateKeys) {
					Int32 intIndex = 0;
					// Keys of "login_date_list" are day numbers written as text. Non-numeric keys
					// and numbers outside 1 to 7 are ignored, and day 1 is stored at index 0, so
					// key "3" fills m_aDateList[2].
					if (Int32.TryParse(dateIndex, out intIndex)) {
						if (1 > intIndex || 7 < intIndex) {
							continue;
						}
						JsonDic dateDic	= dateList.GetJsonDic(dateIndex);

						UserDataStructures.LoginBonus.Date date = new UserDataStructures.LoginBonus.Date();
						// Only a get_flag of exactly 1 counts as collected; any other value gives
						// false.
						date.m_bGet = 1 == dateDic.GetInt("get_flag") ? true : false;
						loginBonus.m_aDateList[intIndex - 1] = date;
					}
				}
			}
		}
		
		
		JsonDic bonusJsonDic = json.GetJsonDic("login_bonus_list");
		if(bonusJsonDic != null){

			string[] itemIdKeys =
				{ 
				"mon_item_id",
				"tue_item_id",
				"wed_item_id",
				"thu_item_id",
				"fri_item_id",
				"sat_item_id",
				"sun_item_id",
			};

			string[] itemNumKeys =
				{ 
				"mon_item_num",
				"tue_item_num",
				"wed_item_num",
				"thu_item_num",
				"fri_item_num",
				"sat_item_num",
				"sun_item_num",
			};

			// ７日分の報酬.
			for(int i = 0;i < loginBonus.m_aBonusList.Length;i++){
				UserDataStructures.LoginBonus.Bonus bonus = new UserDataStructures.LoginBonus.Bonus();
				bonus.m_eItemID = (Constant.eItemID)bonusJsonDic.GetInt(itemIdKeys[i]);
				bonus.m_iItemNumber = bonusJsonDic.GetInt(itemNumKeys[i]);
				loginBonus.m_aBonusList[i] = bonus;
			}
			
			// 全達成報酬.
			loginBonus.m_Complete.m_eItemID 		= (Constant.eItemID)bonusJsonDic.GetInt("complete_item_id");
			loginBonus.m_Complete.m_iItemNumber 	= bonusJsonDic.GetInt("complete_item_num");
		}

		return true;
	}
}
