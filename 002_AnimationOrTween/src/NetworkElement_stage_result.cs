/*
 * Reports a finished normal stage battle for an area and stage, and applies the reply. GetPost
 * reads the shared battle result and the user to build the body, and Callback_OnSuccess writes
 * back into both. Rewards go into a new User stored on the battle result. Best score, play count,
 * and the stage's trophy and clear flag update the main user directly.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_stage_result : NetworkElement_stage
{
	public NetworkElement_stage_result(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "result";
	}

	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();

		User a_User = UserDataManager.GetUser();
		BattleResult a_BattleResult = UserDataManager.GetBattleResult();

		// Flags are sent as 1 or 0. win_flag is 1 only for WIN, so a give-up or failure both
		// send 0.
		data.Add( "give_up_flag"	, a_BattleResult.m_bGiveUp ? 1 : 0);
		data.Add( "area_id"			, a_User.m_Area.m_Area.AreaID );
		data.Add( "stage_id"		, a_User.m_Stage.m_Stage.StageID );
		data.Add( "win_flag"		, (a_BattleResult.m_eResult == Constant.eResult.WIN) ? 1 : 0 );
		data.Add( "combo"			, a_BattleResult.m_iCombo );
		data.Add( "score"			, a_BattleResult.m_lScore );

		int a_TotalButtonCount;
		int a_ValidButtonCount;
		// GetButtonCount fills both counts through out parameters, and they are sent as two
		// separate fields.
		a_BattleResult.GetButtonCount(out a_TotalButtonCount,out a_ValidButtonCount);

		data.Add( "total_button_count"	, a_TotalButtonCount );
		data.Add( "valid_button_count"	, a_ValidButtonCount );

		List<object> a_CharacterList = new List<object>();
		// Only each obtained character's ID is sent, one per one-key dictionary; an empty list
		// still adds the get_chara_list key.
		for( int i = 0; i < a_BattleResult.m_aGetList.Count; i++ )
		{
			Dictionary<string,object> a_CharacterData = new Dictionary<string, object>();
			a_CharacterData.Add( "chara_id", a_BattleResult.m_aGetList[i].m_Character.m_Character.charaID );
			a_CharacterList.Add( a_CharacterData );
		}

		data.Add( "get_chara_list", a_CharacterList );
		
		List<object> a_CombinationSkillList = new List<object>();
		// Combination skills follow the same shape, keyed by combination_skill_id.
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
		User		 a_User		= UserDataManager.GetUser();

		User a_NewUser = new User();
		a_NewUser.SetExperience(a_Json.GetInt("exp"));
		a_NewUser.m_iGrowPower	= a_Json.GetInt("growth_power");
		a_NewUser.m_iBerry		= a_Json.GetInt("berry");
		a_NewUser.m_iDanceHallTicket = a_Json.GetInt("ticket");

		a_BattleResult.m_iTrophy = a_Json.GetInt("this_time_get_trophy");
		a_User.m_lBestScore		 = a_Json.GetLong("max_score");
		a_User.m_iBattleCount	 = a_Json.GetInt("count_play");

		// The stage's trophy is set to the count this play earned, read just above into the battle
		// result, and is not added to any earlier total.
		a_User.m_Stage.m_iTrophy = a_BattleResult.m_iTrophy;
		// Only a clear_flag of exactly 1 marks the stage clear, and 0 resets m_bClear to false.
		a_User.m_Stage.m_bClear  = (a_Json.GetInt("clear_flag") == 1) ? true : false;

		a_BattleResult.m_User  = a_NewUser;

		// リーダーキャラクター
		{
			JsonDic a_CharacterJson = a_Json.GetJsonDic("leader_chara");

			UserDataStructures.Character a_Character = new UserDataStructures.Character();
			// Without a leader_chara section an empty Character is still stored, so m_Character is
			// not left null.
			if( a_CharacterJson != null )
			{
				a_Character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( a_CharacterJson.GetInt("chara_id") );
				NetworkUtility.ReadCharacter( a_CharacterJson, a_Character );
			}
			a_BattleResult.m_Character = a_Character;
		}

		// 獲得キャラクターリスト
		{
			// The list is cleared first, so the server's list replaces the characters that were
			// sent instead of being appended to them.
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

					// Skill IDs that GetCombinationSkill does not resolve are skipped, and the
					// others are marked as used.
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
