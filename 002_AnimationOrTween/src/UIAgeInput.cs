/*
 * Collects a birth date through three text inputs. Setup stores each input label's initial text as
 * a baseline and attaches OnSubmit to all three inputs. OnSubmit enables Next only once every
 * label differs from its baseline, and Callback_SetIn keeps Next disabled when the panel opens.
 * GetBirthDate zero-pads the parts into YYYYMMDD, and IsValid parses that string and checks its
 * ranges.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//-------------------------------
// UI年齢の入力画面
//-------------------------------
public class UIAgeInput : UIBase
{
	public enum eButton
	{
		/// <summary>
		/// List order in Setup makes Agreement 0, Close 1 and Next 2.
		/// </summary>
		AGREEMENT = 0,
		CLOSE,
		NEXT,

		NUM,
	}

	protected GameObject m_Panel_Age_Error;

	protected UIInput m_year;
	protected UIInput m_month;
	protected UIInput m_day;

	/// <summary>
	/// Label text captured in Setup; OnSubmit compares against these values to tell whether each
	/// field has been edited.
	/// </summary>
	protected string m_strYear;
	protected string m_strMonth;
	protected string m_strDay;

	protected override IEnumerator Setup (params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Age_Input", GlobalInterface.UIRootCenter.transform, false));

		// トゥイーン設定.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// year関連
		GameObject year = prefab.transform.FindChild("confirm/BG/age/year").gameObject;
		m_year = year.transform.FindChild("Input").gameObject.GetComponent<UIInput>();
		m_strYear = m_year.label.text;
		// Each input's submit calls the same OnSubmit, which re-checks all three fields together.
		EventDelegate.Set(m_year.onSubmit, OnSubmit);

		// month関連
		GameObject month = prefab.transform.FindChild("confirm/BG/age/month").gameObject;
		m_month = month.transform.FindChild("Input").gameObject.GetComponent<UIInput>();
		m_strMonth = m_month.label.text;
		EventDelegate.Set(m_month.onSubmit, OnSubmit);

		// day関連
		GameObject day = prefab.transform.FindChild("confirm/BG/age/day").gameObject;
		m_day = day.transform.FindChild("Input").gameObject.GetComponent<UIInput>();
		m_strDay = m_day.label.text;
		EventDelegate.Set(m_day.onSubmit, OnSubmit);

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Agreement").gameObject);
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Close").gameObject);
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Next").gameObject);
		InitializeClick(buttons);

		yield break;
	}

	/***
	 * 生年月日を取得する
	 */
	public string GetBirthDate()
	{
		string year = m_year.label.text;
		// The year is left-padded with zeros up to 4 characters, so "7" becomes "0007". A longer
		// entry is left as it is.
		for (int i = year.Length; i < 4; ++ i) {
			year = "0" + year;
		}

		string month = m_month.label.text;
		// The month is padded to 2 characters, so "3" becomes "03".
		for (int i = month.Length; i < 2; ++ i) {
			month = "0" + month;
		}

		string day = m_day.label.text;
		for (int i = day.Length; i < 2; ++ i) {
			day = "0" + day;
		}

		// Example: "1990", "3" and "5" combine to "19900305". Over-long parts make the result
		// longer than 8 characters.
		return year + month + day;
	}

	/***
	 * 正しい生年月日が入力されているか？
	 */
	public bool IsValid()
	{
		string birthdate = GetBirthDate();
		// This rejects input where any part was longer than its padded width.
		if (birthdate.Length != 8) {
			return false;
		}

		int year;
		// TryParse fails on non-digit text, such as an untouched placeholder label.
		if (int.TryParse(birthdate.Substring(0, 4), out year) == false) {
			return false;
		}
		// The allowed years run from 1900 to 2010 inclusive.
		if (year < 1900 || year > 2010) {
			return false;
		}

		int month;
		if (int.TryParse(birthdate.Substring(4, 2), out month) == false) {
			return false;
		}
		if (month < 1 || month > 12) {
			return false;
		}

		int day;
		if (int.TryParse(birthdate.Substring(6, 2), out day) == false) {
			return false;
		}

		// DaysInMonth handles leap years: February 2000 has 29 days and February 1900 has 28.
		int MaxDay = System.DateTime.DaysInMonth(year, month);
		if (day < 1 || day > MaxDay) {
			return false;
		}

		return true;
	}

	void OnSubmit()
	{
		// All three labels must differ from their baselines; if any one field still matches its
		// initial text, Next stays disabled.
		if (m_year.label.text != m_strYear &&
		    m_month.label.text != m_strMonth &&
		    m_day.label.text != m_strDay)
		{
			SetEnableButton((int)eButton.NEXT, true);
		}
		else
		{
			SetEnableButton((int)eButton.NEXT, false);
		}
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		// The base class runs first, then Next is disabled, so the disabled state is what the
		// panel shows right after opening.
		base.Callback_SetIn(bSkip);

		// 確認ボタンを押させない.
		SetEnableButton((int)eButton.NEXT, false);
	}

	/** 
	 * 利用規約ボタンが押されたか？
	 */
	public bool IsClickAgreementButton()
	{
		return this.IsClick((int)UIAgeInput.eButton.AGREEMENT);
	}

	/** 
	 * 閉じるボタンが押されたか？
	 */
	public bool IsClickCloseButton()
	{
		return this.IsClick((int)UIAgeInput.eButton.CLOSE);
	}

	/** 
	 * 次へボタンが押されたか？
	 */
	public bool IsClickNextButton()
	{
		// A disabled Next button should not report clicks, which keeps this false until OnSubmit
		// enables it.
		return this.IsClick((int)UIAgeInput.eButton.NEXT);
	}
}
