/*
 * Shows the user's stored birth date with a single close button. Setup fills the year, month and
 * day labels only when the stored string is exactly 8 characters, split 4/2/2. Otherwise the
 * labels keep the prefab's text. Closing is triggered by a click or by Escape while the button is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//-------------------------------
// UI年齢の表示画面
//-------------------------------
public class UIAgeCheck : UIBase
{
	public enum eButton
	{
		/// <summary>
		/// Index 0 matches Button_Close, the only button registered in Setup.
		/// </summary>
		CLOSE = 0,

		NUM,
	}

	protected GameObject m_Panel_Age_Error;

	protected override IEnumerator Setup (params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Age_Check", GlobalInterface.UIRootCenter.transform, false));

		// トゥイーン設定.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// 年齢について表示させるので値を取得させます.
		string age = UserDataManager.GetUser().m_strBirthDate;

		// Both checks must pass before any label changes; an empty or wrongly sized value leaves
		// every label untouched.
		if (age != string.Empty)
		{
			// 念のため桁もあってるかチェックさせとく
			if (age.Length == 8)
			{
				// 今の年齢を代入させて始める.
				GameObject Label_year_value = prefab.transform.FindChild("confirm/BG/age/Label_year_value").gameObject;
				// The value is read as YYYYMMDD. For example, "19900315" is shown as "1990", "03"
				// and "15".
				Label_year_value.GetComponent<UILabel>().text = age.Substring(0, 4);
				GameObject Label_month_value = prefab.transform.FindChild("confirm/BG/age/Label_month_value").gameObject;
				Label_month_value.GetComponent<UILabel>().text = age.Substring(4, 2);
				GameObject Label_day_value = prefab.transform.FindChild("confirm/BG/age/Label_day_value").gameObject;
				Label_day_value.GetComponent<UILabel>().text = age.Substring(6, 2);
			}
		}

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Close").gameObject);
		InitializeClick(buttons);

		yield break;
	}

	/**
	 * OKボタンが押されたか？
	 */
	public bool IsClickCloseButton()
	{
		if (this.IsClick((int)UIAgeCheck.eButton.CLOSE))
		{
			// A direct click on the close button closes the panel.
			return true;
		}

		// ボタンが押せて[Esc]ボタン押した時もOK判定
		if (this.IsEnableButton((int)UIAgeCheck.eButton.CLOSE) && 
			Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape closes only while the close button is enabled.
			return true;
		}

		return false;
	}
}
