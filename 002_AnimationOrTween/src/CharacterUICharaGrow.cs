/*
 * Drives the character growth panel. Setup instantiates the panel prefab and registers a close
 * pair of click buttons and one hold button. SetCharacter fills in the name, icon and special
 * skill for a character, then calls Renewal to refresh the numbers. While the grow button is held,
 * Callback_OnHold spends the user's grow power as experience on each call and refreshes the view;
 * Callback_OnRelease stops the looping sound. m_bRelease links these steps: once running out of
 * grow power, reaching the level cap or releasing the button sets it, Renewal keeps the hold
 * disabled until ClearRelease is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UserDataStructures;

public class CharacterUICharaGrow : UIBase
{
	/// <summary>
	/// Character currently shown. It is null until SetCharacter runs, and Renewal and the hold
	/// handler do nothing while it is null.
	/// </summary>
	protected UserDataStructures.Character m_Character = null;
	/// <summary>
	/// Icon and level-status objects built by UIManager. SetCharacter destroys and rebuilds them
	/// when the character changes, and Renewal updates the status object's level.
	/// </summary>
	protected GameObject m_Unit_element_CL = null;
	protected GameObject m_Unit_status_01 = null;

	protected GameObject m_Grow = null;
	protected GameObject m_Exp_Gauge = null;
	protected GameObject m_Effect_Gauge = null;
	protected GameObject m_Label_levelup = null;

	/// <summary>
	/// Set when a grow hold should end. While it is true, Renewal disables the grow hold button,
	/// and only ClearRelease resets it.
	/// </summary>
	protected bool m_bRelease = false;
	/// <summary>
	/// Handle of the looping sound started on hold, kept so the release handler can stop it.
	/// </summary>
	protected SoundElement m_SoundElement = new SoundElement();

	/// <summary>
	/// Values match the order in which Setup passes buttons to InitializeClick, so the IsClick
	/// indices line up.
	/// </summary>
	public enum eButton
	{
		BG_FADE = 0,
		CLOSE,
		NUM
	};

	/// <summary>
	/// GROW is index 0 because Button_Grow is the only entry passed to InitializeHold.
	/// </summary>
	public enum eButtonHold
	{
		GROW = 0,
		NUM
	};

	public CharacterUICharaGrow()
	{
	}

	public void ClearRelease()
	{
		m_bRelease = false;
	}

	public bool IsRelease()
	{
		return m_bRelease;
	}

	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Chara_Grow", GlobalInterface.UIRootCenter.transform, false ) );

		m_Grow = prefab.transform.FindChild( "Grow" ).gameObject;
		m_Exp_Gauge = m_Grow.transform.FindChild( "window_Details/01_Chara/Exp_Gauge" ).gameObject;
		m_Effect_Gauge = m_Exp_Gauge.transform.FindChild( "Effect_Gauge" ).gameObject;
		m_Label_levelup = m_Grow.transform.FindChild( "window_Details/01_Chara/Label_levelup" ).gameObject;
		var Buttons = m_Grow.transform.FindChild( "Buttons" ).gameObject;
		{
			var buttons = new List<GameObject>();
			buttons.Add( prefab.transform.FindChild( "BG_fade" ).gameObject );
			buttons.Add( Buttons.transform.FindChild( "Button_Close" ).gameObject );
			InitializeClick( buttons );
		}
		{
			var buttons = new List<GameObject>();
			buttons.Add( Buttons.transform.FindChild( "Button_Grow" ).gameObject );
			InitializeHold( buttons );
		}
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );
		yield break;
	}

	public void Renewal()
	{
		// Without a character there is nothing to show, and the grow hold state is left as it was.
		if( m_Character == null ) {
			return;
		}
		var window_Details = m_Grow.transform.FindChild( "window_Details" ).gameObject;
		var Chara = window_Details.transform.FindChild( "01_Chara" ).gameObject;
		var Label_Exp_value = Chara.transform.FindChild( "Label_Exp_value" ).gameObject;
		Label_Exp_value.GetComponent<UILabel>().text = m_Character.m_iExperienceTotal.ToString();
		var Label_NextLevel_value = Chara.transform.FindChild( "Label_NextLevel_value" ).gameObject;
		Label_NextLevel_value.GetComponent<UILabel>().text = m_Character.GetExperienceRest().ToString();
		// At the level cap the gauge is drawn full instead of using the experience ratio.
		if( m_Character.GetLevel() >= m_Character.m_Character.MAX_lv ) {
			m_Exp_Gauge.GetComponent<UISlider>().value = 1;
		} else {
			m_Exp_Gauge.GetComponent<UISlider>().value = m_Character.GetExperienceRatio();
		}

		UIManager.SetUnitStatus01( m_Unit_status_01, m_Character.GetLevel() );

		var HP = window_Details.transform.FindChild( "02_HP" ).gameObject;
		var Label_HP_value = HP.transform.FindChild( "Label_HP_value" ).gameObject;
		Label_HP_value.GetComponent<UILabel>().text = m_Character.m_iHitPoint.Value.ToString();
		var ATK = window_Details.transform.FindChild( "03_ATK" ).gameObject;
		var Label_ATK_value = ATK.transform.FindChild( "Label_ATK_value" ).gameObject;
		Label_ATK_value.GetComponent<UILabel>().text = m_Character.m_iAttack.Value.ToString();
		var User = UserDataManager.GetUser();
		var GrowPower = window_Details.transform.FindChild( "05_GrowPower" ).gameObject;
		var Label_GrowPower_value = GrowPower.transform.FindChild( "Label_GrowPower_value" ).gameObject;
		Label_GrowPower_value.GetComponent<UILabel>().text = User.m_iGrowPower.ToString();
		// The hold is enabled only when no release is pending, the character is below MAX_lv and
		// the user has grow power left.
		if( m_bRelease ||
			m_Character.GetLevel() >= m_Character.m_Character.MAX_lv ||
			User.m_iGrowPower <= 0 ) {
			SetEnableHold( (int)eButtonHold.GROW, false );
		} else {
			SetEnableHold( (int)eButtonHold.GROW, true );
		}
	}

	public IEnumerator SetCharacter( UserDataStructures.Character character )
	{
		if( character == null ) {
			yield break;
		}

		var window_Details = m_Grow.transform.FindChild( "window_Details" ).gameObject;
		var Chara = window_Details.transform.FindChild( "01_Chara" ).gameObject;
		var Char_Name = Chara.transform.FindChild( "Chara_Name" ).gameObject;
		Char_Name.GetComponent<UILabel>().text = character.m_Character.name_msg.GetMessage();
		// This compares before m_Character is reassigned below, so the icon and status are rebuilt
		// only when a different character is shown; the same character keeps its objects.
		if( m_Character != character ) {
			GameObject.Destroy( m_Unit_element_CL );
			var pos_charaIcon = Chara.transform.FindChild( "pos_charaIcon" ).gameObject;
			m_Unit_element_CL = UIManager.CreateUnitElementCL( character.m_Character, pos_charaIcon.transform );
			UIManager.SetUnitAccessoryLevel( m_Unit_element_CL, character.GetAccessory() );

			GameObject.Destroy( m_Unit_status_01 );
			var pos_status_01 = Chara.transform.FindChild( "pos_status_01" ).gameObject;
			m_Unit_status_01 = UIManager.CreateUnitStatus01( pos_status_01.transform, character.GetLevel() );
		}
		var SPM = window_Details.transform.FindChild( "04_SPM" ).gameObject;
		var SPM_Name = SPM.transform.FindChild( "SPM_Name" ).gameObject;
		var SPM_Details = SPM.transform.FindChild( "SPM_Details" ).gameObject;

		ParameterStructures.SpecialSkill specialskill = SingletonMonoBehaviour<ParameterManager>.Instance.GetSpecialSkill( character.m_Character.special_skill_ID );
		if( specialskill != null ) {
			SPM_Name.GetComponent<UILabel>().text = specialskill.name_msg.GetMessage();
			SPM_Details.GetComponent<UILabel>().text = specialskill.detail_msg.GetMessage();
		}

		m_Character = character;
		// Renewal reads m_Character, so it has to run after the assignment.
		Renewal();
		yield break;
	}

	protected override void Callback_OnHold(int index)
	{
		switch( (eButtonHold)index ) {
		case eButtonHold.GROW: {
			if( m_Character == null ) {
				break;
			}
			var User = UserDataManager.GetUser();
			if( User.m_iGrowPower <= 0 ) {
				return;
			}
			if( m_Character.GetLevel() >= m_Character.m_Character.MAX_lv ) {
				return;
			}
			// A new looping sound starts only when the previous playback reports Removed, so
			// repeated hold callbacks do not stack sounds.
			if( m_SoundElement.playback.GetStatus() == CriAtomExPlayback.Status.Removed ) {
				m_SoundElement = SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se077", true, 1 );
			}
			// Cost per call is m_iExperienceNext divided by 120, at least 1, then capped by what
			// the user holds. Next 600 gives 5; Next 50 gives 0, raised to 1; a user holding 3
			// with a cost of 5 gains 3 experience.
			int growpower_consume = Mathf.Max( m_Character.m_iExperienceNext / 120, 1/*消費量が多すぎる場合は手抜きする*/ );
			int growpower_consumeMAX = Mathf.Min( User.m_iGrowPower/*所持量*/, growpower_consume );

			bool level_up = m_Character.AddExperience( growpower_consumeMAX );
			if( level_up ) {
				// Switching the effect off and on re-enables it even if it was already active, so
				// anything it starts on enable runs again for this level-up.
				NGUITools.SetActive( m_Effect_Gauge, false );
				NGUITools.SetActive( m_Effect_Gauge, true );

				NGUITools.SetActive( m_Label_levelup, true );
				Utility.PlayTween( m_Label_levelup );
				if( m_Character.GetLevel() >= m_Character.m_Character.MAX_lv ) {
					m_bRelease = true;
				}
			}

			// Subtracting the uncapped cost and clamping at 0 gives the same result as subtracting
			// growpower_consumeMAX: holding 3 with a cost of 5 leaves 0.
			User.m_iGrowPower = Mathf.Max( User.m_iGrowPower - growpower_consume, 0 );
			if( User.m_iGrowPower <= 0 ) {
				m_bRelease = true;
			}
			Renewal();
			break;
		}
		}
	}

	protected override void Callback_OnRelease(int index)
	{
		switch( (eButtonHold)index ) {
		case eButtonHold.GROW: {
			// The sound stops on every release. The early returns below leave m_bRelease as the
			// hold handler already set it.
			m_SoundElement.playback.Stop();
			if( UserDataManager.GetUser().m_iGrowPower <= 0 ) {
				return;
			}
			if( m_Character.GetLevel() >= m_Character.m_Character.MAX_lv ) {
				return;
			}
			// Marks the hold as ended, so Renewal disables the grow button until ClearRelease is
			// called.
			m_bRelease = true;
			Renewal();
			break;
		}
		}
	}

	public bool IsClickCloseButton()
	{
		// Tapping the faded background counts as closing, the same as the close button.
		if( IsClick( (int)eButton.BG_FADE ) ||
			IsClick( (int)eButton.CLOSE ) ) {
			return true;
		}
		return false;
	}

	public bool IsHoldGrowButton()
	{
		return IsHold( (int)eButtonHold.GROW );
	}

}
