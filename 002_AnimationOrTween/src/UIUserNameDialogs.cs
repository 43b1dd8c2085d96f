/*
 * Runs a name-entry dialog with an invite ID field. Setup loads one of two prefabs depending on
 * NetworkManager.IsAppleExamination. It records each input's starting label text and hooks
 * OnSubmit to the name input. OK is disabled each time the dialog is shown, and OnSubmit enables
 * it only when the name is non-empty and differs from its starting text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/** UIUserNameDialogs */
public class UIUserNameDialogs : UIBase {
	public enum eButton{
		BG_FADE,
		OK,		//!< ok
		
		NUM,	//!< ボタン数
	}
	
	protected GameObject m_Panel_username_dialogs = null;
	
	//! テキストボックスで使う名前
	protected string m_strUserName;
	//! 招待ID
	protected string m_strInvitesID;
	

	// ------------------------------------------------
	// UIBase virtual
	// ------------------------------------------------

	/** Setup */
	protected override IEnumerator Setup(params object[] args){
		GameObject prefab = null;
		if( NetworkManager.IsAppleExamination() == true ){
			 prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_username_dialogs_i", GlobalInterface.UIRootCenter.transform ) );
		}else{
			prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_username_dialogs", GlobalInterface.UIRootCenter.transform ) );
		}


		m_Panel_username_dialogs = prefab;


		{
			UIInput input = prefab.transform.FindChild("username/username/Input").gameObject.GetComponent<UIInput>();
			// OnSubmit treats this starting text as an unchanged name.
			m_strUserName = input.label.text;
			EventDelegate.Set(input.onSubmit, OnSubmit);
		}


		{
			UIInput input = prefab.transform.FindChild("username/invitesID/Input").gameObject.GetComponent<UIInput>();
			// This starting text is read back only in GetInvitesID.
			m_strInvitesID = input.label.text;
		}

		// イベントリスナ
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add( prefab.transform.FindChild("BG_fade").gameObject );
		buttons.Add( prefab.transform.FindChild("username/Button_OK").gameObject );

		InitializeClick( buttons );

		SetTweener(prefab.GetComponentsInChildren<UITweener>());



		yield break;
	}
	/** UIからユーザ名を取得 */
	public string GetUserName(){
		GameObject name = m_Panel_username_dialogs.transform.FindChild("username/username/Input/Label").gameObject;
		return name.GetComponent<UILabel>().text;
	}

	/** UIから招待IDを取得 */
	public string GetInvitesID(){
		GameObject name = m_Panel_username_dialogs.transform.FindChild("username/invitesID/Input/Label").gameObject;
		string txt = name.GetComponent<UILabel>().text;
		// An untouched field still shows the text captured in Setup, so the caller gets
		// string.Empty instead.
		if( m_strInvitesID == txt ){
			txt = string.Empty;
		}
		return txt;
	}

	/**登録完了ウィンドウのボタン表示用.*/
	protected override void Callback_SetIn(bool bSkip){
		base.Callback_SetIn(bSkip);
		// This runs after the base show logic, so OK is disabled every time the dialog appears.
		SetEnableButton( (int)eButton.OK, false );
	}

	/** 名前を入力中に呼ばれる */
	void OnSubmit() {
		UIInput input = m_Panel_username_dialogs.transform.FindChild("username/username/Input").gameObject.GetComponent<UIInput>();

		// An empty name, or one equal to the starting text, disables OK again.
		if( input.label.text != m_strUserName && input.label.text != string.Empty ){
			SetEnableButton( (int)eButton.OK, true );
		}else{
			SetEnableButton( (int)eButton.OK, false );
		}
	}

	/** ボタンOK */
	public bool IsClickOKButton(){
		if( IsClick( (int)eButton.OK ) ){ return true; }
		// Escape acts as OK, but only while OK is enabled.
		if( IsEnableButton((int)eButton.OK) == true ){
			if( Input.GetKeyDown(KeyCode.Escape) == true ){
				return true;
			}
		}
		return false;
	}

}//class UIUserNameDialogs : UIBase
