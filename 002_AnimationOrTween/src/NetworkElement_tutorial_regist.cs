/*
 * Builds the post body that registers tutorial progress, and returns null outside a tutorial. The
 * body holds the latest step, each logged step's time, the current area and stage, and battle
 * figures with negatives raised to 0. Obtained characters and combination skills are added only
 * once the tutorial script's command list has ended.
 */
using System.Collections.Generic;
using UnityEngine;
using static UserDataStructures;

public class NetworkElement_tutorial_regist : NetworkElement_tutorial
{
	public NetworkElement_tutorial_regist(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "regist";
	}
	
	protected override Dictionary<string,object> GetPost()
	{
		if( TutorialManager.IsTutorial() == false )
		{
			return null;
		}
		
		Dictionary<string,object> data = new Dictionary<string, object>();
		
		// The log list must hold at least one entry, because the step sent is the flag of its last
		// entry.
		List<TutorialScriptParser.Log> a_LogList = TutorialManager.ScriptParser.GetLogList();
		
		// チュートリアルステップ
		data.Add( "step", a_LogList[a_LogList.Count - 1].m_iTutorialFlag );

		// ステップごとの達成日時
		Dictionary<string,object> a_StepList = new Dictionary<string, object>();
		// Entries are keyed by their tutorial flag as a string, so two entries with the same flag
		// make Dictionary.Add throw.
		for( int i = 0; i < a_LogList.Count; i++ )
		{
			Dictionary<string,object> a_StepData = new Dictionary<string, object>();
			// The time is written as a four-digit year, month and day, then 24-hour hours, minutes
			// and seconds.
			a_StepData.Add( "in_date", a_LogList[i].m_dtRegist.ToString("yyyy-MM-dd HH:mm:ss") );
			a_StepList.Add( a_LogList[i].m_iTutorialFlag.ToString(), a_StepData );
		}
		data.Add( "step_list", a_StepList );

		User a_User = UserDataManager.GetUser();
		data.Add( "area_id"		, a_User.m_Area.m_Area.AreaID );
		data.Add( "stage_id"	, a_User.m_Stage.m_Stage.StageID );

		BattleResult a_BattleResult = UserDataManager.GetBattleResult();
		data.Add( "win_flag"			, (a_BattleResult.m_eResult == Constant.eResult.WIN) ? 1 : 0 );
		// Mathf.Max raises a negative value to 0, so a combo of -1 is sent as 0 while 5 stays 5.
		data.Add( "combo"				, Mathf.Max( a_BattleResult.m_iCombo, 0) );
		data.Add( "score"				, Mathf.Max( a_BattleResult.m_lScore, 0 ) );

		int a_TotalButtonCount;
		int a_ValidButtonCount;
		a_BattleResult.GetButtonCount(out a_TotalButtonCount,out a_ValidButtonCount);
		data.Add( "total_button_count"	, Mathf.Max( a_TotalButtonCount, 0 ) );
		data.Add( "valid_button_count"	, Mathf.Max( a_ValidButtonCount, 0 ) );

		TutorialScriptParser.CommandList a_CommandList = TutorialManager.ScriptParser.GetCommandList();
		// Both lists are sent only when a command list exists and IsCommandEnd() is true;
		// otherwise both keys are left out.
		if( a_CommandList != null && a_CommandList.IsCommandEnd() == true )
		{
			Dictionary<string,object> a_CharacterList = new Dictionary<string, object>();
			foreach( TutorialManager.DrawingCharacter a_DrawingCharacter in TutorialManager.DrawingCharacterList )
			{
				Dictionary<string,object> a_CharacterData = new Dictionary<string, object>();
				a_CharacterData.Add( "chara_id", a_DrawingCharacter.m_Character.m_Character.charaID );
				// Each character is keyed by its tutorial flag, so the flags must be distinct for
				// Dictionary.Add to succeed.
				a_CharacterList.Add( a_DrawingCharacter.m_iTutorialFlag.ToString(), a_CharacterData );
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
		}
		
		return data;
	}
}
