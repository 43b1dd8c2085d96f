/*
 * Shows a URL either in the external browser or in an in-app WebViewObject inset by configurable
 * margins. The margin table and the open-externally flag are static, so every instance shares
 * them. SetIn calls Application.OpenURL, or it starts the Open coroutine. That coroutine builds
 * the web view, injects click-reporting script, and keeps m_bOpen true until Close destroys the
 * view. Close is also run from Callback_SetOut.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/** UIWebView */
public class UIWebView : UIBase {
	public enum eMargin{
		TOP,	//!< トップ.
		BOTTOM,	//!< ボトム.
		LEFT,	//!< レフト.
		RIGHT,	//!< ライト.

		NUM
	}
	//! マージン
	private static int[] m_aiMargin = { (50), (0), (0), (0) };

	//! 外部ブラウザで開くか.
	private static bool m_bOpenURL;

	public static void SetOpenURL( bool b){
		m_bOpenURL = b;
	}

	protected GameObject m_Panel_webview_top = null;

	protected WebViewObject m_WebView=null;

	protected UILabel m_Label;
	protected bool m_bOpen=false;

	private enum eButton{
		CLOSE,	//!< 閉じる
		MAX,	//!< ボタン總数
	}
	/// <summary>
	/// The array is sized by eButton.MAX; setButtonActive skips empty slots.
	/// </summary>
	protected UIButton[] m_aButton = new UIButton[(int)eButton.MAX];

	//! Webページを開いているか.
	public bool IsOpen(){ return (m_bOpen); }

	// ------------------------------------------------
	// UIBase virtual
	// ------------------------------------------------

	/** Setup */
	protected override IEnumerator Setup(params object[] args){
		GameObject prefab;

		// アンカー用のゲームオブジェクト.
		prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_webview_top", GlobalInterface.UIRootTop.transform, false ) );
		m_Panel_webview_top = prefab;

		// イベントリスナ
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add( prefab.transform.FindChild("BG/Button_plus").gameObject );

		InitializeClick( buttons );

		this.SetVisible( this.IsDefaultVisible() );

		yield break;
	}

	public void SetIn( string url ){
		if(m_bOpenURL){
			Application.OpenURL( url );
		}
		else{
			Debug.Log("webview = " + url);
			// The base show runs with false before the web view coroutine starts.
			this.SetIn(false);
			base.StartCoroutine( Open( url ) );
		}
	}

	/** Webページを開く */
	protected IEnumerator Open(string url)
	{
		m_bOpen = true;
		SetTitle(string.Empty);
		// A new WebViewObject is created for each page, and Close destroys it.
		m_WebView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		m_WebView.Init(null);
		int[] margins = new int[4];
		CalcMargine(ref margins);
		m_WebView.LoadURL(url);
		m_WebView.SetVisibility(true);
		// SetMargins takes left, top, right, bottom, which differs from eMargin's order.
		m_WebView.SetMargins(margins[(int)eMargin.LEFT], margins[(int)eMargin.TOP], margins[(int)eMargin.RIGHT], margins[(int)eMargin.BOTTOM]);

		// On macOS and iOS, the injected script defines window.Unity.call, which sends a message
		// by briefly adding an iframe whose src is 'unity:' plus the message.
		switch (Application.platform) {
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			m_WebView.EvaluateJS(
				"window.addEventListener('load', function() {" +
				"\twindow.Unity = {" +
				"\t\tcall:function(msg) {" +
				"\t\t\tvar iframe = document.createElement('IFRAME');" +
				"\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
				"\t\t\tdocument.documentElement.appendChild(iframe);" +
				"\t\t\tiframe.parentNode.removeChild(iframe);" +
				"\t\t\tiframe = null;" +
				"\t\t}" +
				"\t}}, false);");
			break;
		}
		// On every platform, once the page has loaded, a click anywhere in it calls
		// Unity.call('clicked').
		m_WebView.EvaluateJS(
			"window.addEventListener('load', function() {" +
			"\twindow.addEventListener('click', function() {" +
			"\t\tUnity.call('clicked');" +
			"\t}, false);}, false);");

		// The coroutine polls each frame until Close clears m_WebView, then marks the page closed.
		while(m_WebView != null){
			yield return 0;
		}

		m_bOpen = false;
	}
	/** Webページを閉じる */
	public void Close(){
		if( m_WebView != null )
		{
			Object.Destroy( m_WebView.gameObject );
			m_WebView = null;
		}
		SetVisible(false);
	}
	/** Webページのタイトルを設定する */
	private void SetTitle(string title){
		if( m_Label == null ){
			return;
		}
		m_Label.text = title;
	}
	/** ボタンの表示を設定する */
	private void setButtonActive( eButton btn, bool bActive ){
		if( m_aButton[(int)btn] == null ){
			return;
		}
		m_aButton[(int)btn].gameObject.SetActive( bActive );
	}

	/// <summary>
	/// This override is empty, so no base show callback runs here.
	/// </summary>
	protected override void Callback_SetIn( bool bSkip ){
	}
	protected override void Callback_SetOut( bool bSkip ){
		this.Close();
		SetVisible( false );
	}

	public bool IsClickCloseButton(){
		// With external opening the view never waits and is reported closed immediately.
		if(m_bOpenURL){
			return true;
		}
		if( IsClick( (int)eButton.CLOSE ) ){ return true; }
		// Escape closes the view, but only while the close button is enabled.
		if( IsEnableButton((int)eButton.CLOSE) == true ){
			if( Input.GetKeyDown(KeyCode.Escape) == true ){
				return true;
			}
		}
		return false;
	}

	//! マージンのセット
	public static void SetMargine( eMargin type, int value ){
		// There is no range check, so type must be TOP through RIGHT, not NUM.
		m_aiMargin[(int)type] = value;
	}
	//! マージンのゲット
	public static int GetMargine( eMargin type ){
		return m_aiMargin[(int)type];
	}
	private void CalcMargine( ref int[] margins ){
		// The scene must contain an object named "UI Root" with an NGUIUtilScalableUIRoot
		// component.
		NGUIUtilScalableUIRoot root = GameObject.Find("UI Root").GetComponent<NGUIUtilScalableUIRoot>();
		Vector2 div = new Vector2( (float)root.manualWidth, (float)root.manualHeight );
		Vector2 scr = new Vector2( (float)Screen.width, (float)Screen.height );
		// Example: a 640 x 960 manual root on a 1280 x 1920 screen gives scales of 2, so the
		// default top margin of 50 becomes 100 pixels; results are truncated to int.
		Vector2 scl = new Vector2( scr.x/div.x, scr.y/div.y );

		margins[(int)eMargin.TOP] =		(int)(m_aiMargin[(int)eMargin.TOP]*scl.y);
		margins[(int)eMargin.BOTTOM] =	(int)(m_aiMargin[(int)eMargin.BOTTOM]*scl.y);
		margins[(int)eMargin.LEFT] =	(int)(m_aiMargin[(int)eMargin.LEFT]*scl.x);
		margins[(int)eMargin.RIGHT] =	(int)(m_aiMargin[(int)eMargin.RIGHT]*scl.x);
	}
}
