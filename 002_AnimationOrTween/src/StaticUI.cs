using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the interface roots and cameras found at startup; the first copy survives scene loads and
/// later copies destroy themselves.
/// </summary>
public class StaticUI : MonoBehaviour
{
	public enum eDialogResult
	{
		OK,
		Cancel,
		Close,

		/// <summary>
		/// Idle is -1 so the default-ordered results OK, Cancel and Close keep the values 0 to 2.
		/// </summary>
		Idle = -1
	};
	
	public enum eCommonDialog
	{
		Close,
		Check,
		Choice,
		MAX
	};

	public enum eUIRoot
	{
		Root2D,
		Root3D,
		MAX
	};

	public enum eCamera
	{
		Camera2D,
		Camera3D,
		CameraShop,		// ショップ用.
		CameraDisco,	// ゲームキャラ置換用.
		CameraMaya,		// ゲーム時.
		CameraCharSelect,	// キャラ選択時
		MAX
	};
	
	static StaticUI instance = null;
	public static StaticUI Instance
	{
		get { return instance; }
	}

	bool m_bLoaded = false;
	/// <summary>
	/// Both arrays are sized by the MAX entries, so each enum value indexes its own slot.
	/// </summary>
	GameObject[] uiRoots_ = new GameObject[(int)eUIRoot.MAX];
	UICamera[] cameras_ = new UICamera[(int)eCamera.MAX];

	public eDialogResult DialogResult{ get; private set; }

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			// Lookups run only on the surviving copy and only once, so roots and cameras must
			// already be in the scene when it wakes.
			FindUIRoot();
			FindCamera();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization.
	public IEnumerator Load()
	{
		// Later calls return at once; the flag is set on the first pass.
		if (m_bLoaded) yield break;
		
		m_bLoaded = true;
	}

	// UIルート解決.
	void FindUIRoot()
	{
		uiRoots_[(int)eUIRoot.Root2D] = GameObject.Find("UI Root(2D)");
		uiRoots_[(int)eUIRoot.Root3D] = GameObject.Find("UI Root(3D)");
	}

	// カメラ取得
	void FindCamera()
	{
		// 2D
		cameras_[(int)eCamera.Camera2D] = GameObject.Find("Camera2D").GetComponent<UICamera>();
		// 3D
		cameras_[(int)eCamera.Camera3D] = GameObject.Find("Camera3D").GetComponent<UICamera>();
	}

	/// <summary>
	/// カメラ有効化
	/// </summary>
	public void SetActiveCamera( eCamera cameraType, bool bActive )
	{
		// Only the 2D and 3D slots are ever filled here, so the other camera types stay null and
		// are skipped.
		if( cameras_[(int)cameraType] != null )
		{
			cameras_[(int)cameraType].gameObject.SetActive( bActive );
		}
	}

	/// <summary>
	/// カメラ獲得.
	/// </summary>
	/// <returns>The camera.</returns>
	/// <param name="camera">Camera.</param>
	public UICamera GetCamera( eCamera camera )
	{
		// Returns null for any camera type that FindCamera does not fill.
		return cameras_[(int)camera];
	}

	/// <summary>
	/// UIルート獲得.
	/// </summary>
	/// <returns>The root.</returns>
	/// <param name="root">Root.</param>
	public GameObject GetUIRoot( eUIRoot root )
	{
		return uiRoots_[(int)root];
	}

	/// <summary>
	/// ステージ管理獲得.
	/// </summary>
	/// <returns>The level Mng.</returns>
	public GameObject GetLevelMng()
	{
		return Constant.FindWithTag(Constant.eTag.LevelManager);
	}

	/// <summary>
	/// ゲーム管理獲得.
	/// </summary>
	/// <returns>The game Mng.</returns>
	public GameObject GetGameMng()
	{
		return Constant.FindWithTag(Constant.eTag.GameManager);
	}

	/// <summary>
	/// チャレンジモード管理獲得.
	/// </summary>
	/// <returns>The ChallengeLevel Mng.</returns>
	public GameObject GetChallengeModeMng()
	{
		return GameObject.Find("ChallengeGameManager");
	}

	/// <summary>
	/// チャレンジレベル管理獲得.
	/// </summary>
	/// <returns>The ChallengeLevel Mng.</returns>
	public GameObject GetChallengeLevelMng()
	{
		return Constant.FindWithTag(Constant.eTag.ChallengeLevelManager);
	}
}
