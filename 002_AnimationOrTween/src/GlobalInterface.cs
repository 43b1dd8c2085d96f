/*
 * Caches the scene's UI roots, cameras and shared UI components on a singleton, and exposes them
 * through static read-only properties that go through the singleton Instance on every read. Awake
 * looks up the scene objects by name. It then adds the always-present UI components (loading
 * screen, dialogs, tap effect, web view) to its own GameObject and starts their Initialize
 * coroutines. The common top bar and menus live on StaticUI instead. The CreateCommonMenu
 * coroutine builds them on demand and DeleteCommonMenu tears them down, and the pair can be
 * repeated. Until Awake has run, every property returns null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalInterface : SingletonMonoBehaviour<GlobalInterface>
{
	/// <summary>
	/// Parent of the map camera and the world-map anchor; it is deactivated in Awake right after
	/// being found.
	/// </summary>
	private GameObject m_ViewUI;
	private GameObject m_StaticUI;

	private GameObject m_Camera3D;
	private GameObject m_CameraMap;

	private GameObject m_UIRootworldMap;
	private GameObject m_UIRootTop;
	private GameObject m_UIRootTopLeft;
	private GameObject m_UIRootTopRight;
	private GameObject m_UIRootCenter;
	private GameObject m_UIRootBottom;
	private GameObject m_UIRootBottomLeft;
	private GameObject m_UIRootBottomRight;
	private GameObject m_UIRootLeft;
	private GameObject m_UIRootRight;
	private GameObject m_UIRoot;
	private GameObject m_UIRoot3D;

	/// <summary>
	/// Each of these is added to this GameObject in Awake, except m_UICommonTop and m_UIMenus,
	/// which CreateCommonMenu adds to m_StaticUI and DeleteCommonMenu clears.
	/// </summary>
	private UINowLoading		m_UINowLoading;
	private UIDialogConfirm		m_UIDialogConfirm;
	private UIDialogNotice		m_UIDialogNotice;
	private UICommonTop			m_UICommonTop;
	private UIMenus				m_UIMenus;
	/// <summary>
	/// Has no static accessor; it is reached only through SetEnableEffTap.
	/// </summary>
	private UIEffTap			m_UIEffTap;
	private UIWebView 			m_UIWebView;

	public GlobalInterface ()
	{
	}

	public static GameObject ViewUI
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_ViewUI; }
	}

	public static GameObject StaticUI
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_StaticUI; }
	}

	public static GameObject Camera3D
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_Camera3D; }
	}

	public static GameObject CameraMap
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_CameraMap; }
	}

	public static GameObject UIRootworldMap
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootworldMap; }
	}

	public static GameObject UIRootTop
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootTop; }
	}

	public static GameObject UIRootTopLeft
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootTopLeft; }
	}

	public static GameObject UIRootTopRight
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootTopRight; }
	}

	public static GameObject UIRootCenter
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootCenter; }
	}

	public static GameObject UIRootBottom
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootBottom; }
	}

	public static GameObject UIRootBottomLeft
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootBottomLeft; }
	}

	public static GameObject UIRootBottomRight
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootBottomRight; }
	}

	public static GameObject UIRootLeft
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootLeft; }
	}

	public static GameObject UIRootRight
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRootRight; }
	}

	public static GameObject UIRoot
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRoot; }
	}

	public static GameObject UIRoot3D
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIRoot3D; }
	}

	public static UINowLoading UINowLoading
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UINowLoading; }
	}

	public static UIDialogConfirm UIDialogConfirm
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIDialogConfirm; }
	}

	public static UIDialogNotice UIDialogNotice
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIDialogNotice; }
	}

	/// <summary>
	/// Null until CreateCommonMenu has added the top bar, and null again after DeleteCommonMenu;
	/// the same holds for UIMenus below.
	/// </summary>
	public static UICommonTop UICommonTop
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UICommonTop; }
	}

	public static UIMenus UIMenus
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIMenus; }
	}

	public static UIWebView UIWebView
	{
		get { return SingletonMonoBehaviour<GlobalInterface>.Instance.m_UIWebView; }
	}

	protected override void Awake ()
	{
		// GameObject.Find only returns active objects, and each lookup dereferences its result, so
		// a missing or inactive object stops Awake with a NullReferenceException. View UI has to
		// be found before it is deactivated on the next line.
		m_ViewUI = GameObject.Find ("View UI").gameObject;
		m_ViewUI.SetActive (false);
		m_StaticUI = GameObject.Find ("StaticUI").gameObject;

		m_Camera3D = GameObject.Find ("Camera3D").gameObject;
		// View UI is now inactive, so its children can no longer be reached with GameObject.Find;
		// they are looked up by name through its transform instead.
		m_CameraMap = m_ViewUI.transform.FindChild ("CameraMap").gameObject;

		m_UIRootworldMap = m_ViewUI.transform.FindChild ("Anchor_worldMap").gameObject;
		m_UIRootTop = GameObject.Find ("Anchor_Top").gameObject;
		m_UIRootTopLeft = GameObject.Find ("Anchor_TopLeft").gameObject;
		m_UIRootTopRight = GameObject.Find ("Anchor_TopRight").gameObject;
		m_UIRootCenter = GameObject.Find ("Anchor_Center").gameObject;
		m_UIRootBottom = GameObject.Find ("Anchor_Bottom").gameObject;
		m_UIRootBottomLeft = GameObject.Find ("Anchor_BottomLeft").gameObject;
		m_UIRootBottomRight = GameObject.Find ("Anchor_BottomRight").gameObject;
		m_UIRootLeft = GameObject.Find ("Anchor_Left").gameObject;
		m_UIRootRight = GameObject.Find ("Anchor_Right").gameObject;
		m_UIRoot = GameObject.Find ("UI Root").gameObject;
		m_UIRoot3D = GameObject.Find ("UI Root(3D)").gameObject;

		// The Initialize coroutines are started but not awaited. They run side by side and may
		// still be in progress when Awake returns and other objects start reading the properties.
		m_UINowLoading		= gameObject.AddComponent<UINowLoading> ();
		StartCoroutine( m_UINowLoading.Initialize(null));
		// Registers the loading screen as a NetworkManager callback, so NetworkManager's Instance
		// has to be reachable during this Awake.
		SingletonMonoBehaviour<NetworkManager>.Instance.AddCallback (m_UINowLoading);
		
		m_UIDialogConfirm = gameObject.AddComponent<UIDialogConfirm> ();
		StartCoroutine( m_UIDialogConfirm.Initialize(null));
		
		m_UIDialogNotice = gameObject.AddComponent<UIDialogNotice> ();
		StartCoroutine( m_UIDialogNotice.Initialize(null));

		m_UIEffTap = gameObject.AddComponent<UIEffTap> ();
		StartCoroutine (m_UIEffTap.Initialize (null));

		m_UIWebView 		= gameObject.AddComponent<UIWebView> ();
		StartCoroutine( m_UIWebView.Initialize(null));
	}

	/// <summary>
	/// Builds the top bar and then the menus on StaticUI, waiting for each Initialize to finish
	/// before adjusting it. Each part is skipped while its field is already set, so a second call
	/// adds nothing. It has to be run through StartCoroutine to get past the first yield.
	/// </summary>
	public IEnumerator CreateCommonMenu ()
	{
		if (m_UICommonTop == null) {
			m_UICommonTop = m_StaticUI.AddComponent<UICommonTop> ();
			yield return StartCoroutine (m_UICommonTop.Initialize (null));
			m_UICommonTop.SetIn (true);

			// With the shop disabled, the coin-purchase button is hidden.
			if(UserDataManager.GetManagement ().m_Shop.m_bEnable == false)
			{
				m_UICommonTop.SetVisibleButtonCoinsPlus(false);
			}

			if(TutorialManager.IsTutorial() == true)
			{
				m_UICommonTop.SetTutorialMode();
			}
		}
		
		if (m_UIMenus == null) {
			m_UIMenus = m_StaticUI.AddComponent<UIMenus> ();
			yield return StartCoroutine (m_UIMenus.Initialize (null));
			m_UIMenus.SetIn (true);

			// Disabled features force their menu buttons off.
			if(UserDataManager.GetManagement ().m_GalmetroCard.m_bCoinEnable == false)
			{
				m_UIMenus.SetForceEnableButton((int)UIMenus.eButton.GALMETRO_CARD, false );
			}
			if(UserDataManager.GetManagement ().m_DanceHall.m_bEnable == false)
			{
				m_UIMenus.SetForceEnableButton((int)UIMenus.eButton.DANCE_HALL, false );
			}
			
			// In tutorial the menus get tutorial mode, and SetOut is called right after the SetIn
			// above.
			if(TutorialManager.IsTutorial() == true)
			{
				m_UIMenus.SetTutorialMode();
				m_UIMenus.SetOut(true);
			}
		}
	}
	
	/// <summary>
	/// Destroy removes the components at the end of the frame. Setting the fields to null is what
	/// makes the next CreateCommonMenu build fresh ones.
	/// </summary>
	public void DeleteCommonMenu ()
	{
		Destroy (m_UICommonTop);
		Destroy (m_UIMenus);
		m_UICommonTop = null;
		m_UIMenus = null;
	}

	/// <summary>
	/// Needs Awake to have run, since m_UIEffTap is null before that.
	/// </summary>
	public void SetEnableEffTap (bool b)
	{
		m_UIEffTap.SetVisible (b);
	}
}
