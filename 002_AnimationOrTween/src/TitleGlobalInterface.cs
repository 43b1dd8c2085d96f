/*
 * Holds one component per title-screen dialog on the scene's GameObject and gives static access to
 * them through a single shared instance. CreateInstance adds that instance once; Initialize must
 * then run, since it adds the title UI and records the scene that every Create coroutine attaches
 * its dialog to. Each Create coroutine destroys any earlier dialog of its kind, adds a fresh one,
 * waits for its Initialize, waits one more frame and then calls SetIn(false). UnInitialize
 * destroys all dialogs and clears the instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面全体で共通のUIをここで生成する
/// AdMobバナーとか
/// </summary>
public class TitleGlobalInterface : BaseMonoBehaviour
{
	private static TitleGlobalInterface	instance;
	private SceneBase	m_Scene;
	private UIBNGAgreementConfirm	m_GARRIREXAgreementConfirm;				// BNG同意説明ダイアログ
	private UITransferInput  		m_TransferInput;					// 引継ぎパスワードを入力するダイアログ
	private UITransferConfirm		m_TransferConfirm;					// 引継ぎの確認ダイアログ
	private UIDownLoad				m_DownLoad;							// ダウンロードダイアログ
	private UIBackUpIDConfirm 		m_BackUpIDConfirm;					// FBの確認
	private TitleUITitle			m_Title;
	private TitleUIAdmobBanner		m_AdmobBanner;
	
	// コンストラクタ.
	public TitleGlobalInterface()
	{
	}
	
	/// <summary>
	/// Null until CreateInstance runs and again after UnInitialize, so the static dialog properties
	/// below throw NullReferenceException at those times.
	/// </summary>
	public static TitleGlobalInterface Instance
	{
		get
		{
			return instance;
		}
	}

	//------------------------------
	//
	//------------------------------
	new public static void CreateInstance( SceneBase scene )
	{
		// A call while an instance exists does nothing, even for a different scene; the instance
		// is added as a component on the given scene's GameObject.
		if ( instance == null )
		{
			instance = scene.gameObject.AddComponent<TitleGlobalInterface>();
			if ( instance == null )
			{
				Debug.LogError("TitleGlobalInterface Instance Error");
			}
		}
	}
	
	//------------------------------
	//
	//------------------------------
	public static UIBNGAgreementConfirm GARRIREXAgreementConfirm
	{
		get { return Instance.m_GARRIREXAgreementConfirm; }
	}

	//------------------------------
	//
	//------------------------------
	public static UITransferInput TransferInput
	{
		get { return Instance.m_TransferInput; }
	}

	//------------------------------
	//
	//------------------------------
	public static UITransferConfirm TransferConfirm
	{
		get { return Instance.m_TransferConfirm; }
	}

	//------------------------------
	//
	//------------------------------
	public static UIDownLoad DownLoad
	{
		get { return Instance.m_DownLoad; }
	}

	//------------------------------
	//
	//------------------------------
	public static UIBackUpIDConfirm BackUpIDConfirm
	{
		get { return Instance.m_BackUpIDConfirm; }
	}

	//------------------------------
	//
	//------------------------------
	public static TitleUITitle Title
	{
		get { return Instance.m_Title; }
	}
	
	//------------------------------
	//
	//------------------------------
	public static TitleUIAdmobBanner AdmobBanner
	{
		get { return Instance.m_AdmobBanner; }
	}

	//------------------------------
	//
	//------------------------------
	public IEnumerator Initialize( SceneBase scene )
	{
		// タイトル
		m_Title = scene.gameObject.AddComponent<TitleUITitle>();
		// The title UI is fully initialized before m_Scene is set, so a Create coroutine started
		// before this one finishes finds m_Scene null.
		yield return StartCoroutine(m_Title.Initialize());
		
		m_Scene		= scene;
		
		yield break;
	}
	//------------------------------
	//
	//------------------------------
	public IEnumerator CreateDownLoad()
	{
		// Replacing rather than reusing keeps one dialog per field; Unity defers Destroy to the
		// end of the frame, so the old and new components briefly coexist.
		Destroy( m_DownLoad );
		m_DownLoad = m_Scene.gameObject.AddComponent<UIDownLoad>();
		yield return StartCoroutine(m_DownLoad.Initialize());

		yield return null;

		m_DownLoad.SetIn(false);
		
		yield break;
	}

	//------------------------------
	//
	//------------------------------
	public IEnumerator CreateTransferInput()
	{
		Destroy( m_TransferInput );
		m_TransferInput = m_Scene.gameObject.AddComponent<UITransferInput>();
		yield return StartCoroutine(m_TransferInput.Initialize());

		yield return null;

		m_TransferInput.SetIn(false);
		
		yield break;
	}
	
	//------------------------------
	//
	//------------------------------
	public IEnumerator CreateTransferConfirm( UITransferConfirm.eType type )
	{
		Destroy( m_TransferConfirm );
		m_TransferConfirm = m_Scene.gameObject.AddComponent<UITransferConfirm>();
		yield return StartCoroutine(m_TransferConfirm.Initialize());

		// The type is applied before the frame wait and SetIn, so the dialog is already configured
		// when shown.
		m_TransferConfirm.SetType( type );
		yield return null;

		m_TransferConfirm.SetIn(false);
		
		yield break;
	}
	
	//------------------------------
	//
	//------------------------------
	public IEnumerator CreateGARRIREXAgreementConfirm()
	{
		Destroy( m_GARRIREXAgreementConfirm );
		m_GARRIREXAgreementConfirm = m_Scene.gameObject.AddComponent<UIBNGAgreementConfirm>();
		yield return StartCoroutine(m_GARRIREXAgreementConfirm.Initialize());

		yield return null;

		m_GARRIREXAgreementConfirm.SetIn(false);
		
		yield break;
	}
	
	//------------------------------
	//
	//------------------------------
	public IEnumerator CreateAdMobBanner()
	{
		Destroy( m_AdmobBanner );
		m_AdmobBanner = m_Scene.gameObject.AddComponent<TitleUIAdmobBanner>();
		yield return StartCoroutine(m_AdmobBanner.Initialize());

		yield return null;

		m_AdmobBanner.SetIn(false);
		
		yield break;
	}
	
	//------------------------------
	//
	//------------------------------
	public IEnumerator CreateBackUpIDConfirm()
	{
		Destroy( m_BackUpIDConfirm );
		m_BackUpIDConfirm = m_Scene.gameObject.AddComponent<UIBackUpIDConfirm>();
		yield return StartCoroutine(m_BackUpIDConfirm.Initialize());

		yield return null;

		m_BackUpIDConfirm.SetIn(false);
		
		yield break;
	}

	//------------------------------
	//
	//------------------------------
	public void UnInitialize()
	{
		Destroy( m_GARRIREXAgreementConfirm );
		Destroy( m_TransferInput );
		Destroy( m_TransferConfirm );
		Destroy( m_DownLoad );
		Destroy( m_BackUpIDConfirm );
		Destroy( m_Title );
		Destroy( m_AdmobBanner );
		
		// Clearing the field lets a later CreateInstance add a fresh instance; the static
		// properties stop working until then.
		instance = null;
	}
}
