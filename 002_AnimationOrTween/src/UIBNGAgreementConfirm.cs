/*
 * Confirmation panel with a terms button and an OK button. Setup builds the prefab, caches it,
 * sets up all child tweeners and registers the buttons in eButton order. Neither button has an
 * Escape shortcut.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//-------------------------------
// UI機種依存文字の利用規約確認画面
//-------------------------------
public class UIBNGAgreementConfirm : UIBase
{
	public enum eButton
	{
		/// <summary>
		/// Button_Agreement is added first (index 0) and Button_OK second (index 1).
		/// </summary>
		AGREEMENT = 0,
		OK,

		MAX,
	}

	protected GameObject m_Panel_GARRIREX_Agreement_Confirm;
	
	protected override IEnumerator Setup (params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_GARRIREX_Agreement_Confirm", GlobalInterface.UIRootCenter.transform, false));

		// アッセットに保持.
		m_Panel_GARRIREX_Agreement_Confirm = prefab;

		// トゥイーン設定.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("Agreement/Button_Agreement").gameObject);
		buttons.Add(prefab.transform.FindChild("Agreement/Button_OK").gameObject);
		InitializeClick(buttons);
		
		yield break;
	}

	/** 
	 * 利用規約ボタンが押されたか？
	 */
	public bool IsClickAgreementButton()
	{
		// Reports a click on the terms button; the panel itself does nothing more with it.
		return this.IsClick((int)UIBNGAgreementConfirm.eButton.AGREEMENT);
	}
	
	/** 
	 * OKボタンが押されたか？
	 */
	public bool IsClickOKButton()
	{
		// OK responds only to a click, never to Escape.
		return this.IsClick((int)UIBNGAgreementConfirm.eButton.OK);
	}
}
