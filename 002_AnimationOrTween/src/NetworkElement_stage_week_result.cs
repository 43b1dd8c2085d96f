/*
 * Reports a finished weekly stage battle and applies the reply. GetPost and Callback_OnSuccess
 * share the object from UserDataManager.GetBattleResult(): the first reads it to build the body,
 * and the second writes the server's reply into it. Experience, growth power, berry and ticket go
 * into a new User kept on the battle result, so the main user data is not changed here.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_stage_week_result : NetworkElement_stage
{
	public NetworkElement_stage_week_result(){}
	
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "week/result";
	}
	
	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		
		User a_User = UserDataManager.GetUser();
		BattleResult a_BattleResult = UserDataManager.GetBattleResult();
		
		// Flags are sent as 1 or 0, and any result other than WIN, a give-up included, sends
		// win_flag 0.
		data.Add( "give_up_flag", a_BattleResult.m_bGiveUp ? 1 : 0);
		data.Add( "week_id", a_User.m_StageWeek.m_lUniqueID );
		data.Add( "stage_id", a_User.m_Stage.m_Stage.StageID );
		data.Add( "win_flag", (a_BattleResult.m_eResult == Constant.eResult.WIN) ? 1 : 0 );
		data.Add( "combo", a_BattleResult.m_iCombo );
		data.Add( "score", a_BattleResult.m_lScore );
		
		int a_TotalButtonCount;
		int a_ValidButtonCount;
		// GetButtonCount fills both counts through out parameters, and they are sent as separate
		// fields.
		a_BattleResult.GetButtonCount(out a_TotalButtonCount,out a_ValidButtonCount);
		
		data.Add( "total_button_count", a_TotalButtonCount );
		data.Add( "valid_button_count", a_ValidButtonCount );
		
		List<object> a_CharacterList = new List<object>();
		// Only each obtained character's ID is sent, as a list of one-key dictionaries; an empty
		// list still adds the key.
		for( int i = 0; i < a_BattleResult.m_aGetList.Count; i++ )
		{
			Dictionary<string,object> a_CharacterData = new Dictionary<string, object>();
			a_CharacterData.Add( "chara_id", a_BattleResult.m_aGetList[i].m_Character.m_Character.charaID );
			a_CharacterList.Add( a_CharacterData );
		}
		
		data.Add( "get_chara_list", a_CharacterList );
		
		List<object> a_CombinationSkillList = new List<object>();
		for( int i = 0; i < a_BattleResult.m_aCombinationSkill.Count; i++ )
		{
			Dictionary<string,object> a_CombinationSkillData = new Dictionary<string, object>();
			a_CombinationSkillData.Add( "combination_skill_id", a_BattleResult.m_aCombinationSkill[i].m_CombinationSkill.combinationSkillID );
			a_CombinationSkillList.Add( a_CombinationSkillData );
		}
		
		data.Add("get_combination_skill_list", a_CombinationSkillList);
		
		return data;
	}
	
	protected override bool Callback_OnSuccess()
	{
		JsonDic	a_Json		= GetJson();
		
		BattleResult a_BattleResult = UserDataManager.GetBattleResult();

		User a_NewUser = new User();
		a_NewUser.SetExperience(a_Json.GetInt("exp"));
		a_NewUser.m_iGrowPower	= a_Json.GetInt("growth_power");
		a_NewUser.m_iBerry		= a_Json.GetInt("berry");
		a_NewUser.m_iDanceHallTicket = a_Json.GetInt("ticket");
		a_BattleResult.m_iTrophy = a_Json.GetInt("this_time_get_trophy");
		a_BattleResult.m_User       = a_NewUser;
		
		// リーダーキャラクター
		{
			JsonDic a_CharacterJson = a_Json.GetJsonDic("leader_chara");
			
			// Without a leader_chara section an empty Character is still stored, so m_Character is
			// not left null by this handler.
			UserDataStructures.Character a_Character = new UserDataStructures.Character();
			if( a_CharacterJson != null )
			{
				a_Character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( a_CharacterJson.GetInt("chara_id") );
				NetworkUtility.ReadCharacter( a_CharacterJson, a_Character );
			}
			a_BattleResult.m_Character = a_Character;
		}
		
		// 獲得キャラクターリスト
		{
			// The list is cleared before reading, so the server's list replaces the one that was
			// sent instead of being appended to it.
			a_BattleResult.m_aGetList.Clear();
			JsonList a_CharacterList = a_Json.GetJsonList("get_chara_list");
			NetworkUtility.ReadGetCharacterList( a_CharacterList, a_BattleResult.m_aGetList );
		}
		
		// 使用した合体スキルリスト
		{
			JsonList a_CombinationSkillList = a_Json.GetJsonList("combination_skill_list");
			if( a_CombinationSkillList != null )
			{
				for( int i = 0; i < a_CombinationSkillList.GetCount(); i++ )
				{
					JsonDic a_CombinationSkillJson = a_CombinationSkillList.GetJsonDic(i);
					
					// Each listed skill ID marks the matching combination skill as used, and IDs
					// that GetCombinationSkill does not resolve are skipped.
					CombinationSkill a_CombinationSkill = UserDataManager.GetCombinationSkill(a_CombinationSkillJson.GetInt("combination_skill_id"));
					if( a_CombinationSkill != null )
					{
						a_CombinationSkill.m_bUse = true;
					}
				}
			}
		}
		return true;
	}
}
