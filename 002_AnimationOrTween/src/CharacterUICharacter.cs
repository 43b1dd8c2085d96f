/*
 * Drives the character menu panel, whose six click buttons take their eButton indices from the
 * order Setup lists them in. It shows the user's character count against their possession limit as
 * now/max. Setup fills this through Renewal, and each Callback_Run fills it again. On set-in and
 * set-out it drives the buttons' tweens, and the IsClick methods report each button to the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UserDataStructures;

public class CharacterUICharacter : UIBase
{
	public enum eButton
	{
		TEAM_EDIT = 0,
		LEADER_LIST,
		CHARACTER_LIST,
		SKILL_COMBO_LIST,
		CHARACTER_RETURN,
		ACCESSORY,
		MAX
	};

	GameObject m_Panel_Character;
	UITweener[] m_Buttons;

	public CharacterUICharacter()
	{
	}

	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Character", GlobalInterface.UIRootCenter.transform, false ) );
		m_Panel_Character = prefab;
		var Buttons = prefab.transform.FindChild( "Buttons" ).gameObject;

		var buttons = new List<GameObject>();
		buttons.Add( Buttons.transform.FindChild( "01/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "02/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "03/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "04/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "05/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "06/Button" ).gameObject );
		InitializeClick( buttons );
		// Tweeners collected from all the buttons are played together when the panel moves in or
		// out.
		m_Buttons = Buttons.GetComponentsInChildren<UITweener>();
		// Renewal writes through m_Panel_Character, which has to be assigned first, as it is
		// above.
		Renewal();
		yield break;
	}

	protected override void Callback_Run()
	{
		// The count is recomputed on every run, so the label follows the current character list.
		User user = UserDataManager.GetUser();
		SetCharacterPossession( UserDataManager.GetCharacterList( false ).Count, user.m_iCharacterPossessionMax );
	}

	public void SetCharacterPossession( int now, int max )
	{
		var chara_now = now.ToString();
		var chara_max = max.ToString();
		var Label_value = m_Panel_Character.transform.FindChild( "Buttons/03/Button/Label_value" ).gameObject as GameObject;
		// With 12 characters and a limit of 50 the label reads 12/50.
		Label_value.GetComponent<UILabel>().text = chara_now + "/" + chara_max;
	}

	public void Renewal()
	{
		User user = UserDataManager.GetUser();
		SetCharacterPossession( UserDataManager.GetCharacterList( false ).Count, user.m_iCharacterPossessionMax );
	}

	protected override void Callback_SetIn( bool bSkip = false )
	{
		for( int i = 0; i < m_Buttons.Length; ++i ) {
			// Play(true) runs each tween forward.
			m_Buttons[i].Play( true );
		}
	}

	protected override void Callback_SetOut( bool bSkip = false )
	{
		for( int i = 0; i < m_Buttons.Length; ++i ) {
			// Toggle reverses each tween's current direction, so after set-in the buttons play
			// back out.
			m_Buttons[i].Toggle();
		}
	}

	public bool IsClickTeamEditButton()
	{
		return IsClick( (int)eButton.TEAM_EDIT );
	}

	public bool IsClickLeaderListButton()
	{
		return IsClick( (int)eButton.LEADER_LIST );
	}

	public bool IsClickCharacterListButton()
	{
		return IsClick( (int)eButton.CHARACTER_LIST );
	}

	public bool IsClickSkillComboListButton()
	{
		return IsClick( (int)eButton.SKILL_COMBO_LIST );
	}

	public bool IsClickCharacterReturnButton()
	{
		return IsClick( (int)eButton.CHARACTER_RETURN );
	}

	public bool IsClickAccessoryButton()
	{
		return IsClick( (int)eButton.ACCESSORY );
	}
}
