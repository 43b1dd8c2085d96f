/*
 * Builds a confirmation window from one panel prefab that holds a berry window and a coin window,
 * and reports which of its buttons was pressed. Setup creates the panel, collects the buttons in
 * eButton order and hands them and the panel's tweeners to the base class. Setup must run before
 * SetType, because SetType looks up children of the stored panel. SetType shows one window, fills
 * its labels from dialog messages, and sets button state and sounds from the current user and card
 * data. It then stores the type so Callback_Run can rebuild the same view with fresh data. Opening
 * plays the tweeners forward, and closing reverses them and hides the window once they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*---------------------------------------------------------------------------------------------
//!	@file	GalmetroCardUIGalmetroCardConfirm.cs
//!	@brief	ビブルカード＞ビブルカード　確認用ウインドウ
//!	@note	なし
//-------------------------------------------------------------------------------------------*/


//=============================================================================================
//	ビブルカード＞ビブルカード　確認用ウインドウクラス.
//	@note	なし.
//=============================================================================================
public class GalmetroCardUIGalmetroCardConfirm : UIBase
{
	//---------------------------------------------------------------------------------------------
	//	定義.
	//---------------------------------------------------------------------------------------------
	public enum eButton : int
	{
		/// <summary>
		/// Values are indexes into the button list built in Setup, so the order here and the order
		/// of the Add calls there must stay the same. IsClick, SetEnableButton and SetButtonSE are
		/// called with these values cast to int.
		/// </summary>
		CLOSE = 0,			// 閉じる
		BG_FADE,			// フェードアウト黒
		BERRY_FREE,			// ベリー.無料（1回）
		BERRY_ONCE,			// ベリー.1回
		BERRY_SEVERAL,		// ベリー.10回
		COIN_ONCE,			// コイン.1回
		COIN_SEVERAL,		// コイン.10回


		/// <summary>
		/// NUM equals the count of the seven entries above and has no button of its own.
		/// </summary>
		NUM					// ボタン総数.
	}

	/// <summary>
	/// Selects which window and which buttons SetType shows. 0 is BERRY_FREE, which is also the
	/// value m_eType holds before SetType is first called.
	/// </summary>
	public enum eType
	{
		BERRY_FREE = 0,
		BERRY,
		/// <summary>
		/// COIN and EVENT_COIN share the coin window. They differ only in their dialog messages and
		/// in whether prices come from m_Coin or from m_Event.
		/// </summary>
		COIN,
		EVENT_COIN,
	}


	//---------------------------------------------------------------------------------------------
	//	変数.
	//---------------------------------------------------------------------------------------------
	protected GameObject	m_Panel_GalmetroCard_Confirm = null;
	/// <summary>
	/// Last type passed to SetType; Callback_Run feeds it back into SetType.
	/// </summary>
	protected eType			m_eType;


	//=========================================================================================
	//	構築＆破棄.
	//=========================================================================================
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	起動.
		@param	data				[in] 表示するタイトルデータ.
		@retval	起動コルーチン情報	起動コルーチン情報.
	*/
	//-----------------------------------------------------------------------------------------
	protected override IEnumerator Setup( object[] args=null )
	{
		//---------------------------------------------------------------------------------------------
		//	パネル.
		//---------------------------------------------------------------------------------------------
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_GalmetroCard_Confirm", GlobalInterface.UIRootCenter.transform ) );
		// Kept so SetType can find the two windows again after Setup has ended.
		m_Panel_GalmetroCard_Confirm = prefab;

		GameObject window_Berry = prefab.transform.FindChild("Confirm/window_Berry").gameObject;
		GameObject window_Coin = prefab.transform.FindChild("Confirm/window_Coin").gameObject;

		//---------------------------------------------------------------------------------------------
		//	ボタン.
		//---------------------------------------------------------------------------------------------
		List<GameObject> buttons = new List<GameObject>();
		// The Add calls below follow eButton: CLOSE, BG_FADE, then the berry buttons Free, Once
		// and Several, then the coin buttons Once and Several. Both windows' buttons are
		// registered, even though SetType shows only one window at a time.
		buttons.Add( prefab.transform.FindChild("Confirm/Button_Close").gameObject );
		buttons.Add( prefab.transform.FindChild("BG_fade").gameObject );

		buttons.Add( window_Berry.transform.FindChild("Buttons/Button_Free").gameObject );
		buttons.Add( window_Berry.transform.FindChild("Buttons/Button_Once").gameObject );
		buttons.Add( window_Berry.transform.FindChild("Buttons/Button_Several").gameObject );
		buttons.Add( window_Coin.transform.FindChild("Buttons/Button_Once").gameObject );
		buttons.Add( window_Coin.transform.FindChild("Buttons/Button_Several").gameObject );

		InitializeClick( buttons );
		// Every UITweener under the panel is handed over; the open and close callbacks below loop
		// over m_aTweener.
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );

		// Nothing is waited on, so the whole setup runs on the coroutine's first step.
		yield break;
	}

	protected override void Callback_Run()
	{
		// Rebuilds the view for the stored type, so the price checks use the user's current berry
		// and coin counts each time this runs.
		SetType( m_eType );
	}

	public void SetType( eType type )
	{
		// User and card data are read again on every call rather than cached.
		UserDataStructures.User user = UserDataManager.GetUser();
		UserDataStructures.GalmetroCard galmetroCard = UserDataManager.GetGalmetroCard();

		GameObject window_Berry = m_Panel_GalmetroCard_Confirm.transform.FindChild("Confirm/window_Berry").gameObject;
		GameObject window_Coin = m_Panel_GalmetroCard_Confirm.transform.FindChild("Confirm/window_Coin").gameObject;

		// Each case first shows one window and hides the other, then sets its labels, then sets
		// button state or sound.
		switch( type )
		{
			// The free button takes the place of the single-purchase button. The free button is
			// enabled only while m_bOnceFree is true, and the several button only when m_iBerry is
			// at least m_iBerry11. The once button is hidden here, so its state is not touched.
			case eType.BERRY_FREE:
				NGUITools.SetActive( window_Berry, true );
				NGUITools.SetActive( window_Coin, false );

				NGUITools.SetActive( window_Berry.transform.FindChild("Buttons/Button_Free").gameObject, true );
				NGUITools.SetActive( window_Berry.transform.FindChild("Buttons/Button_Once").gameObject, false );

				window_Berry.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(800);
				window_Berry.transform.FindChild("Buttons/Button_Several/Label2").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(809);

				SetEnableButton( (int)eButton.BERRY_FREE,	galmetroCard.m_bOnceFree );
				// For example, with 500 berry and an m_iBerry11 of 1000 the several button is
				// disabled; with exactly 1000 it is enabled, since the test is >=.
				SetEnableButton( (int)eButton.BERRY_SEVERAL,user.m_iBerry >= galmetroCard.m_Berry.m_iBerry11 );

				SetButtonSE( (int)eButton.BERRY_FREE,	"se047" );
				SetButtonSE( (int)eButton.BERRY_SEVERAL,"se047" );
				break;
			// Same window, but with the once button shown instead of the free one. Once needs
			// m_iBerry1 and several needs m_iBerry11, each compared with >=.
			case eType.BERRY:
				NGUITools.SetActive( window_Berry, true );
				NGUITools.SetActive( window_Coin, false );

				NGUITools.SetActive( window_Berry.transform.FindChild("Buttons/Button_Free").gameObject, false );
				NGUITools.SetActive( window_Berry.transform.FindChild("Buttons/Button_Once").gameObject, true );

				window_Berry.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(800);
				window_Berry.transform.FindChild("Buttons/Button_Once/Label2").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(808);
				window_Berry.transform.FindChild("Buttons/Button_Several/Label2").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(809);

				// With 500 berry, an m_iBerry1 of 100 and an m_iBerry11 of 1000, the once button
				// is enabled and the several button is disabled.
				SetEnableButton( (int)eButton.BERRY_ONCE,	user.m_iBerry >= galmetroCard.m_Berry.m_iBerry1 );
				SetEnableButton( (int)eButton.BERRY_SEVERAL,user.m_iBerry >= galmetroCard.m_Berry.m_iBerry11 );

				SetButtonSE( (int)eButton.BERRY_ONCE,	"se047" );
				SetButtonSE( (int)eButton.BERRY_SEVERAL,"se047" );
				break;
			// Coin buttons are not enabled or disabled here. Each gets the first sound name when
			// m_iPirateCoin covers its price from m_Coin, and the second when it does not.
			case eType.COIN:
				NGUITools.SetActive( window_Berry, false );
				NGUITools.SetActive( window_Coin, true );

				window_Coin.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(801);
				window_Coin.transform.FindChild("Buttons/Button_Once/Label2").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(810);
				window_Coin.transform.FindChild("Buttons/Button_Several/Label2").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(811);

				// With 30 coins, an m_iCoin1 of 5 and an m_iCoin11 of 50, the once button gets
				// "se047" and the several button gets "se050".
				SetButtonSE( (int)eButton.COIN_ONCE,	user.m_iPirateCoin >= galmetroCard.m_Coin.m_iCoin1 ? "se047" : "se050" );
				SetButtonSE( (int)eButton.COIN_SEVERAL,	user.m_iPirateCoin >= galmetroCard.m_Coin.m_iCoin11 ? "se047" : "se050" );
				break;
			// Same layout and the same m_iPirateCoin test as COIN, but prices come from m_Event
			// and the labels from other messages.
			case eType.EVENT_COIN:
				NGUITools.SetActive( window_Berry, false );
				NGUITools.SetActive( window_Coin, true );

				window_Coin.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(801);
				window_Coin.transform.FindChild("Buttons/Button_Once/Label2").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(812);
				window_Coin.transform.FindChild("Buttons/Button_Several/Label2").gameObject.GetComponent<UILabel>().text = UIManager.GetDialogMessage(813);

				SetButtonSE( (int)eButton.COIN_ONCE,	user.m_iPirateCoin >= galmetroCard.m_Event.m_iCoin1 ? "se047" : "se050" );
				SetButtonSE( (int)eButton.COIN_SEVERAL,	user.m_iPirateCoin >= galmetroCard.m_Event.m_iCoin11 ? "se047" : "se050" );
				break;
		}

		// Stored after the switch. A type outside the four cases matches no case, leaves both
		// windows as they were, and is still stored.
		m_eType = type;
	}

	//-----------------------------------------------------------------------------------------
	/*!
		@brief	表示.
		@param	bSkip				[in] スキップ状態かどうか？.
	*/
	//-----------------------------------------------------------------------------------------
	protected override void Callback_SetIn( bool bSkip )
	{
		// Plays each tweener forward and removes OnFinished_Tweener from it, so the hide handler
		// added by an earlier close does not fire when the opening animation ends.
		for(int i=0;i<m_aTweener.Length;i++)
		{
			m_aTweener[ i ].Play( true );
			
			// 終了通知解除.
			EventDelegate.Remove( m_aTweener[ i ].onFinished, OnFinished_Tweener );
		}
	}

	//-----------------------------------------------------------------------------------------
	/*!
		@brief	消去.
		@param	bSkip				[in] スキップ状態かどうか？.
	*/
	//-----------------------------------------------------------------------------------------
	protected override void Callback_SetOut( bool bSkip )
	{
		for(int i=0;i<m_aTweener.Length;i++)
		{
			// Toggle reverses each tweener so the opening animation runs backwards.
			// EventDelegate.Set then makes OnFinished_Tweener the finish handler.
			m_aTweener[ i ].Toggle();
			// 終了通知登録.
			EventDelegate.Set( m_aTweener[i].onFinished, OnFinished_Tweener );
		}
	}

	//-----------------------------------------------------------------------------------------
	/*!
		@brief	トゥイーンアニメーション終了を通知.
	*/
	//-----------------------------------------------------------------------------------------
	private void OnFinished_Tweener()
	{
		// Runs once for each tweener that finishes after a close, so SetVisible(false) may be
		// called several times.
		SetVisible( false );
	}
	


	//=========================================================================================
	//	取得＆設定.
	//=========================================================================================
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	閉じるボタンを押しているかどうか？.
		@retval	true	押している.
		@retval	false	押していない.
	*/
	//-----------------------------------------------------------------------------------------
	public bool IsClickCloseButton()
	{
		// Pressing either the close button or the dark background counts as closing.
		if( IsClick((int)eButton.CLOSE) 	||
			IsClick((int)eButton.BG_FADE)		)
		{
			return true;
		}
		
		return false;
	}
	
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	ベリー無料ボタンを押しているかどうか？.
		@retval	true	押している.
		@retval	false	押していない.
	*/
	//-----------------------------------------------------------------------------------------
	public bool IsClickBerryFreeButton()
	{
		// The free button is shown only for BERRY_FREE.
		return IsClick((int)eButton.BERRY_FREE);
	}
	
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	ベリー１回ボタンを押しているかどうか？.
		@retval	true	押している.
		@retval	false	押していない.
	*/
	//-----------------------------------------------------------------------------------------
	public bool IsClickBerryOnceButton()
	{
		// The once berry button is shown only for BERRY.
		return IsClick((int)eButton.BERRY_ONCE);
	}
	
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	ベリー１０回ボタンを押しているかどうか？.
		@retval	true	押している.
		@retval	false	押していない.
	*/
	//-----------------------------------------------------------------------------------------
	public bool IsClickBerrySeveralButton()
	{
		return IsClick((int)eButton.BERRY_SEVERAL);
	}
	
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	コイン１回ボタンを押しているかどうか？.
		@retval	true	押している.
		@retval	false	押していない.
	*/
	//-----------------------------------------------------------------------------------------
	public bool IsClickCoinOnceButton()
	{
		// The same button serves both COIN and EVENT_COIN, so which price applies depends on the
		// type last passed to SetType.
		return IsClick((int)eButton.COIN_ONCE);
	}
	
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	コイン１０回ボタンを押しているかどうか？.
		@retval	true	押している.
		@retval	false	押していない.
	*/
	//-----------------------------------------------------------------------------------------
	public bool IsClickCoinSeveralButton()
	{
		return IsClick((int)eButton.COIN_SEVERAL);
	}
}
