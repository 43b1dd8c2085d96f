/*
 * Asks the user to confirm a birth date with Yes or No. Setup caches the prefab root in
 * m_Panel_Age_Confirm, and SetBirthDate searches under that root, so SetBirthDate must be called
 * after Setup. The date is expected as an 8-character YYYYMMDD string. Yes answers only to a
 * click, while No also answers to Escape.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//-------------------------------
// UI年齢の確認画面
//-------------------------------
public class UIAgeConfirm : UIBase
{
	public enum eButton
	{
		/// <summary>
		/// List order in Setup makes Button_Yes index 0 and Button_No index 1.
		/// </summary>
		YES = 0,
		NO,

		NUM,
	}

	/// <summary>
	/// Prefab root assigned in Setup; SetBirthDate looks up its labels under it.
	/// </summary>
	protected GameObject m_Panel_Age_Confirm;

	protected override IEnumerator Setup (params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Age_Confirm", GlobalInterface.UIRootCenter.transform, false));

		// アッセットに保持
		m_Panel_Age_Confirm = prefab;

		// トゥイーン設定.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Yes").gameObject);
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_No").gameObject);
		InitializeClick(buttons);

		yield break;
	}

	/**
	 * 年齢情報をセットします.
	 */
	public void SetBirthDate(string birthdate)
	{
		// Any other length returns early and leaves the labels as they are; birthdate itself must
		// not be null, because Length is read first.
		if (birthdate.Length != 8) {
			return;
		}

		GameObject Label_year_value = m_Panel_Age_Confirm.transform.FindChild("confirm/BG/age/Label_year_value").gameObject;
		// Splits the date 4/2/2. For example, "20010704" gives "2001", "07" and "04".
		Label_year_value.GetComponent<UILabel>().text = birthdate.Substring(0, 4);
		GameObject Label_month_value = m_Panel_Age_Confirm.transform.FindChild("confirm/BG/age/Label_month_value").gameObject;
		Label_month_value.GetComponent<UILabel>().text = birthdate.Substring(4, 2);
		GameObject Label_day_value = m_Panel_Age_Confirm.transform.FindChild("confirm/BG/age/Label_day_value").gameObject;
		Label_day_value.GetComponent<UILabel>().text = birthdate.Substring(6, 2);
	}

	/**
	 * YESボタンが押されたか？
	 */
	public bool IsClickYesButton()
	{
		// Yes has no keyboard shortcut, so Escape can only ever mean No.
		return this.IsClick((int)UIAgeConfirm.eButton.YES);
	}

	/**
	 * NOボタンが押されたか？
	 */
	public bool IsClickNoButton()
	{
		if (this.IsClick((int)UIAgeConfirm.eButton.NO))
		{
			return true;
		}

		// ボタンが押せて[Esc]ボタン押した時もOK判定
		if (this.IsEnableButton((int)UIAgeConfirm.eButton.NO) &&
			Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape counts as No only while the No button is enabled.
			return true;
		}

		return false;
	}
}
