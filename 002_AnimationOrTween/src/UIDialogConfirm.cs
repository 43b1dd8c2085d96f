/*
 * Shows a modal confirm dialog with either a single OK button or a Yes/No pair, over a full-screen
 * background that also accepts taps. Setup registers the four buttons in eButton order and starts
 * in OK mode. Callers pick a text layout with one of the SetMessage overloads and a button layout
 * with SetType, then poll IsClickOKButton, IsClickYesButton or IsClickNoButton. SetType also
 * decides whether a background tap counts as No.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIDialogConfirm : UIBase
{
	// ----------------------------------------------.
	// enum
	// ----------------------------------------------.
	public enum eButton
	{
		BG_FADE		= 0,

		OK			= 1,

		YES			= 2,
		NO			= 3,

		NUM	,
	}
	public enum eType
	{
		OK		= 0,
		YES_NO	,

		NUM	,
	}
	// ----------------------------------------------.
	// property
	// ----------------------------------------------.
	protected GameObject	m_Panel_Dialog_Confirm	= null;
	protected GameObject	m_Label_01				= null;
	protected GameObject	m_Label_02				= null;

	protected GameObject	m_Button01				= null;
	protected GameObject	m_Button02				= null;
	/// <summary>
	/// Read only by IsClickNoButton. SetType sets it true for OK dialogs and false for Yes/No
	/// dialogs.
	/// </summary>
	protected bool			m_bEnableBGFadeButton	= true;

	// ----------------------------------------------.
	void Awake()
	{
		OrIgnoresPauseFlag(BaseMonoBehaviour.PAUSE_NORMAL);
	}
	// ----------------------------------------------.
	// public
	// ----------------------------------------------.
	protected override IEnumerator Setup(object[] args = null)
	{
		// プレハブ生成.
		GameObject prefab			= Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Dialog_Confirm", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_Dialog_Confirm		= prefab;
		m_Label_01					= prefab.transform.FindChild("confirm/BG/Label_01").gameObject;
		m_Label_02					= prefab.transform.FindChild("confirm/BG/Label_02").gameObject;
		m_Button01					= prefab.transform.FindChild("confirm/Button01").gameObject;
		m_Button02					= prefab.transform.FindChild("confirm/Button02").gameObject;
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		List<GameObject>	buttons		= new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		buttons.Add(m_Button01.transform.FindChild("Button_OK").gameObject);
		buttons.Add(m_Button02.transform.FindChild("Button_Yes").gameObject);
		buttons.Add(m_Button02.transform.FindChild("Button_No").gameObject);
		// List positions are the button ids, matching eButton: 0 is the background, 1 is OK, 2 is
		// Yes and 3 is No.
		InitializeClick(buttons);

		// Defaults to the single-OK layout, so a caller that never calls SetType gets an OK dialog
		// with background taps enabled.
		this.SetType(eType.OK);
		SetForceSE(true);
		yield break;
	}

	// ----------------------------------------------.
	// メッセージを設定.
	// ----------------------------------------------.
	public void SetMessage(string title, string str)
	{
		// This two-argument form shows the Label_02 layout with a subtitle and a body, and hides
		// the single-text Label_01 layout. The other overload does the reverse, so only the layout
		// from the last call stays visible.
		NGUITools.SetActive(m_Label_01, false);
		NGUITools.SetActive(m_Label_02, true);
		GameObject label_subtitle		= m_Label_02.transform.FindChild("Label_subtitle"	).gameObject;
		GameObject label_contents		= m_Label_02.transform.FindChild("Label_contents"	).gameObject;
		UILabel	uilabel_title			= label_subtitle.GetComponent<UILabel>();
		uilabel_title.text				= title;
		UILabel	uilabel_message			= label_contents.GetComponent<UILabel>();
		uilabel_message.text			= str;
	}
	public void SetMessage(string str)
	{
		NGUITools.SetActive(m_Label_01, true);
		NGUITools.SetActive(m_Label_02, false);
		GameObject label_contents		= m_Label_01.transform.FindChild("Label_contents"	).gameObject;
		UILabel	uilabel_message			= label_contents.GetComponent<UILabel>();
		uilabel_message.text			= str;
	}

	public void SetType(eType type)
	{
		switch(type)
		{
		case eType.OK:
			{
				NGUITools.SetActive(m_Button01, true);
				NGUITools.SetActive(m_Button02, false);
				// Only the buttons of the chosen layout are enabled here; the other layout's
				// buttons are just hidden.
				SetEnableButton((int)eButton.OK, true);
				m_bEnableBGFadeButton			= true;
			}
			break;
		case eType.YES_NO:
			{
				NGUITools.SetActive(m_Button01, false);
				NGUITools.SetActive(m_Button02, true);
				SetEnableButton((int)eButton.YES, true);
				SetEnableButton((int)eButton.NO, true);
				m_bEnableBGFadeButton			= false;
			}
			break;
		}
	}

	protected override void Callback_SetOut(bool bSkip)
	{
		// After the base out handling, assigns the sound key "se050" to all four buttons of the
		// dialog held in GlobalInterface.UIDialogConfirm.
		base.Callback_SetOut(bSkip);

		// SE : キャンセル用
		GlobalInterface.UIDialogConfirm.SetButtonSE((int)eButton.BG_FADE, "se050");
		GlobalInterface.UIDialogConfirm.SetButtonSE((int)eButton.OK, "se050");
		GlobalInterface.UIDialogConfirm.SetButtonSE((int)eButton.YES, "se050");
		GlobalInterface.UIDialogConfirm.SetButtonSE((int)eButton.NO, "se050");
	}

	public bool IsClickOKButton()
	{
		// A background tap below is accepted as OK regardless of m_bEnableBGFadeButton, which
		// affects only the No check.
		if(IsClick((int)eButton.OK) == true){return true;}

		// BGタップでも通す.
		if(IsClick((int)eButton.BG_FADE) == true){return true;}

		// Escape counts as OK only while the OK button is enabled.
		if( IsEnableButton((int)eButton.OK) == true	&&
			Input.GetKeyDown(KeyCode.Escape) == true)
		{
			return true;
		}

		return false;
	}

	public bool IsClickYesButton()
	{
		return IsClick((int)eButton.YES);
	}

	public bool IsClickNoButton()
	{
		if(IsClick((int)eButton.NO) == true){return true;}

		// In Yes/No mode this flag is false, so a background tap does not answer No; in OK mode it
		// does.
		if(m_bEnableBGFadeButton == true)
		{
			if(IsClick((int)eButton.BG_FADE) == true){return true;}
		}

		// Escape answers No only while the No button is enabled.
		if(	IsEnableButton((int)eButton.NO) == true	&&
			Input.GetKeyDown(KeyCode.Escape) == true)
		{ 
			return true;
		}

		return false;
	}
}
