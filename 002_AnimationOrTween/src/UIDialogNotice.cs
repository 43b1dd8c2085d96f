/*
 * Shows a notice label over a background that is the only registered button; a tap on that
 * background is reported as close. SetIn(string) sets the text before starting the show, so the
 * message is in place when the panel appears.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIDialogNotice : UIBase
{
	// ----------------------------------------------.
	// enum
	// ----------------------------------------------.
	public enum eButton
	{
		BG_FADE		= 0,

		NUM	,
	}
	// ----------------------------------------------.
	// property
	// ----------------------------------------------.
	private GameObject		m_Label		= null;
	// ----------------------------------------------.
	// public
	// ----------------------------------------------.
	protected override IEnumerator Setup(object[] args = null)
	{
		// プレハブ生成.
		GameObject prefab	= Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Dialog_Notice", GlobalInterface.UIRootCenter.transform, false));
		// Cached so SetMessage can change the text without searching the hierarchy again.
		m_Label				= prefab.transform.FindChild("notice/Label").gameObject;

	
		// 各種ボタンコンポーネント作成.
		List<GameObject>	buttons		= new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		InitializeClick(buttons);

		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		SetForceSE(true);
		yield break;
	}

	// ----------------------------------------------.
	// 表示を開始する.
	// ----------------------------------------------.
	public void SetIn(string str, bool bSkip = false)
	{
		SetMessage(str);
		// Calls the inherited SetIn with the skip flag once the text has been set.
		SetIn(bSkip);
	}

	// ----------------------------------------------.
	// 文字列セット.
	// ----------------------------------------------.
	public void SetMessage(string str)
	{
		UILabel	uilabel				= m_Label.GetComponent<UILabel>();
		uilabel.text				= str;
	}

	// ----------------------------------------------.
	// 閉じるボタンが押された?.
	// ----------------------------------------------.
	public bool IsClickCloseButton()
	{
		return IsClick((int)eButton.BG_FADE);
	}
}
