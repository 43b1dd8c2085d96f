/*
 * Builds the systems menu panel with eight buttons and exposes one click query per button. Setup
 * registers the buttons with InitializeClick in a fixed list order and attaches the panel's
 * tweeners; each IsClick method asks the base class whether the button at its eButton index was
 * clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------
// システム系用UI.
//----------------------------------------
public class SystemUISystems : UIBase
{
	//--------------------.
	//	
	//--------------------.
	public enum eButton
	{
		SETTING,
		NOTICES,
		HELPS,
		CREDIT,
		USER_POLICY,
		FAQ,
		TRANSFER_EXPLAIN,
		BUY_COMFIRM,
		
		/// <summary>
		/// Sits after the last button, so its value, 8, equals the number of buttons.
		/// </summary>
		MAX,
	}
	
	//----.
	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Systems", GlobalInterface.UIRootCenter.transform, false ) );
		
		GameObject	Buttons	= prefab.transform.FindChild("Buttons").gameObject;
		
		// 接続クリック
		List<GameObject> buttons = new List<GameObject>();
		
		// List position is the click index, so child "01" is SETTING and "08" is BUY_COMFIRM;
		// reordering these lines or the enum changes which query reports which button.
		buttons.Add( Buttons.transform.FindChild( "01/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "02/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "03/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "04/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "05/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "06/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "07/Button" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "08/Button" ).gameObject );
		
		
		InitializeClick( buttons );
		
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );
		
		//----.
		yield break;
	}
	//------------.
	// スペックボタンを押されたか
	public bool IsClickSettingButton()
	{
		return IsClick( (int)eButton.SETTING );
	}
	// お知らせボタンを押されたか
	public bool IsClickNoticesButton()
	{
		return IsClick( (int)eButton.NOTICES );
	}
	// ヘルプボタンを押されたか
	public bool IsClickHelpsButton()
	{
		return IsClick( (int)eButton.HELPS );
	}
	// クレジットボタンを押されたか
	public bool IsClickCreditButton()
	{
		return IsClick( (int)eButton.CREDIT );
	}
	// ユーザ利用規約ボタンを押されたか
	public bool IsClickUserPolicyButton()
	{
		return IsClick( (int)eButton.USER_POLICY );
	}
	// よくあるご質問ボタンを押されたか
	public bool IsClickFAQButton()
	{
		return IsClick( (int)eButton.FAQ );
	}
	// 引き継ぎの説明ボタンを押されたか
	public bool IsClickTransferExplainButton()
	{
		return IsClick( (int)eButton.TRANSFER_EXPLAIN );
	}
	// 購入確認画面を開くか
	public bool IsClickBuyConfirmButton()
	{
		return IsClick( (int)eButton.BUY_COMFIRM );
	}
}
