/*
 * Error dialog with one button that is reported as OK. Setup builds the prefab, sets up its
 * tweeners and registers Button_Close as index 0. A click on that button, or Escape while it is
 * enabled, counts as OK.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//-------------------------------
// UI年齢等のエラー画面
//-------------------------------
public class UIAgeError : UIBase
{
	public enum eButton
	{
		/// <summary>
		/// Index 0 refers to Button_Close, the only button added in Setup.
		/// </summary>
		OK = 0,

		NUM,
	}

	protected GameObject m_Panel_Age_Error;

	protected override IEnumerator Setup (params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Age_Error", GlobalInterface.UIRootCenter.transform, false));

		// トゥイーン設定.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Close").gameObject);
		InitializeClick(buttons);

		yield break;
	}

	/**
	 * OKボタンが押されたか？
	 */
	public bool IsClickOKButton()
	{
		if (this.IsClick((int)UIAgeError.eButton.OK))
		{
			return true;
		}

		// ボタンが押せて[Esc]ボタン押した時もOK判定
		if (this.IsEnableButton((int)UIAgeError.eButton.OK) && 
			Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape is honoured only while the button is enabled.
			return true;
		}

		return false;
	}
}
