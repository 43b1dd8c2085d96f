/*
 * Shows a level-up result panel that compares a character's old and new level, hit points and
 * attack. Setup must run first: it instantiates the panel prefab under the center UI root, caches
 * the Details node and both particle effects, starts the main effect and registers the two
 * buttons. SetCharacter then reads m_Details to fill the icon and labels. The set-in callback
 * plays a sound effect, the set-out callback stops both effects, and the caller polls
 * IsClickOKButton to learn when the panel may close.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIResultLevelup : UIBase
{
	public enum eButton
	{
		BG_FADE = 0,
		OK,
		NUM
	};

	/// <summary>
	/// Root of the Details subtree, set in Setup and read by SetCharacter, so calling SetCharacter
	/// before Setup dereferences null.
	/// </summary>
	private GameObject m_Details;

	protected GameObject m_Unit_element_CL;

	private GameObject m_eff;
	private GameObject m_eff_01;

	/// <summary>
	/// Snapshot of the stats taken before the level-up, supplied by the caller for the before
	/// labels; the after labels come from the live character.
	/// </summary>
	public class OldValue
	{
		public int m_iLevel;
		public int m_iHitPoint;
		public int m_iAttack;
	};

	public IEnumerator SetCharacter(UserDataStructures.Character character, OldValue oldvalue)
	{
		// A null character or snapshot ends the coroutine without touching the panel.
		if(null == character || null == oldvalue) yield break;

		GameObject window_Details = m_Details.transform.FindChild("window_Details").gameObject;

		//【キャラクター】
		UnityEngine.Object.Destroy(m_Unit_element_CL);
		// The previous icon is destroyed first so that repeated calls replace the icon under
		// pos_charaIcon instead of stacking new ones.
		GameObject Chara = window_Details.transform.FindChild("02_Chara").gameObject;
		GameObject pos_charaIcon = Chara.transform.FindChild("pos_charaIcon").gameObject;
		m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, pos_charaIcon.transform);
		UIManager.SetUnitAccessoryLevel(m_Unit_element_CL, character.GetAccessory());

		//【レベル】
		GameObject Lv = window_Details.transform.FindChild("03_Lv").gameObject;
		GameObject Label_Lv_beforevalue = Lv.transform.FindChild("Label_Lv_beforevalue").gameObject;
		GameObject Label_Lv_aftervalue = Lv.transform.FindChild("Label_Lv_aftervalue").gameObject;
		// Both level labels go through dialog message 21 with the level as argument, while the HP
		// and attack labels below are plain number strings.
		Label_Lv_beforevalue.GetComponent<UILabel>().text = UIManager.GetDialogMessage(21, oldvalue.m_iLevel);
		Label_Lv_aftervalue.GetComponent<UILabel>().text = UIManager.GetDialogMessage(21, character.GetLevel());

		//【体力】
		GameObject HP = window_Details.transform.FindChild("04_HP").gameObject;
		GameObject Label_HP_beforevalue = HP.transform.FindChild("Label_HP_beforevalue").gameObject;
		GameObject Label_HP_aftervalue = HP.transform.FindChild("Label_HP_aftervalue").gameObject;
		Label_HP_beforevalue.GetComponent<UILabel>().text = oldvalue.m_iHitPoint.ToString();
		Label_HP_aftervalue.GetComponent<UILabel>().text = character.m_iHitPoint.Value.ToString();

		//【攻撃力】
		GameObject ATK = window_Details.transform.FindChild("05_ATK").gameObject;
		GameObject Label_ATK_beforevalue = ATK.transform.FindChild("Label_ATK_beforevalue").gameObject;
		GameObject Label_ATK_aftervalue = ATK.transform.FindChild("Label_ATK_aftervalue").gameObject;
		Label_ATK_beforevalue.GetComponent<UILabel>().text = oldvalue.m_iAttack.ToString();
		Label_ATK_aftervalue.GetComponent<UILabel>().text = character.m_iAttack.Value.ToString();

		yield break;
	}

	override protected IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Result_Levelup", GlobalInterface.UIRootCenter.transform, false));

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
		// Order matters: BG_fade becomes index 0 and Button_OK index 1, matching eButton.BG_FADE
		// and eButton.OK as queried in IsClickOKButton.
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
		// Three inputs close the panel: OK, the background fade, or Escape. Escape counts only
		// while the OK button is enabled.
		if(IsEnableButton((int)eButton.OK)) if(Input.GetKeyDown(KeyCode.Escape)) return true;

		return false;
	}
}
