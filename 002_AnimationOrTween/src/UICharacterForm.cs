/*
 * Shows one character as a unit card whose layout depends on eType. SetupImmediately instantiates
 * the prefab. For TYPE_01 and TYPE_03 it builds a leader or support view with a unit icon, status
 * widgets and, for TYPE_03, skill and experience details, then calls Renewal with the user's
 * selected team. SetCharacter later swaps the shown character while reusing the widgets made
 * during setup, and Renewal refreshes the team marker, level, status and accessory level.
 * Callback_Run latches a hold on the unit button so that GetSelected can report a click as held or
 * not.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICharacterForm : UIFormBase
{
	/*
	************************************************************
	定数
	************************************************************
	*/
	public class SelectedInfo
	{
		/// <summary>
		/// Result of GetSelected: the form that was clicked, its character, and whether a hold came
		/// before the click.
		/// </summary>
		public UICharacterForm m_This = null;
		public UserDataStructures.Character m_Character = null;
		public bool m_bIsHold = false;
	}

	public enum eButton
	{
		/// <summary>
		/// Index 0 is the single Button_Unit that every type registers.
		/// </summary>
		UNITS,

		NUM
	}

	public enum eType
	{
		TYPE_00,
		TYPE_01,
		TYPE_02,
		TYPE_03,

		NUM
	}

	/*
	************************************************************
	メンバ変数
	************************************************************
	*/

	private GameObject m_form;
	/// <summary>
	/// The status and experience widgets stay null for types or roles that do not create them;
	/// Renewal checks m_Exp_Gauge before using it.
	/// </summary>
	private GameObject m_Unit_element_CL = null;
	private GameObject m_Unit_status_01 = null;
	private GameObject m_Unit_status_02 = null;
	private GameObject m_Exp_Gauge = null;
	private GameObject m_selected = null;

	/// <summary>
	/// Callback_Run sets this while the unit button is held, and GetSelected clears it when it
	/// reports the hold.
	/// </summary>
	protected bool m_bHold = false;

	protected UserDataStructures.Character m_Character = null;
	protected eType m_eType;

	/*
	************************************************************
	private
	************************************************************
	*/
	//Awake() -> Setup() -> Start()の順に関数は呼ばれる

	/*
	Objectのアクティブ状態
	*/
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	public GameObject GetForm()
	{
		return m_form;
	}

	public UserDataStructures.Character GetCharacter()
	{
		return m_Character;
	}

	public eType GetFormType()
	{
		return m_eType;
	}

	/*
	引数
		0 ... eType型
		1 ... UserDataStructures.Character型
		2 ... Transform型(親)
	*/
	protected override void SetupImmediately(object[] args = null)
	{
		// Any argument count other than three reports failure and builds nothing. m_Character then
		// stays null, so Renewal does nothing.
		if (args == null || args.Length != 3)
		{//引数合わせ
			SetupResult(false);
			return;
		}

		eType type = (eType)args[0];

		// Indexed by eType, so the order must match TYPE_00 through TYPE_03.
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>() {
			"Prefabs/Units/Character_form_00" ,
			"Prefabs/Units/Character_form_01" ,
			"Prefabs/Units/Character_form_02" ,
			"Prefabs/Units/Character_form_03"
		};
		System.Collections.Generic.List<GameObject> buttons = new System.Collections.Generic.List<GameObject>();

		UserDataStructures.Character character = (UserDataStructures.Character)args[1];

		m_form = Add(Utility.CreateGameObject(list[(int)type], (Transform)args[2]));

		switch (type)
		{
		// These types register only the fixed unit button and create no status widgets or selected
		// marker.
		case eType.TYPE_00:
		case eType.TYPE_02:
			{
				buttons.Add(m_form.transform.FindChild("01_eject/pos_icon/Unit_element_00/Unit/Button_Unit").gameObject);
				InitializeClick(buttons);
				break;
			}

		// Leader and support use separate subtrees; the matching one is activated and the other is
		// hidden.
		case eType.TYPE_01:
		case eType.TYPE_03:
			{
				GameObject leader = m_form.transform.FindChild("01_leader").gameObject;
				GameObject support = m_form.transform.FindChild("02_support").gameObject;
				GameObject selected = m_form.transform.FindChild("03_selected").gameObject;

				// Only the leader view gets the accessory level, the level status (status 01) and,
				// for TYPE_03, the special skill and the experience gauge.
				if (character.m_Character.leader)
				{
					GameObject pos_leader = leader.transform.FindChild("pos_leader").gameObject;
					m_Unit_element_CL = Add(UIManager.CreateUnitElementCL(character.m_Character, pos_leader.transform));
					UIManager.SetUnitAccessoryLevel(m_Unit_element_CL, character.GetAccessory());
					buttons.Add(m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);

					GameObject pos_status_01 = leader.transform.FindChild("pos_status_01_leader").gameObject;
					m_Unit_status_01 = Add(UIManager.CreateUnitStatus01(pos_status_01.transform, character.GetLevel()));

					GameObject pos_status_02 = leader.transform.FindChild("pos_status_02_leader").gameObject;
					m_Unit_status_02 = Add(UIManager.CreateUnitStatus02(pos_status_02.transform, character.m_iHitPoint.Value, character.m_iAttack.Value));

					if(type == eType.TYPE_03)
					{
						m_Exp_Gauge = leader.transform.FindChild("Exp_Gauge").gameObject;

						ParameterStructures.SpecialSkill skill = ParameterManager.Instance.GetSpecialSkill(character.m_Character.special_skill_ID);
						if (skill != null)
						{
							GameObject obj_name = leader.transform.FindChild("SPM/SPM_Name").gameObject;
							obj_name.GetComponent<UILabel>().text = skill.name_msg.GetMessage();

							GameObject obj_details = leader.transform.FindChild("SPM/SPM_Details").gameObject;
							obj_details.GetComponent<UILabel>().text = skill.detail_msg.GetMessage();
						}
					}

					NGUITools.SetActive(leader, true);
					NGUITools.SetActive(support, false);
				}
				else
				{
					// A support character gets only the HP and attack status, so m_Unit_status_01
					// stays null.
					GameObject pos_status_02 = support.transform.FindChild("pos_status_02_support").gameObject;
					m_Unit_status_02 = Add(UIManager.CreateUnitStatus02(pos_status_02.transform, character.m_iHitPoint.Value, character.m_iAttack.Value));

					GameObject pos_support = support.transform.FindChild("pos_support").gameObject;
					m_Unit_element_CL = Add(UIManager.CreateUnitElementCL(character.m_Character, pos_support.transform));
					buttons.Add(m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);

					NGUITools.SetActive(leader, false);
					NGUITools.SetActive(support, true);

					if (type == eType.TYPE_03)
					{
						ParameterStructures.SupportSkill skill = ParameterManager.Instance.GetSupportSkill(character.m_Character.support_skill_ID);
						if(skill != null)
						{
							GameObject SupportSkill = support.transform.FindChild("SupportSkill").gameObject;

							GameObject obj_name = SupportSkill.transform.FindChild("SupportSkill_Name").gameObject;
							GameObject obj_details = SupportSkill.transform.FindChild("SupportSkill_Details").gameObject;
							GameObject obj_value = SupportSkill.transform.FindChild("supportSkill_Value").gameObject;
							GameObject obj_experience = SupportSkill.transform.FindChild("Exp_Gauge").gameObject;
							GameObject obj_experience_remain = obj_experience.transform.FindChild("Label_NextLevel_value").gameObject;

							obj_name.GetComponent<UILabel>().text = skill.name_msg.GetMessage();
							obj_details.GetComponent<UILabel>().text = skill.detail_msg.GetMessage();

							obj_value.GetComponent<UILabel>().text = character.GetLevel().ToString();

							// When the experience needed for the next level exceeds the total, the
							// code shows the ratio and the remainder; for example, next 500 and
							// total 320 gives 180. Otherwise the bar is full and the remainder
							// shows 0.
							if(character.m_iExperienceNext > character.m_iExperienceTotal)
							{
								obj_experience.GetComponent<UISlider>().value = character.GetExperienceRatio();
								int diff = character.m_iExperienceNext - character.m_iExperienceTotal;
								obj_experience_remain.GetComponent<UILabel>().text = ""+diff.ToString();
							}
							else
							{
								obj_experience.GetComponent<UISlider>().value = 1.0f;
								obj_experience_remain.GetComponent<UILabel>().text = "0";
							}
						}
					}
				}
				// The selected marker is stored for both roles so that Renewal can toggle it.
				m_selected = selected;

				// The same button list feeds click and hold handling, so index 0 is the unit
				// button in both.
				InitializeClick(buttons);
				InitializeHold(buttons);
				break;
			}

		default:
			{
				break;
			}
		}

		m_Character = character;
		m_eType = type;

		// Renewal needs m_Character, so these assignments must come first. Passing the user's team
		// ID shows the marker only if the character belongs to that team.
		Renewal(UserDataManager.GetUser().m_lSelectedTeamID);
	}

	protected override void Callback_Run()
	{
		// The flag stays set until GetSelected sees a click, so that click is reported as held.
		if(IsHoldUnitsButton())
		{
			m_bHold = true;
		}
	}


	/*
	SetupImmediatelyで初期化したのちにキャラを更新
	*/
	public void SetCharacter(UserDataStructures.Character character)
	{
		// These types have no leader or support subtrees, so there is nothing to update here.
		if ((m_eType == eType.TYPE_00) || (m_eType == eType.TYPE_02))
		{
			return;
		}

		List<GameObject> buttons = new List<GameObject>();

		GameObject leader = m_form.transform.FindChild("01_leader").gameObject;
		GameObject support = m_form.transform.FindChild("02_support").gameObject;
		GameObject selected = m_form.transform.FindChild("03_selected").gameObject;

		if (character.m_Character.leader)
		{
			GameObject pos_leader = leader.transform.FindChild("pos_leader").gameObject;
			// The old unit element is removed before a new one replaces it, and its button is
			// registered again below.
			Remove(m_Unit_element_CL);
			m_Unit_element_CL = Add(UIManager.CreateUnitElementCL(character.m_Character, pos_leader.transform));
			UIManager.SetUnitAccessoryLevel(m_Unit_element_CL, character.GetAccessory());
			buttons.Add(m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);

			// Reuses the status widgets created in SetupImmediately instead of creating new ones.
			UIManager.SetUnitStatus01(m_Unit_status_01, character.GetLevel());
			UIManager.SetUnitStatus02(m_Unit_status_02, character.m_iHitPoint.Value, character.m_iAttack.Value);

			if (m_eType == eType.TYPE_03)
			{
				m_Exp_Gauge = leader.transform.FindChild("Exp_Gauge").gameObject;

				ParameterStructures.SpecialSkill skill = ParameterManager.Instance.GetSpecialSkill(character.m_Character.special_skill_ID);
				if (skill != null)
				{
					GameObject obj_name = leader.transform.FindChild("SPM/SPM_Name").gameObject;
					obj_name.GetComponent<UILabel>().text = skill.name_msg.GetMessage();

					GameObject obj_details = leader.transform.FindChild("SPM/SPM_Details").gameObject;
					obj_details.GetComponent<UILabel>().text = skill.detail_msg.GetMessage();
				}
			}

			NGUITools.SetActive(leader, true);
			NGUITools.SetActive(support, false);
		}
		else
		{
			UIManager.SetUnitStatus02(m_Unit_status_02, character.m_iHitPoint.Value, character.m_iAttack.Value);

			GameObject pos_support = support.transform.FindChild("pos_support").gameObject;
			Remove(m_Unit_element_CL);
			m_Unit_element_CL = Add(UIManager.CreateUnitElementCL(character.m_Character, pos_support.transform));
			buttons.Add(m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);

			NGUITools.SetActive(leader, false);
			NGUITools.SetActive(support, true);

			if (m_eType == eType.TYPE_03)
			{
				ParameterStructures.SupportSkill skill = ParameterManager.Instance.GetSupportSkill(character.m_Character.support_skill_ID);
				if (skill != null)
				{
					GameObject SupportSkill = support.transform.FindChild("SupportSkill").gameObject;

					GameObject obj_name = SupportSkill.transform.FindChild("SupportSkill_Name").gameObject;
					GameObject obj_details = SupportSkill.transform.FindChild("SupportSkill_Details").gameObject;
					GameObject obj_value = SupportSkill.transform.FindChild("supportSkill_Value").gameObject;
					GameObject obj_experience = SupportSkill.transform.FindChild("Exp_Gauge").gameObject;
					GameObject obj_experience_remain = obj_experience.transform.FindChild("Label_NextLevel_value").gameObject;

					obj_name.GetComponent<UILabel>().text = skill.name_msg.GetMessage();
					obj_details.GetComponent<UILabel>().text = skill.detail_msg.GetMessage();

					obj_value.GetComponent<UILabel>().text = character.GetLevel().ToString();

					if (character.m_iExperienceNext > character.m_iExperienceTotal)
					{
						obj_experience.GetComponent<UISlider>().value = character.GetExperienceRatio();
						int diff = character.m_iExperienceNext - character.m_iExperienceTotal;
						obj_experience_remain.GetComponent<UILabel>().text = "" + diff.ToString();
					}
					else
					{
						obj_experience.GetComponent<UISlider>().value = 1.0f;
						obj_experience_remain.GetComponent<UILabel>().text = "0";
					}
				}
			}
		}
		// Unlike SetupImmediately, this does not call Renewal, so the team marker still reflects
		// the earlier state until Renewal runs.
		m_selected = selected;

		m_Character = character;

		InitializeClick(buttons);
		InitializeHold(buttons);
	}


	/*
	SetCharacter関数で獲得したデータ以外を更新して再表示
	Renewalで表示するデータを入力した後にSetCharacterを呼ぶと、
	Renewalで入力したデータは反映されません。
	デフォルト引数を送ることで、キャラクター獲得済チームの表示状態を更新します。
	*/
	public void Renewal(long teamid = -1L)
	{
		// Does nothing until a character has been set, for example after a failed setup.
		if (m_Character == null)
		{
			return;
		}

		//選択チーム情報の更新
		if (teamid < 0L)
		{
			// A negative ID, the default, marks the character if it belongs to any team. A real
			// team ID marks it only if m_alTeamID contains that team.
			if (m_Character.m_alTeamID.Count > 0)
			{
				NGUITools.SetActive(m_selected, true);
			}
			else
			{
				NGUITools.SetActive(m_selected, false);
			}
		}
		else
		{
			if (m_Character.m_alTeamID.Exists((long item) => { return item == teamid; }))
			{
				NGUITools.SetActive(m_selected, true);
			}
			else
			{
				NGUITools.SetActive(m_selected, false);
			}
		}

		if (m_Character.m_Character.leader)
		{
			UIManager.SetUnitStatus01(m_Unit_status_01, m_Character.GetLevel());

			// Only a TYPE_03 leader has m_Exp_Gauge set. Here the remainder comes from
			// GetExperienceRest, not from the difference that setup computes.
			if(m_Exp_Gauge != null)
			{
				GameObject obj_experience_remain = m_Exp_Gauge.transform.FindChild("Label_NextLevel_value").gameObject;
				obj_experience_remain.GetComponent<UILabel>().text = m_Character.GetExperienceRest().ToString();
				m_Exp_Gauge.GetComponent<UISlider>().value = m_Character.GetExperienceRatio();
			}
		}
		// HP, attack and accessory level are refreshed for every role.
		UIManager.SetUnitStatus02(m_Unit_status_02, m_Character.m_iHitPoint.Value, m_Character.m_iAttack.Value);
		UIManager.SetUnitAccessoryLevel(m_Unit_element_CL, m_Character.GetAccessory());
	}

	public SelectedInfo GetSelected()
	{
		// Returns null unless the unit button was clicked.
		if (IsClickUnitsButton())
		{
			if (m_bHold)
			{
				// Clearing the latch means each hold is reported only once.
				m_bHold = false;
				return new SelectedInfo()
				{
					m_This = this,
					m_Character = m_Character,
					m_bIsHold = true
				};
			}
			else
			{
				return new SelectedInfo()
				{
					m_This = this,
					m_Character = m_Character,
				};
			}
		}

		return null;
	}

	public bool IsClickUnitsButton()
	{
		// Index 0 is the unit button that SetupImmediately or SetCharacter registered.
		return IsClick((int)eButton.UNITS);
	}

	public bool IsHoldUnitsButton()
	{
		// Uses the same index 0 unit button as the click check, because the same list was passed
		// to InitializeHold.
		return IsHold((int)eButton.UNITS);
	}


}
