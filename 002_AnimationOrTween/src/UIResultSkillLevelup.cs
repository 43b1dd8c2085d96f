/*
 * Shows a support-skill level-up result panel with the character icon and the skill level before
 * and after. Setup runs first: it instantiates the prefab, caches Details and both effects, starts
 * the main effect and registers BG_fade and OK. SetCharacter then fills the icon and labels from
 * the cached Details. Set-in plays a sound, set-out stops both effects, and IsClickOKButton
 * reports when the panel may close.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIResultSkillLevelup : UIBase
{
	public enum eButton
	{
		BG_FADE = 0,
		OK,
		NUM
	};

	private GameObject m_Details;

	protected GameObject m_Unit_element_CL;

	private GameObject m_eff;
	private GameObject m_eff_01;

	/// <summary>
	/// Holds only the skill level before the change; the after value comes from
	/// character.GetLevel().
	/// </summary>
	public class OldValue
	{
		public int m_iLevel;
	};

	public IEnumerator SetCharacter(UserDataStructures.Character character, OldValue oldvalue)
	{
		if(null == character) yield break;
		// Leader characters are skipped, so the panel is filled only for non-leaders. For a
		// leader, the icon and labels keep whatever they held before.
		if(character.m_Character.leader) yield break;

		GameObject window_Details = m_Details.transform.FindChild("window_Details").gameObject;

		//【キャラクター】
		UnityEngine.Object.Destroy(m_Unit_element_CL);
		GameObject Chara = window_Details.transform.FindChild("02_Chara").gameObject;
		GameObject pos_charaIcon = Chara.transform.FindChild("pos_charaIcon").gameObject;
		m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, pos_charaIcon.transform);
		UIManager.SetUnitAccessoryLevel(m_Unit_element_CL, character.GetAccessory());

		//【SPレベル】
		GameObject SkillLv = window_Details.transform.FindChild("03_SkillLv").gameObject;
		GameObject Label_SkillLv_beforevalue = SkillLv.transform.FindChild("Label_SkillLv_beforevalue").gameObject;
		GameObject Label_SkillLv_aftervalue = SkillLv.transform.FindChild("Label_SkillLv_aftervalue").gameObject;
		// The before value is a bare number, but the after value goes through dialog message 21,
		// so the two labels can be formatted differently.
		Label_SkillLv_beforevalue.GetComponent<UILabel>().text = oldvalue.m_iLevel.ToString();
		Label_SkillLv_aftervalue.GetComponent<UILabel>().text = UIManager.GetDialogMessage(21, character.GetLevel());

		yield break;
	}


	override protected IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Result_SkillLevelup", GlobalInterface.UIRootCenter.transform, false));

		m_Details = prefab.transform.FindChild("Details").gameObject;

		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		//【エフェクト】
		m_eff = m_Details.transform.FindChild("window_Details/eff").gameObject;
		m_eff.GetComponent<ParticleSystem>().playOnAwake = true;
		m_eff.GetComponent<ParticleSystem>().Play();
		m_eff_01 = m_Details.transform.FindChild("window_Details/02_Chara/pos_charaIcon/eff_01").gameObject;

		//【ボタン】
		GameObject Buttons = m_Details.transform.FindChild("Buttons").gameObject;
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		buttons.Add(Buttons.transform.FindChild("Button_OK").gameObject);

		InitializeClick(buttons);

		yield break;
	}

	// レベルアップ演出時
	protected override void Callback_SetIn( bool bSkip)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se039", false, 1f);
		base.Callback_SetIn(bSkip);
	}

	protected override void Callback_SetOut( bool bSkip)
	{
		m_eff.GetComponent<ParticleSystem>().Stop();
		m_eff_01.GetComponent<ParticleSystem>().Stop();
		base.Callback_SetOut(bSkip);
	}
	
	public bool IsClickOKButton()
	{
		if(IsClick((int)eButton.OK)) return true;
		if(IsClick((int)eButton.BG_FADE)) return true;
		// Escape closes the panel only while the OK button is enabled; a click reported on BG_fade
		// or OK returns true on its own.
		if(IsEnableButton((int)eButton.OK)) if(Input.GetKeyDown(KeyCode.Escape)) return true;

		return false;
	}
}
