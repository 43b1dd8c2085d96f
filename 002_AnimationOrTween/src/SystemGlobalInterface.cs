/*
 * Builds and holds the System screen's UI panels as components added to the scene's GameObject,
 * behind one static instance whose static properties let the scene reach each panel.
 * CreateInstance must run before Initialize, and Initialize must finish before any Create* method,
 * because those methods use the scene reference stored at its end. Initialize sets up the
 * background, top-left header, system menu, credit and transfer panels in a fixed order, waiting
 * on each panel's own Initialize coroutine. Settings, purchase history, first-time dialog and
 * agreement panels are built on first request and reused afterwards, while notices are rebuilt on
 * every call. UnInitialize destroys the panel components and clears the static instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// グローバルインターフェース
/// </summary>
public class SystemGlobalInterface : BaseMonoBehaviour
{
	//------------------------------------------------------------
	// インスタンス
	//------------------------------------------------------------
	static private SystemGlobalInterface instance;
	/// <summary>
	/// Null until CreateInstance runs and again after UnInitialize; every static panel property
	/// below reads through it, so using them outside that window dereferences null.
	/// </summary>
	static public SystemGlobalInterface Instance { get{ return instance; } }
	/// <summary>
	/// Adds the component only when no instance exists, so a second call, even with another scene,
	/// keeps the first instance.
	/// </summary>
	static public void CreateInstance( SceneBase scene ){
		if( instance == null ){
			instance = scene.gameObject.AddComponent<SystemGlobalInterface>();
			// Only logs; the method still returns normally, and instance is left null.
			if( instance == null ) Debug.LogError("SystemGlobalInterface Instance Error");
		}
	}

	// 個別インスタンス
	private SceneBase m_Scene;
	/// <summary>
	/// Each panel field holds a component added to the scene object. m_Scene, declared above, is
	/// set only at the end of Initialize.
	/// </summary>
	private UIBGbase m_BGbase;
	private UICommonTopLeft m_CommonTopLeft;
	private SystemUISystems m_Systems;
	private SystemUICredit m_Credit;

	/// <summary>
	/// Setting, BuyConfirm, DialogFirst and the agreement panel stay null until their Create*
	/// coroutine first runs.
	/// </summary>
	private SystemUISetting			m_Setting;

	private SystemUIBuyConfirm		m_BuyConfirm;

	/// <summary>
	/// Replaced with a new component on every CreateNotices call.
	/// </summary>
	private UINotices m_Notices;

	private UITransferExplain m_TransferExplain;
	private UITransferIssue m_TransferIssue;

	private UIDialogFirst m_DialogFirst;
	private UIBNGAgreement m_GARRIREXAgreement;

	// 個別システム取得
	static public UIBGbase						BGbase { get{ return Instance.m_BGbase; } }
	/// <summary>
	/// These read the fields through Instance, so a lazily created panel's property returns null
	/// until its Create* method has run.
	/// </summary>
	static public UICommonTopLeft				CommonTopLeft { get{ return Instance.m_CommonTopLeft; } }
	static public SystemUISystems				Systems { get{ return Instance.m_Systems; } }
	static public SystemUICredit				Credit { get{ return Instance.m_Credit; } }
	static public SystemUISetting				Setting { get{ return Instance.m_Setting; } }
	
	
	static public SystemUIBuyConfirm			BuyConfirm { get{ return Instance.m_BuyConfirm; } }

	static public UINotices Notices { get{ return Instance.m_Notices; } }

	static public UITransferExplain TransferExplain { get{ return Instance.m_TransferExplain; } }
	static public UITransferIssue TransferIssue { get{ return Instance.m_TransferIssue; } }

	static public UIDialogFirst DialogFirst { get{ return Instance.m_DialogFirst; } }
	static public UIBNGAgreement GARRIREXAgreement { get{ return Instance.m_GARRIREXAgreement; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public IEnumerator Initialize( SceneBase scene )
	{
		// BG
		m_BGbase = scene.gameObject.AddComponent<UIBGbase>();
		// Each Initialize is awaited before the next panel is added, so panels are set up strictly
		// in this order.
		yield return StartCoroutine( m_BGbase.Initialize() );
		// デフォルト状態
		m_BGbase.SetIn(false);

		// TopLeft
		m_CommonTopLeft = scene.gameObject.AddComponent<UICommonTopLeft>();
		yield return StartCoroutine( m_CommonTopLeft.Initialize() );

		// System
		m_Systems = scene.gameObject.AddComponent<SystemUISystems>();
		yield return StartCoroutine( m_Systems.Initialize() );

		//Credit
		m_Credit = scene.gameObject.AddComponent<SystemUICredit>();
		yield return StartCoroutine( m_Credit.Initialize() );

		m_TransferExplain = scene.gameObject.AddComponent<UITransferExplain>();
		yield return StartCoroutine( m_TransferExplain.Initialize() );

		m_TransferIssue = scene.gameObject.AddComponent<UITransferIssue>();
		yield return StartCoroutine( m_TransferIssue.Initialize() );

		// The Create* methods below add components to m_Scene, so they depend on this assignment
		// having happened.
		m_Scene = scene;
	}
	
	public IEnumerator CreateNotices()
	{
		// NOTE:NOTICEは更新が入るため、削除
		GameObject.Destroy( m_Notices );
		// A fresh UINotices is added and initialized each time, so its content comes from a new
		// Initialize rather than the previous panel.
		m_Notices = m_Scene.gameObject.AddComponent<UINotices>();
		yield return StartCoroutine( m_Notices.Initialize() );
		// Waits one more frame after Initialize before applying the default SetIn(false).
		yield return null;
		// デフォルト状態
		m_Notices.SetIn(false);
	}
	//============================================================
	/// <summary>
	/// 設定
	/// </summary>
	public IEnumerator CreateSetting()
	{
		// Built only on the first call; later calls skip Initialize and reuse the same component,
		// but still wait a frame and call SetIn(false).
		if( m_Setting == null )
		{
			m_Setting = m_Scene.gameObject.AddComponent<SystemUISetting>();
			yield return StartCoroutine( m_Setting.Initialize() );
		}
		yield return null;
		// デフォルト状態
		m_Setting.SetIn(false);
	}
	
	
	//============================================================
	/// <summary>
	/// 購入履歴
	/// </summary>
	public IEnumerator CreateBuyConfirm()
	{
		// Same create-once, reuse-afterwards pattern as CreateSetting.
		if( m_BuyConfirm == null )
		{
			m_BuyConfirm = m_Scene.gameObject.AddComponent<SystemUIBuyConfirm>();
			yield return StartCoroutine( m_BuyConfirm.Initialize() );
		}
		yield return null;
		// デフォルト状態
		m_BuyConfirm.SetIn(false);
	}
	
	
	public IEnumerator CreateDialogFirst( int subtitle_id , int contents_id )
	{
		if( m_DialogFirst == null )
		{
			m_DialogFirst = m_Scene.gameObject.AddComponent<UIDialogFirst>();
			yield return StartCoroutine( m_DialogFirst.Initialize() );
		}
		// Runs on every call, so a reused dialog shows the ids passed this time.
		m_DialogFirst.SetMessage( subtitle_id , contents_id );
		yield return null;
		// デフォルト状態
		m_DialogFirst.SetIn(false);
	}
	
	
	public IEnumerator CreateGARRIREXAgreement()
	{
		if( m_GARRIREXAgreement == null )
		{
			m_GARRIREXAgreement = m_Scene.gameObject.AddComponent<UIBNGAgreement>();
			yield return StartCoroutine( m_GARRIREXAgreement.Initialize() );
		}
		yield return null;
		// デフォルト状態
		m_GARRIREXAgreement.SetIn(false);
	}
	
	
	/// <summary>
	/// Called from SystemScene.OnDestroyCB; lazily created panels are passed to Destroy whether or
	/// not they were ever built.
	/// </summary>
	public void UnInitialize()
	{
		GameObject.Destroy( m_BGbase );
		GameObject.Destroy( m_CommonTopLeft );
		
		GameObject.Destroy( m_Systems);
		GameObject.Destroy( m_Credit);
		
		GameObject.Destroy( m_Setting );
		
		GameObject.Destroy( m_BuyConfirm );
		
		GameObject.Destroy( m_Notices);

		GameObject.Destroy( m_TransferExplain);
		GameObject.Destroy( m_TransferIssue);
		GameObject.Destroy( m_DialogFirst);
		GameObject.Destroy( m_GARRIREXAgreement);

		// Clearing the static reference lets the next CreateInstance add a fresh component.
		instance = null;
	}
}
