/*
 * Starts a guerrilla stage battle by posting the guerrilla and stage IDs, the cooperator's public
 * ID and the selected team number. The response then replaces the user's stamina, its cap and the
 * next recovery time.
 */
using System.Collections.Generic;
using static UserDataStructures;

public class NetworkElement_stage_guerrilla_start : NetworkElement_stage
{
	public NetworkElement_stage_guerrilla_start(){}
	
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "guerrilla/start";
	}
	
	protected override Dictionary<string,object> GetPost()
	{
		Dictionary<string,object> data = new Dictionary<string, object>();
		
		User a_User = UserDataManager.GetUser();
		data.Add("guerrilla_id", a_User.m_StageGuerrilla.m_lUniqueID );
		data.Add("stage_id", a_User.m_Stage.m_Stage.StageID );
		// When no battle friend is chosen, 0 is sent as cooperator_public_id.
		data.Add("cooperator_public_id", a_User.m_BattleFriend!=null ? a_User.m_BattleFriend.m_lUniqueID : 0);
		data.Add("team_no", a_User.m_lSelectedTeamID );
		
		return data;
	}
	
	protected override bool Callback_OnSuccess()
	{
		JsonDic	a_Json = GetJson();
		User	a_User = UserDataManager.GetUser();
		
		a_User.m_iStamina					= a_Json.GetInt("strength");
		a_User.m_iStaminaMax				= a_Json.GetInt("strength_max");
		a_User.m_lStaminaRecoveryTime		= a_Json.GetLong("next_recovery_time");
		
		return true;
	}
}
