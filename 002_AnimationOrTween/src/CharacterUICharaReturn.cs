/*
 * Drives the character return panel. Setup builds the prefab, registers background, close and
 * return as click buttons, and gives the return button its own sound; SetCharacter fills the panel
 * for one character. Leaders and supports use separate detail windows, and only one is active at a
 * time. The leader window shows level, experience, special skill and the grow power returned. The
 * support window shows the support skill with its own gauge and the berries returned. In both
 * cases the return button is disabled when the returned amount would push the user's total past
 * Constant.BERRY_MAX.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UserDataStructures;

public class CharacterUICharaReturn : UIBase
{
	/// <summary>
	/// The order matches the list passed to InitializeClick; RETURN is index 2.
	/// </summary>
	public enum eButton
	{
		BG_FADE = 0,
		CLOSE,
		RETURN,
		NUM
	};

	protected GameObject m_Return = null;
	protected GameObject m_Unit_element_CL = null;
	protected GameObject m_Unit_status_01 = null;

	public CharacterUICharaReturn()
	{
	}

	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Chara_Return", GlobalInterface.UIRootCenter.transform, false ) );

		m_Return = prefab.transform.FindChild( "Return" ).gameObject;
		var Buttons = m_Return.transform.FindChild( "Buttons" ).gameObject;
		var buttons = new List<GameObject>();
		buttons.Add( prefab.transform.FindChild( "BG_fade" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "Button_Close" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "Button_Return" ).gameObject );
		InitializeClick( buttons );
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );
		// Index 2 is eButton.RETURN, so only the return button gets this sound.
		SetButtonSE( 2, "se047" );
		yield break;
	}



	public IEnumerator SetCharacter( UserDataStructures.Character character )
	{
		GameObject window_Details;
		// Activates the window for the character's kind and hides the other, so every later lookup
		// goes through window_Details.
		if( character.m_Character.leader ) {
			window_Details = m_Return.transform.FindChild( "window01_Leader_Details" ).gameObject;
			NGUITools.SetActive( window_Details, true );
			NGUITools.SetActive( m_Return.transform.FindChild( "window02_Support_Details" ).gameObject, false );
		} else {
			window_Details = m_Return.transform.FindChild( "window02_Support_Details" ).gameObject;
			NGUITools.SetActive( window_Details, true );
			NGUITools.SetActive( m_Return.transform.FindChild( "window01_Leader_Details" ).gameObject, false );
		}

		var Chara = window_Details.transform.FindChild( "01_Chara" ).gameObject;
		var Char_Name = Chara.transform.FindChild( "Chara_Name" ).gameObject;
		Char_Name.GetComponent<UILabel>().text = character.m_Character.name_msg.GetMessage();

		// The icon is rebuilt on every call, since this panel does not track which character it
		// last showed.
		GameObject.Destroy( m_Unit_element_CL );
		var pos_charaIcon = Chara.transform.FindChild( "pos_charaIcon" ).gameObject;
		m_Unit_element_CL = UIManager.CreateUnitElementCL( character.m_Character, pos_charaIcon.transform );
		UIManager.SetUnitAccessoryLevel( m_Unit_element_CL, character.GetAccessory() );

		// The old status object is destroyed for every character but recreated only for leaders,
		// since only the leader window has a slot for it.
		GameObject.Destroy( m_Unit_status_01 );
		if( character.m_Character.leader ) {
			var pos_status_01 = Chara.transform.FindChild( "pos_status_01" ).gameObject;
			m_Unit_status_01 = UIManager.CreateUnitStatus01( pos_status_01.transform, character.GetLevel() );
			var Label_Exp_value = Chara.transform.FindChild( "Label_Exp_value" ).gameObject;
			Label_Exp_value.GetComponent<UILabel>().text = character.m_iExperienceTotal.ToString();
			var Label_NextLevel_value = Chara.transform.FindChild( "Label_NextLevel_value" ).gameObject;
			Label_NextLevel_value.GetComponent<UILabel>().text = character.GetExperienceRest().ToString();
			var Exp_Gauge = Chara.transform.FindChild( "Exp_Gauge" ).gameObject;
			Exp_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio();
		}

		var HP = window_Details.transform.FindChild( "02_HP" ).gameObject;
		var Label_HP_value = HP.transform.FindChild( "Label_HP_value" ).gameObject;
		Label_HP_value.GetComponent<UILabel>().text = character.m_iHitPoint.Value.ToString();
		var ATK = window_Details.transform.FindChild( "03_ATK" ).gameObject;
		var Label_ATK_value = ATK.transform.FindChild( "Label_ATK_value" ).gameObject;
		Label_ATK_value.GetComponent<UILabel>().text = character.m_iAttack.Value.ToString();

		if( character.m_Character.leader ) {
			var SPM = window_Details.transform.FindChild( "04_SPM" ).gameObject;
			var SPM_Name = SPM.transform.FindChild( "SPM_Name" ).gameObject;
			var SPM_Details = SPM.transform.FindChild( "SPM_Details" ).gameObject;

			ParameterStructures.SpecialSkill specialskill = SingletonMonoBehaviour<ParameterManager>.Instance.GetSpecialSkill( character.m_Character.special_skill_ID );
			if( specialskill != null ) {
				SPM_Name.GetComponent<UILabel>().text = specialskill.name_msg.GetMessage();
				SPM_Details.GetComponent<UILabel>().text = specialskill.detail_msg.GetMessage();
			}

			var GrowPower = window_Details.transform.FindChild( "05_GrowPower" ).gameObject;
			var Label_GrowPower_value = GrowPower.transform.FindChild( "Label_GrowPower_value" ).gameObject;
			Label_GrowPower_value.GetComponent<UILabel>().text = character.m_iReturnPower.ToString();
			// A leader's return adds to the user's grow power, and that sum is checked against
			// BERRY_MAX; the button stays enabled when the sum equals the limit exactly.
			if( UserDataManager.GetUser().m_iGrowPower + character.m_iReturnPower > Constant.BERRY_MAX ) {
				SetEnableButton( (int)eButton.RETURN, false );
			} else {
				SetEnableButton( (int)eButton.RETURN, true );
			}
		} else {

			ParameterStructures.SupportSkill supportskill = SingletonMonoBehaviour<ParameterManager>.Instance.GetSupportSkill( character.m_Character.support_skill_ID );
			if( supportskill != null ) {
				var supportSkill = window_Details.transform.FindChild( "04_supportSkill" ).gameObject;
				var supportSkill_Name = supportSkill.transform.FindChild( "supportSkill_Name" ).gameObject;
				var supportSkill_Details = supportSkill.transform.FindChild( "supportSkill_Details" ).gameObject;
				var supportSkill_Value = supportSkill.transform.FindChild( "supportSkill_Value" ).gameObject;
				var Exp_Gauge = supportSkill.transform.FindChild( "Exp_Gauge" ).gameObject;
				var Label_NextLevel_value = Exp_Gauge.transform.FindChild( "Label_NextLevel_value" ).gameObject;
				supportSkill_Name.GetComponent<UILabel>().text = supportskill.name_msg.GetMessage();
				supportSkill_Details.GetComponent<UILabel>().text = supportskill.detail_msg.GetMessage();
				// The support skill value label shows the character's level.
				supportSkill_Value.GetComponent<UILabel>().text = character.GetLevel().ToString();
				// Once experience has reached the next threshold, the gauge shows full with 0
				// remaining. Otherwise the remaining amount is Next minus Total: Next 500 and
				// Total 320 show 180.
				if( character.m_iExperienceNext > character.m_iExperienceTotal ) {
					Exp_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio();
					int NextLevel_value = character.m_iExperienceNext - character.m_iExperienceTotal;
					Label_NextLevel_value.GetComponent<UILabel>().text = NextLevel_value.ToString();
				} else {
					Exp_Gauge.GetComponent<UISlider>().value = 1;
					Label_NextLevel_value.GetComponent<UILabel>().text = "0";
				}
			}
			// The berry section is filled whether or not a support skill was found.
			var berry = window_Details.transform.FindChild( "05_berry" ).gameObject;
			var Label_berry_value = berry.transform.FindChild( "Label_berry_value" ).gameObject;
			Label_berry_value.GetComponent<UILabel>().text = character.m_iReturnBerry.ToString();
			// A support's return adds berries to the user's berries, checked against the same
			// limit.
			if( UserDataManager.GetUser().m_iBerry + character.m_iReturnBerry > Constant.BERRY_MAX ) {
				SetEnableButton( (int)eButton.RETURN, false );
			} else {
				SetEnableButton( (int)eButton.RETURN, true );
			}
		}
		yield break;
	}

	public bool IsClickCloseButton()
	{
		// Unlike the growth panel, only the close button counts here; BG_FADE clicks are not
		// reported.
		return IsClick( (int)eButton.CLOSE );
	}

	public bool IsClickReturnButton()
	{
		return IsClick( (int)eButton.RETURN );
	}
}
