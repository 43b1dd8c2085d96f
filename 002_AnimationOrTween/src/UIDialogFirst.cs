/*
 * Shows a one-button information dialog whose subtitle and body come from rows of the
 * "FirstDialog" CSV, looked up by id. Setup builds the panel, registers the background and OK as
 * buttons 0 and 1, and attaches the CSV. SetMessage reads both the panel and the CSV, so it works
 * only after Setup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIDialogFirst : UIBase
{
	// ----------------------------------------------.
	// enum
	// ----------------------------------------------.
	public enum eButton
	{
		BG_FADE		= 0,

		OK			= 1,

		NUM	,
	}
	// ----------------------------------------------.
	// property
	// ----------------------------------------------.
	protected GameObject			m_Panel_Dialog_First	= null;
	/// <summary>
	/// Filled in Setup; SetMessage looks message ids up in it.
	/// </summary>
	protected ResourceCSV			m_FirstDialogCSV		= new ResourceCSV();

	// ----------------------------------------------.
	// public
	// ----------------------------------------------.
	protected override IEnumerator Setup(object[] args = null)
	{
		// プレハブ生成.
		GameObject prefab			= Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Dialog_first", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_Dialog_First		= prefab;
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// ボタン登録.
		List<GameObject>	buttons		= new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		buttons.Add(prefab.transform.FindChild("confirm_first/Button_OK").gameObject);
		InitializeClick(buttons);

		// CSV.
		m_FirstDialogCSV.Attach(SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV("FirstDialog"));
		yield break;
	}

	// ----------------------------------------------.
	// メッセージを設定.
	// ----------------------------------------------.
	public void SetMessage(int subtitle_id, int contents_id)
	{
		// One Message object is reused. It is initialized with the subtitle id and read, then
		// re-initialized with the contents id, so each GetMessage must happen before the next
		// Initialize.
		ParameterStructures.Message message		= new ParameterStructures.Message();

		GameObject label_subtitle				= m_Panel_Dialog_First.transform.FindChild("confirm_first/BG/Label_02/Label_subtitle"	).gameObject;
		message.Initialize(m_FirstDialogCSV, subtitle_id);
		label_subtitle.GetComponent<UILabel>().text								= message.GetMessage();

		GameObject label_contents								= m_Panel_Dialog_First.transform.FindChild("confirm_first/BG/Label_02/Label_contents"	).gameObject;
		message.Initialize(m_FirstDialogCSV, contents_id);
		label_contents.GetComponent<UILabel>().text								= message.GetMessage();
	}


	public bool IsClickOKButton()
	{
		// OK is reported for the OK button, for a background tap, or for Escape while OK is
		// enabled.
		if(IsClick((int)eButton.OK) == true){return true;}

		// BGタップでも通す.
		if(IsClick((int)eButton.BG_FADE) == true){return true;}


		if(	IsEnableButton((int)eButton.OK) == true	&&
			Input.GetKeyDown(KeyCode.Escape) == true)
		{
			return true;
		}

		return false;
	}
}
