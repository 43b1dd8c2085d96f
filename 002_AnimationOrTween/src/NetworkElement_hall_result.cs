/*
 * Reports a finished normal dance hall battle and stores the server's reply on the battle result.
 * GetPost takes the normal hall's unique ID, the selected hall, the win flag, combo, score, button
 * counts and gained combination skill IDs from the shared dance hall and battle result data.
 * Callback_OnSuccess places a freshly built User and leader Character on the battle result. It
 * changes only the rank on the live user and marks each returned combination skill as used.
 */
using System;
using System.Collections.Generic;

public class NetworkElement_hall_result : NetworkElement_hall
{
	public NetworkElement_hall_result() : base()
	{
	}

	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "result";
	}

	protected override Dictionary<String, System.Object> GetPost()
	{
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();
	
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
		UserDataStructures.BattleResult battleResult = UserDataManager.GetBattleResult();
	
		post.Add("id", danceHall.m_NormalDanceHall.m_lUniqueID);
		post.Add("hall_id", danceHall.m_SelectDanceHall.Hall_ID);
		// The server takes the win as an integer flag, 1 only for a WIN result, so a draw or loss
		// both send 0.
		post.Add("win_flag", (Constant.eResult.WIN==battleResult.m_eResult?1:0));
		post.Add("combo", battleResult.m_iCombo);
		post.Add("score", battleResult.m_lScore);
	
		int totalCount = 0;
		int validCount = 0;
	
		battleResult.GetButtonCount(out totalCount, out validCount);
		post.Add("total_button_count", totalCount);
		post.Add("valid_button_count", validCount);
	
		// 結合スキル.
		List<System.Object> combinationSkillList = new List<System.Object>();
		for (int i = 0; i < battleResult.m_aCombinationSkill.Count; i++) {
			Dictionary<String, System.Object> combinationSkill = new Dictionary<String, System.Object>();
			// Each entry is a one-key dictionary, so the server gets a list of
			// {"combination_skill_id": id} objects; an empty list is posted when no skills were
			// gained.
			combinationSkill.Add("combination_skill_id", battleResult.m_aCombinationSkill[i].m_CombinationSkill.combinationSkillID);
			combinationSkillList.Add(combinationSkill);
		}
		post.Add("get_combination_skill_list", combinationSkillList);
	
		return post;
	}

	protected override Boolean Callback_OnSuccess()
	{
		JsonDic json = this.GetJson();
	
		UserDataStructures.BattleResult battleResult = UserDataManager.GetBattleResult();
	
	
		// user情報.
		{
			// This User is a new object that holds the post-battle values. Apart from the rank
			// written below, the user from UserDataManager.GetUser is not changed here.
			UserDataStructures.User user = new UserDataStructures.User();
			user.SetExperience(json.GetInt("exp"));
			user.m_iGrowPower	= json.GetInt("growth_power");
			user.m_iBerry		= json.GetInt("berry");
			user.m_iDancePoint	= json.GetInt("dp");

			user.m_iDanceHallRate		= json.GetInt("rate_normal");
			user.m_iDanceHallStep		= json.GetInt("step_normal");

			// 変更が発生する箇所なので上書きする.
			UserDataManager.GetUser().m_iDanceHallOrder = json.GetInt("rank_normal");

			battleResult.m_User = user;
		}
	
		// character.
		{
			JsonDic leaderCharacterJson	= json.GetJsonDic("leader_chara");
		
			// When the reply has no "leader_chara", an empty Character is still stored, so this
			// method never leaves m_Character null.
			UserDataStructures.Character leaderCharacter = new UserDataStructures.Character();
		
			if (leaderCharacterJson != null) {
				leaderCharacter.m_Character	= ParameterManager.Instance.GetCharacter(leaderCharacterJson.GetInt("chara_id"));
			
				NetworkUtility.ReadCharacter(leaderCharacterJson, leaderCharacter);
			}
		
			battleResult.m_Character = leaderCharacter;
		}
		
		// バトルで取得した結合スキルのフラグを立てる.
		{
			JsonList combinationSkillJsonList = json.GetJsonList("combination_skill_list");
		
			if (combinationSkillJsonList != null) {
				for (int i = 0; i < combinationSkillJsonList.GetCount(); ++i) {
					JsonDic combinationSkillJson	= combinationSkillJsonList.GetJsonDic(i);

					UserDataStructures.CombinationSkill combinationSkill = UserDataManager.GetCombinationSkill(combinationSkillJson.GetInt("combination_skill_id"));
					// Skill IDs not found in the local data are skipped, so the rest of the reply
					// is still processed.
					if(combinationSkill != null){
						combinationSkill.m_bUse = true;
					}
				}
			}
		}
	
		return true;
	}
}
