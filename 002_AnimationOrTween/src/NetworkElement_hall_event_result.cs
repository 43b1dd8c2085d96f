/*
 * Reports a finished event dance hall battle to the server and turns the reply into the battle
 * result. GetPost reads the shared dance hall and battle result data and sends the event hall's
 * unique ID, the selected hall, the win flag, combo, score, button counts and the IDs of
 * combination skills gained in the battle. Callback_OnSuccess builds a fresh User and leader
 * Character from the reply and stores them on the battle result. It then marks each returned
 * combination skill as used.
 */
using System;
using System.Collections.Generic;

public class NetworkElement_hall_event_result : NetworkElement_hall
{
	public NetworkElement_hall_event_result() : base()
	{
	}

	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "event/result";
	}
	
	protected override Dictionary<String, System.Object> GetPost()
	{
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();
	
		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
		UserDataStructures.BattleResult battleResult = UserDataManager.GetBattleResult();
	
		post.Add("id", danceHall.m_EventDanceHall.m_lUniqueID);
		post.Add("event_hall_id", danceHall.m_SelectDanceHall.Hall_ID);
		// Only a WIN result sends 1; every other result sends 0.
		post.Add("win_flag", (Constant.eResult.WIN==battleResult.m_eResult?1:0));
		post.Add("combo", battleResult.m_iCombo);
		post.Add("score", battleResult.m_lScore);
		
		int totalCount = 0;
		int validCount = 0;
	
		// GetButtonCount fills both counts through out parameters, so the zero starting values are
		// always replaced before they are posted.
		battleResult.GetButtonCount(out totalCount, out validCount);
		post.Add("total_button_count", totalCount);
		post.Add("valid_button_count", validCount);
	
		// 結合スキル.
		List<System.Object> combinationSkillList = new List<System.Object>();
		// Each gained skill becomes its own one-key dictionary, so the server receives a list of
		// objects; with no skills an empty list is still sent.
		for (int i = 0; i < battleResult.m_aCombinationSkill.Count; i++) {
			Dictionary<String, System.Object> combinationSkill = new Dictionary<String, System.Object>();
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
			// This is a new User object rather than the one from UserDataManager.GetUser, so these
			// values, including the event rate, step and rank, are kept only on the battle result.
			UserDataStructures.User user = new UserDataStructures.User();
			user.SetExperience(json.GetInt("exp"));
			user.m_iGrowPower	= json.GetInt("growth_power");
			user.m_iBerry		= json.GetInt("berry");
			user.m_iDancePoint	= json.GetInt("dp");

			user.m_iEventDanceHallRate		= json.GetInt("rate_event");
			user.m_iEventDanceHallStep		= json.GetInt("step_event");
			user.m_iEventDanceHallOrder		= json.GetInt("rank_event");

			battleResult.m_User = user;
		}
	
		// character.
		{
			JsonDic leaderCharacterJson	= json.GetJsonDic("leader_chara");
		
			UserDataStructures.Character leaderCharacter = new UserDataStructures.Character();
		
			// Without "leader_chara" the battle result still gets an empty Character with no
			// parameter data, so m_Character is not left null.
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
					// Skill IDs that the local data does not know are skipped.
					if(combinationSkill != null){
						combinationSkill.m_bUse = true;
					}
				}
			}
		}

		return true;
	}
}
