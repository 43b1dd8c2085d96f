/*
 * Shows what a character would give back if returned and lets the player pick one reward. Setup
 * instantiates the panel, caches Details and registers five buttons: the background fade plus two
 * buttons in each of the leader and support windows. SetCharacter stores the character and
 * computes the return experience, berry and power. It then shows either the leader or the support
 * window, fills it, and enables each reward button only when that reward can apply. The caller
 * polls the IsClick methods and applies the choice with SelectExprience, SelectBerry or
 * SelectPower. These read fields set by SetCharacter, so SetCharacter must run first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static ParameterStructures;
using static UserDataStructures;

public class UIResultReturn : UIBase
{
	public enum eButton
	{
		BG_FADE = 0,
		GROWPOWER,
		LEVELUP,
		BERRY,
		SKILLUP,
		NUM
	};

	protected GameObject m_Details;

	protected GameObject m_Unit_element_CL;
	protected GameObject m_Unit_status_01;

	/// <summary>
	/// Set by SetCharacter and dereferenced by IsLevelup and SelectExprience, so SetCharacter must
	/// run before either of them.
	/// </summary>
	protected UserDataStructures.Character m_character;
	/// <summary>
	/// Return amounts are computed once in SetCharacter. The labels, button states, IsLevelup and
	/// the Select methods read these same stored values.
	/// </summary>
	protected int m_iReturnExperience;
	protected int m_iReturnBerry;
	protected int m_iReturnPower;

	public IEnumerator SetCharacter(UserDataStructures.Character character)
	{
		m_character = character;

		// The return amounts are not read from the passed character. A new Character is built from
		// the same charaID with experience set to 0, and its m_iReturn fields are copied. They
		// therefore come from that fresh copy, not from the passed character's current experience.
		UserDataStructures.Character returnChara = new UserDataStructures.Character();
		returnChara.m_Character = new ParameterStructures.Character();
		returnChara.m_Character.InitializeFromCharaID(character.m_Character.charaID);
		returnChara.SetExperience(0);
		m_iReturnExperience = returnChara.m_iReturnExperience;
		m_iReturnBerry = returnChara.m_iReturnBerry;
		m_iReturnPower = returnChara.m_iReturnPower;

		GameObject window_Details = null;
		// Leaders and supports use separate windows: the chosen one is shown and the other hidden.
		// window_Details then points at the chosen one, so the child names below resolve inside
		// it.
		if(character.m_Character.leader)
		{
			window_Details = m_Details.transform.FindChild("window01_Leader_Details").gameObject;
			NGUITools.SetActive(window_Details, true);
			NGUITools.SetActive(m_Details.transform.FindChild("window02_Support_Details").gameObject, false);
		}
		else
		{
			window_Details = m_Details.transform.FindChild("window02_Support_Details").gameObject;
			NGUITools.SetActive(window_Details, true);
			NGUITools.SetActive(m_Details.transform.FindChild("window01_Leader_Details").gameObject, false);
		}

		//【キャラクター】
		GameObject Chara = window_Details.transform.FindChild("02_Chara").gameObject;
		GameObject Char_Name = Chara.transform.FindChild("Chara_Name").gameObject;
		Char_Name.GetComponent<UILabel>().text = character.m_Character.name_msg.GetMessage();
		// The old icon is destroyed first so that a second SetCharacter call replaces it rather
		// than stacking a copy.
		UnityEngine.Object.Destroy(m_Unit_element_CL);
		GameObject pos_charaIcon = Chara.transform.FindChild("pos_charaIcon").gameObject;
		m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, pos_charaIcon.transform);
		UIManager.SetUnitAccessoryLevel(m_Unit_element_CL, character.GetAccessory());

		// The status widget is destroyed for every character but recreated only for leaders, so a
		// support character leaves no status widget.
		UnityEngine.Object.Destroy(m_Unit_status_01);
		if(character.m_Character.leader)
		{
			GameObject pos_status_01 = Chara.transform.FindChild("pos_status_01").gameObject;
			m_Unit_status_01 = UIManager.CreateUnitStatus01(pos_status_01.transform, character.GetLevel());

			GameObject Label_Exp_value = Chara.transform.FindChild("Label_Exp_value").gameObject;
			Label_Exp_value.GetComponent<UILabel>().text = character.m_iExperienceTotal.ToString();

			GameObject Label_NextLevel_value = Chara.transform.FindChild("Label_NextLevel_value").gameObject;
			// At max level the next-level label shows 0 and the gauge is set full, instead of
			// calling GetExperienceRest and GetExperienceRatio.
			if(character.GetLevel() < character.GetLevelMax())
			{
				Label_NextLevel_value.GetComponent<UILabel>().text = character.GetExperienceRest().ToString();
			}
			else
			{
				Label_NextLevel_value.GetComponent<UILabel>().text = "0";
			}

			GameObject Exp_Gauge = Chara.transform.FindChild("Exp_Gauge").gameObject;
			if(character.GetLevel() < character.GetLevelMax())
			{
				Exp_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio();
			}
			else
			{
				Exp_Gauge.GetComponent<UISlider>().value = 1.0f;
			}
		}

		//【体力】
		GameObject HP = window_Details.transform.FindChild("03_HP").gameObject;
		GameObject Label_HP_value = HP.transform.FindChild("Label_HP_value").gameObject;
		Label_HP_value.GetComponent<UILabel>().text = character.m_iHitPoint.Value.ToString();

		//【攻撃力】
		GameObject ATK = window_Details.transform.FindChild("04_ATK").gameObject;
		GameObject Label_ATK_value = ATK.transform.FindChild("Label_ATK_value").gameObject;
		Label_ATK_value.GetComponent<UILabel>().text = character.m_iAttack.Value.ToString();

		//【ラインテキスト】
		GameObject Caption1 =  window_Details.transform.FindChild("01_Caption1").gameObject;
		GameObject Label_have = Caption1.transform.FindChild("Label_have").gameObject;
		Label_have.GetComponent<UILabel>().text = UIManager.GetDialogMessage(character.m_Character.leader ? 816 : 814, null);
		GameObject Caption2 =  window_Details.transform.FindChild("08_Caption2").gameObject;
		GameObject Label_return = Caption2.transform.FindChild("Label_return").gameObject;
		Label_return.GetComponent<UILabel>().text = UIManager.GetDialogMessage(815, null);

		if(character.m_Character.leader)
		{
			//【SPM】
			SpecialSkill specialskill = SingletonMonoBehaviour<ParameterManager>.Instance.GetSpecialSkill(character.m_Character.special_skill_ID);
			// When no special skill is found, the SPM labels keep whatever the prefab holds, and
			// the rest of the leader window is still filled.
			if(specialskill != null)
			{
				GameObject SPM = window_Details.transform.FindChild("05_SPM").gameObject;
				GameObject SPM_Name = SPM.transform.FindChild("SPM_Name").gameObject;
				GameObject SPM_Details = SPM.transform.FindChild("SPM_Details").gameObject;
				SPM_Name.GetComponent<UILabel>().text = specialskill.name_msg.GetMessage();
				SPM_Details.GetComponent<UILabel>().text = specialskill.detail_msg.GetMessage();
			}

			//【レベルアップ】
			GameObject Levelup = window_Details.transform.FindChild("07_Levelup").gameObject;
			GameObject Label_Levelup_beforevalue = Levelup.transform.FindChild("Label_Levelup_beforevalue").gameObject;
			Label_Levelup_beforevalue.GetComponent<UILabel>().text = character.GetLevel().ToString();
			GameObject Label_Levelup_aftervalue = Levelup.transform.FindChild("Label_Levelup_aftervalue").gameObject;

			GameObject Exp_Gauge = Levelup.transform.FindChild("Exp_Gauge").gameObject;
			GameObject Label_Up_value = Exp_Gauge.transform.FindChild("Label_Up_value").gameObject;
			GameObject Exp_Up_Gauge = Levelup.transform.FindChild("Exp_Up_Gauge").gameObject;
			Label_Up_value.GetComponent<UILabel>().text = m_iReturnExperience.ToString();

			GameObject Buttons = window_Details.transform.FindChild("Buttons").gameObject;
			GameObject Label_LevelMAX = Buttons.transform.FindChild("Label_LevelMAX").gameObject;

			// Below max level, Exp_Gauge shows current progress and Exp_Up_Gauge shows progress
			// after adding the return experience. At max level both are set full.
			if(character.GetLevel() < character.GetLevelMax())
			{
				Exp_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio();
				// The return experience is scaled by the span of the current level. With
				// m_iExperienceStart 200, m_iExperienceNext 300 and 30 returned, this gives 30/100
				// = 0.3. A current ratio of 0.5 then puts Exp_Up_Gauge at 0.8.
				float ExpUpRatio = (float)m_iReturnExperience/(float)(character.m_iExperienceNext-character.m_iExperienceStart);
				Exp_Up_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio()+ExpUpRatio;

				// The after level is looked up from total plus return experience in the
				// character's status table, rather than by adding one to the current level.
				int iAfterLevel = Status.GetLevelFromExperience(character.m_iExperienceTotal+m_iReturnExperience, character.m_Character.status_table);
				Label_Levelup_aftervalue.GetComponent<UILabel>().text = iAfterLevel.ToString();

				// LEVELUP is enabled whenever the character is below max, even if the return does
				// not reach the next level. IsLevelup tells those two cases apart.
				SetEnableButton((int)eButton.LEVELUP, true);

				NGUITools.SetActive(Label_LevelMAX, false);
			}
			else
			{
				Exp_Gauge.GetComponent<UISlider>().value = 1.0f;
				Exp_Up_Gauge.GetComponent<UISlider>().value = 1.0f;

				Label_Levelup_aftervalue.GetComponent<UILabel>().text = character.GetLevel().ToString();

				SetEnableButton((int)eButton.LEVELUP, false);

				NGUITools.SetActive(Label_LevelMAX, true);
			}
			
			//【成長源】
			GameObject GrowPower = window_Details.transform.FindChild("06_GrowPower").gameObject;
			GameObject Label_GrowPower_value = GrowPower.transform.FindChild("Label_GrowPower_value").gameObject;
			Label_GrowPower_value.GetComponent<UILabel>().text = m_iReturnPower.ToString();

			// GROWPOWER is disabled only when the user's grow power plus the return would exceed
			// Constant.BERRY_MAX, so reaching the limit exactly is allowed. For example, with a
			// limit of 1000 and 950 held, a return of 50 stays enabled and a return of 51 disables
			// it.
			if(UserDataManager.GetUser().m_iGrowPower+m_iReturnPower > Constant.BERRY_MAX)
			{
				SetEnableButton((int)eButton.GROWPOWER, false);
			}
			else
			{
				SetEnableButton((int)eButton.GROWPOWER, true);
			}
		}
		else
		{
			//【スキル】
			SupportSkill supportskill = SingletonMonoBehaviour<ParameterManager>.Instance.GetSupportSkill(character.m_Character.support_skill_ID);
			if(supportskill != null)
			{
				GameObject supportSkill = window_Details.transform.FindChild("05_supportSkill").gameObject;
				GameObject supportSkill_Name = supportSkill.transform.FindChild("supportSkill_Name").gameObject;
				GameObject supportSkill_Details = supportSkill.transform.FindChild("supportSkill_Details").gameObject;
				GameObject supportSkill_Value = supportSkill.transform.FindChild("supportSkill_Value").gameObject;
				GameObject Exp_Gauge = supportSkill.transform.FindChild("Exp_Gauge").gameObject;
				GameObject Label_NextLevel_value = Exp_Gauge.transform.FindChild("Label_NextLevel_value").gameObject;

				supportSkill_Name.GetComponent<UILabel>().text = supportskill.name_msg.GetMessage();
				supportSkill_Details.GetComponent<UILabel>().text = supportskill.detail_msg.GetMessage();

				// The skill value label shows the character's level, the same number used as the
				// before value in the skill-up block below.
				supportSkill_Value.GetComponent<UILabel>().text = character.GetLevel().ToString();

 				if(character.GetLevel() < character.GetLevelMax())
				{
					Exp_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio();

					Label_NextLevel_value.GetComponent<UILabel>().text = character.GetExperienceRest().ToString();
				}
				else
				{
					Exp_Gauge.GetComponent<UISlider>().value = 1.0f;

					Label_NextLevel_value.GetComponent<UILabel>().text = "0";
				}
			}

			//【スキルアップ】
			GameObject Skillup = window_Details.transform.FindChild("07_Skillup").gameObject;
			GameObject Label_Skillup_beforevalue = Skillup.transform.FindChild("Label_Skillup_beforevalue").gameObject;
			GameObject Label_Skillup_aftervalue = Skillup.transform.FindChild("Label_Skillup_aftervalue").gameObject;
			{
				// The surrounding braces give this Exp_Gauge its own scope. Without them it would
				// clash with the Exp_Gauge declared inside the support-skill block above.
				GameObject Exp_Gauge = Skillup.transform.FindChild("Exp_Gauge").gameObject;
				GameObject Label_Up_value = Exp_Gauge.transform.FindChild("Label_Up_value").gameObject;
				GameObject Exp_Up_Gauge = Skillup.transform.FindChild("Exp_Up_Gauge").gameObject;
				Label_Skillup_beforevalue.GetComponent<UILabel>().text = character.GetLevel().ToString();
				Label_Up_value.GetComponent<UILabel>().text = m_iReturnExperience.ToString();

				GameObject Buttons = window_Details.transform.FindChild("Buttons").gameObject;
				GameObject Label_SkillMAX = Buttons.transform.FindChild("Label_SkillMAX").gameObject;
 
				if(character.GetLevel() < character.GetLevelMax())
				{
					Exp_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio();
	
					float ExpUpRatio = (float)m_iReturnExperience/(float)(character.m_iExperienceNext-character.m_iExperienceStart);
					Exp_Up_Gauge.GetComponent<UISlider>().value = character.GetExperienceRatio()+ExpUpRatio;
	
					// Unlike the leader lookup, this is given no status table, only total plus
					// return experience.
					int iAfterLevel = SupportSkillStatus.GetLevelFromExperience(character.m_iExperienceTotal+m_iReturnExperience);
					Label_Skillup_aftervalue.GetComponent<UILabel>().text = iAfterLevel.ToString();

					// As for leaders, SKILLUP is enabled below max level whether or not the return
					// reaches the next level.
					SetEnableButton((int)eButton.SKILLUP, true);

					NGUITools.SetActive(Label_SkillMAX, false);
				}
				else
				{
					Exp_Gauge.GetComponent<UISlider>().value = 1.0f;
					Exp_Up_Gauge.GetComponent<UISlider>().value = 1.0f;

					Label_Skillup_aftervalue.GetComponent<UILabel>().text = character.GetLevel().ToString();

					SetEnableButton((int)eButton.SKILLUP, false);

					NGUITools.SetActive(Label_SkillMAX, true);
				}
	
			}
			
			//【ベリー】
			GameObject Berry = window_Details.transform.FindChild("06_Berry").gameObject;
			GameObject Label_Berry_value = Berry.transform.FindChild("Label_Berry_value").gameObject;
			Label_Berry_value.GetComponent<UILabel>().text = m_iReturnBerry.ToString();
			// BERRY is disabled only when the user's berry plus the return would go above
			// Constant.BERRY_MAX. An exact fill to the limit keeps the button enabled.
			if(UserDataManager.GetUser().m_iBerry+m_iReturnBerry > Constant.BERRY_MAX)
			{
				SetEnableButton((int)eButton.BERRY, false);
			}
			else
			{
				SetEnableButton((int)eButton.BERRY, true);
			}
		}
		yield break;
	}

	/// <summary>
	/// Reports whether taking the experience would cross into the next level. It returns false at
	/// max level, and otherwise true when total plus return reaches m_iExperienceNext. For example,
	/// total 950 with next 1000 gives true for a return of 60 (1010) and false for a return of 40
	/// (990).
	/// </summary>
	public bool IsLevelup()
	{
		if(m_character.GetLevel() >= m_character.GetLevelMax())
		{
			return false;
		}

		if(m_character.m_iExperienceTotal+m_iReturnExperience >= m_character.m_iExperienceNext)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Each Select method adds its amount on every call, and this class keeps no flag that a reward
	/// was taken. The caller must therefore apply one reward exactly once.
	/// </summary>
	public void SelectExprience()
	{
		m_character.AddExperience(m_iReturnExperience);
	}
	public void SelectBerry()
	{
		UserDataManager.GetUser().m_iBerry += m_iReturnBerry;
	}
	public void SelectPower()
	{
		UserDataManager.GetUser().m_iGrowPower += m_iReturnPower;
	}

	override protected IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Result_Return", GlobalInterface.UIRootCenter.transform, false));

		m_Details = prefab.transform.FindChild("Details").gameObject;

		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		//【ボタン】
		GameObject LeaderButtons = m_Details.transform.FindChild("window01_Leader_Details/Buttons").gameObject;
		GameObject SupportButtons = m_Details.transform.FindChild("window02_Support_Details/Buttons").gameObject;
		List<GameObject> buttons = new List<GameObject>();
		// The list order must match eButton (BG_fade 0, Growpower 1, Levelup 2, Berry 3, Skilllup
		// 4) because the IsClick methods pass those enum values. Buttons of both windows are
		// registered even though only one window is shown at a time.
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		buttons.Add(LeaderButtons.transform.FindChild("Button_Growpower").gameObject);
		buttons.Add(LeaderButtons.transform.FindChild("Button_Levelup").gameObject);
		buttons.Add(SupportButtons.transform.FindChild("Button_Berry").gameObject);
		buttons.Add(SupportButtons.transform.FindChild("Button_Skilllup").gameObject);
		InitializeClick(buttons);

		yield break;
	}

	public bool IsClickCloseButton()
	{
		// Only the background fade counts as closing here; Escape is not checked, unlike the
		// level-up result panels.
		return IsClick((int)eButton.BG_FADE);
	}
	public bool IsClickGrowPowerButton()
	{
		return IsClick((int)eButton.GROWPOWER);
	}
	public bool IsClickLevelupButton()
	{
		return IsClick((int)eButton.LEVELUP);
	}
	public bool IsClickBerryButton()
	{
		return IsClick((int)eButton.BERRY);
	}
	public bool IsClickSkillupButton()
	{
		return IsClick((int)eButton.SKILLUP);
	}
}
