/*
 * Displays one combination skill: its name, its detail text and a unit element for each character
 * in it. SetupImmediately takes a type and a parent transform, instantiates the matching prefab
 * and creates the five unit slots that both SetSkill overloads reuse. Each SetSkill call destroys
 * the previous slot contents before building new ones, so one form can be shown again for another
 * skill. The overload taking user data also dims characters the player does not own.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISkillComboForm : UIFormBase
{	
	/** 設定でできる種類 */
	public enum eType
	{
		TYPE_01,
		TYPE_02,

		NUM
	}

	/// <summary>
	/// Current skill plus five unit slots, one per character position that SetSkill can fill.
	/// </summary>
	protected class CombinationSkillInfo
	{
		public ParameterStructures.CombinationSkill	m_CombinationSkill;
		public UnitInfo[]		m_aUnit	= new UnitInfo[5];
	}

	protected class UnitInfo
	{
		public GameObject					m_Unit_element_SC;
		public ParameterStructures.Character				m_Character;
	}

	// プレハブ
	protected GameObject	m_Skillcombo_form;
	
	protected CombinationSkillInfo	m_CombinationSkill	= new CombinationSkillInfo();
	
	// 表示するかどうか
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	public ParameterStructures.CombinationSkill GetCombinationSkill()
	{
		return m_CombinationSkill.m_CombinationSkill;
	}
	
	protected override void SetupImmediately( params object[] args )
	{
		// Two arguments, type then parent, are required; otherwise setup reports failure and
		// nothing is built.
		if( args == null || args.Length != 2 )
		{
			SetupResult( false );
			return;
		}
		// 表示用
		eType	type	= (eType)args[0];
		Transform parent = (Transform)args[1];

		string[] path = new string[] { "Prefabs/Units/Skillcombo_form_01", "Prefabs/Units/Skillcombo_form_02" };
		GameObject temp 	= Add( Utility.CreateGameObject( path[(int)type],parent,false ) );
		m_Skillcombo_form	= temp;

		// Slots are created once here because both SetSkill overloads dereference every slot when
		// clearing it.
		for( int loop = 0 ; loop < m_CombinationSkill.m_aUnit.Length ; loop++ )
		{
			m_CombinationSkill.m_aUnit[loop] = new UnitInfo();
		}
	}
	
	/** 組み合わせスキル設定 */
	public void SetSkill( SkillManager.CombinationSkillInfo info )
	{
		GameObject Label_skillname		= m_Skillcombo_form.transform.FindChild( "Label_skillname" ).gameObject;
		Label_skillname.GetComponent<UILabel>().text	= info.m_CombinationSkill.list_name_msg.GetMessage();

		GameObject Label_skill_detail	= m_Skillcombo_form.transform.FindChild( "Label_skill_detail" ).gameObject;
		Label_skill_detail.GetComponent<UILabel>().text	= info.m_CombinationSkill.detail_msg.GetMessage();
		
		// 数が同じである必要はないため
		for( int loop = 0 ; loop < m_CombinationSkill.m_aUnit.Length ; loop++ )
		{
			// Clearing all five slots, not only those in use, removes elements left from a
			// previous skill with more characters.
			Destroy( m_CombinationSkill.m_aUnit[loop].m_Unit_element_SC );
			m_CombinationSkill.m_aUnit[loop].m_Unit_element_SC = null;
			m_CombinationSkill.m_aUnit[loop].m_Character	   = null;
		}
		
		for( int loop = 0 ; loop < info.m_aCharacter.Count ; loop++ )
		{
			// The i-th character goes under pos_chara at the child named by
			// Constant.aSupportPos[i].
			GameObject UnitPos = m_Skillcombo_form.transform.FindChild( "pos_chara/" + Constant.aSupportPos[loop] ).gameObject;
			m_CombinationSkill.m_aUnit[loop].m_Unit_element_SC = UIManager.CreateUnitElementSC( info.m_aCharacter[loop],UnitPos.transform );
			m_CombinationSkill.m_aUnit[loop].m_Character	   = info.m_aCharacter[loop];
		}
		
		m_CombinationSkill.m_CombinationSkill				= info.m_CombinationSkill;
	}

	/** 組み合わせスキル設定 */
	public void SetSkill( UserDataStructures.CombinationSkill combinationskill )
	{
		GameObject Label_skillname		= m_Skillcombo_form.transform.FindChild( "Label_skillname" ).gameObject;
		GameObject Label_skill_detail	= m_Skillcombo_form.transform.FindChild( "Label_skill_detail" ).gameObject;
		Label_skillname.GetComponent<UILabel>().text	= combinationskill.m_CombinationSkill.list_name_msg.GetMessage();
		Label_skill_detail.GetComponent<UILabel>().text	= combinationskill.m_CombinationSkill.detail_msg.GetMessage();
		
		for( int loop = 0 ; loop < m_CombinationSkill.m_aUnit.Length ; loop++ )
		{
			Destroy( m_CombinationSkill.m_aUnit[loop].m_Unit_element_SC );
			m_CombinationSkill.m_aUnit[loop].m_Unit_element_SC = null;
			m_CombinationSkill.m_aUnit[loop].m_Character	   = null;
		}

		for( int loop = 0 ; loop < combinationskill.m_CombinationSkill.chara_count ; loop++ )
		{
			GameObject UnitPos = m_Skillcombo_form.transform.FindChild( "pos_chara/" + Constant.aSupportPos[loop] ).gameObject;
			// Characters are looked up in ParameterManager from the skill's own ID list, unlike
			// the other overload, which receives them ready-made.
			ParameterStructures.Character character	= SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( combinationskill.m_CombinationSkill.character[loop] );
			m_CombinationSkill.m_aUnit[loop].m_Unit_element_SC = UIManager.CreateUnitElementSC( character,UnitPos.transform );
			m_CombinationSkill.m_aUnit[loop].m_Character	   = character;

			// Ownership means a non-leader entry in the user's character list whose
			// GetCharacterID_UnderDigitNumber(4) value matches this character's; leader entries
			// are skipped even when they match.
			bool	isHave	= false;
			List<UserDataStructures.Character>	list	= UserDataManager.GetCharacterList( false );
			for( int i = 0 ; i < list.Count ; i++ )
			{
				if( list[i].m_Character.leader )
				{
					continue;
				}

				if( character.GetCharacterID_UnderDigitNumber(4) == list[i].m_Character.GetCharacterID_UnderDigitNumber(4) )
				{
					isHave	= true;
					break;
				}
			}

			if( isHave == false )
			{
				// Characters the user does not own are drawn at half brightness.
				UIManager.SetUnitElementSCBrightness( m_CombinationSkill.m_aUnit[loop].m_Unit_element_SC,0.5f );
			}
		}
		
		m_CombinationSkill.m_CombinationSkill				= combinationskill.m_CombinationSkill;
	}
}
