/*
 * Runs the startup sequence as a state machine that Run advances. It sends one app-SDK request and
 * waits until the network manager has no pending requests. Depending on the returned status, it
 * either sets the examination flag or starts the SDKs that the user data marks as enabled. It then
 * shows the splash and plays the notes tween. Only when no examination flag is set and the status
 * was 200 does it play the movie with a fade-in and fade-out; every path ends by loading the
 * "main" scene. Awake caches the splash children and the movie player that later states use.
 */
using UnityEngine;

/// <summary>
/// ロゴシーン.
/// </summary>
public class LogoScene : BaseMonoBehaviour
{
	/// <summary>
	/// ステートの識別子.
	/// </summary>
	private enum eState
	{
		NONE = 0,				/// NONE
		START = 1,				/// 開始

		NETWORK_APPLISDK_START,	/// アプリSDKの通信開始
		NETWORK_APPLISDK,		/// アプリSDKの通信開始待ち
		NETWORK_APPLISDK_END,	/// アプリSDKの通信終了

		NOTES_START,			/// 注意書き開始
		NOTES,					/// 注意書き
		NOTES_END,				/// 注意書き終了

		MOVIE_START,			/// ムービー開始
		MOVIE,					/// ムービー
		MOVIE_END,				/// ムービー終了

		FADE_OUT_START,			/// フェードアウト開始
		FADE_OUT,				/// フェードアウト
		FADE_OUT_END,			/// フェードアウト終了

		END,					/// 終了

	}    

	/// <summary>
	/// スプラッシュパネル.
	/// </summary>
	[SerializeField] private GameObject m_Panel_splash = null;
	/// <summary>
	/// ムービー.
	/// </summary>
	[SerializeField] private GameObject m_Movie = null;
	/// <summary>
	/// ムービー.
	/// </summary>
	private CriManaPlayer m_CriManaPlayer = null;
	/// <summary>
	/// BG_01.
	/// </summary>
	private GameObject m_BG_01 = null;
	/// <summary>
	/// BG_03.
	/// </summary>
	private UITweener m_BG_03 = null;
	/// <summary>
	/// ネットワークエレメント.
	/// </summary>
	private NetworkElement_master_applisdk m_NetworkElement;
	/// <summary>
	/// ステート.
	/// </summary>
	private eState m_eState = eState.NONE;

	/// <summary>
	/// 起動時に呼ばれる.
	/// </summary>
	private void Awake()
	{
		// シングルトンの起動
		SingletonMonoBehaviour<UserDataManager>.CreateInstance();
		SingletonMonoBehaviour<FontManager>.CreateInstance();
		// SDKManager must exist before the NETWORK_APPLISDK_END state calls its initialisers.
		SingletonMonoBehaviour<SDKManager>.CreateInstance();

		// スプラッシュを非表示にする
		NGUITools.SetActive( m_Panel_splash, false );
		// 注意書きを取得する
		m_BG_01 = m_Panel_splash.transform.FindChild("BG_01").gameObject;
		// フェードを取得する
		m_BG_03 = m_Panel_splash.transform.FindChild("BG_03").gameObject.GetComponent<UITweener>();
		// ムービープレイヤー
		m_CriManaPlayer = m_Movie.GetComponent<CriManaPlayer>();
	}

	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		// Reapplies the current width and height with fullscreen turned off.
		Screen.SetResolution(Screen.width, Screen.height, false);
		Utility.SetStatusBarPadding();

		// ステートを設定する
		m_eState = eState.START;
	}

	/// <summary>
	/// ゲーム内の主処理.
	/// </summary>
	protected override void Run()
	{
		// Each call handles only the current state, so a newly set state is acted on at the next
		// call at the earliest.
		switch (m_eState)
		{
			case eState.START:
				// ステートを変更する
				m_eState = eState.NETWORK_APPLISDK_START;
				break;
			case eState.NETWORK_APPLISDK_START:
				// アプリ規制APIのリクエストを生成する
				m_NetworkElement = SingletonMonoBehaviour<NetworkManager>.Instance.gameObject.AddComponent<NetworkElement_master_applisdk>();
				SingletonMonoBehaviour<NetworkManager>.Instance.Request(m_NetworkElement, null, -1 );
				
				// ステートを変更する
				m_eState = eState.NETWORK_APPLISDK;
				break;
			// Waits until the manager's request count reaches zero, which counts every pending
			// request, not only the one sent above.
			case eState.NETWORK_APPLISDK:
				// 通信を確認する
				if(SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestCount() > 0)
				{
				}
				else
				{
					// ステートを変更する
					m_eState = eState.NETWORK_APPLISDK_END;
				}
				break;
			// A 451 status sets the examination flag and skips SDK setup; any other status,
			// including a failed request, goes on to the SDK checks.
			case eState.NETWORK_APPLISDK_END:
				// 審査担避難
				if(m_NetworkElement.GetStatusCode() == 451)
				{
					NetworkManager.SetAppleExamination();
				}
				else
				{
					// グロースプッシュを初期化する
					int index = UserDataManager.GetManagement().m_aSDKList.FindIndex(
						delegate( UserDataStructures.Management.SDK sdk )
						{ 
							return sdk.m_strName == "Growth Push";
						}
					);
					// FindIndex gives -1 when no entry has this name, so a missing entry counts as
					// disabled; only the first entry with the name is checked.
					if((index >= 0) && UserDataManager.GetManagement().m_aSDKList[index].m_bEnable)
					{
						SingletonMonoBehaviour<SDKManager>.Instance.InitializeGrowthPush();
					}
					// F.O.Xを初期化する
					index = UserDataManager.GetManagement().m_aSDKList.FindIndex(
						delegate( UserDataStructures.Management.SDK sdk )
						{ 
							return sdk.m_strName == "F.O.X";
						}
					);
					if((index >= 0) && UserDataManager.GetManagement().m_aSDKList[index].m_bEnable)
					{
						SingletonMonoBehaviour<SDKManager>.Instance.InitializeFOX();
					}

				}
				// スプラッシュを表示する
				NGUITools.SetActive( m_Panel_splash, true );

				// ステートを変更する
				m_eState = eState.NOTES_START;
				break;
			case eState.NOTES_START:
				// 注意書きを開始する
				Utility.PlayTween(m_BG_01, false, true, false);

				// ステートを変更する
				m_eState = eState.NOTES;
				break;
			case eState.NOTES:
				// 注意書きが表示終了しているか
				if(Utility.IsPlayTween(m_BG_01, true) == false)
				{
					// ステートを変更する 
					m_eState = eState.NOTES_END;
				}
				break;
			case eState.NOTES_END:
				// The examination flag, or any status other than 200, goes straight to END,
				// skipping the movie and both fades.
				if(NetworkManager.IsAppleExamination() == true)
				{
					// ステートを変更する
					m_eState = eState.END;
				}
				else if(m_NetworkElement.GetStatusCode() != 200)
				{
					// ステートを変更する
					m_eState = eState.END;
				}
				else
				{
					// ムービーを有効にする
					NGUITools.SetActive( m_Movie, true );
					// ステートを変更する
					m_eState = eState.MOVIE_START;
				}
				break;
			// Waits while the player is neither playing nor in error; on error the fade-in is
			// never started, but the fade-out states still run.
			case eState.MOVIE_START:
				// ムービーでエラーが発生したか
				if(m_CriManaPlayer.status == CriManaPlayer.Status.Error)
				{
					// ステートを変更する
					m_eState = eState.MOVIE_END;
				}
				else if(m_CriManaPlayer.status == CriManaPlayer.Status.Playing)
				{
					// フェードイン開始
					m_BG_03.Play(true);
					// ステートを変更する
					m_eState = eState.MOVIE;
				}
				break;
			case eState.MOVIE:
				CriManaPlayer player = m_Movie.GetComponent<CriManaPlayer>();
				// A press of the primary mouse button skips the rest of the movie; otherwise this
				// waits for playback to end.
				if(Input.GetMouseButtonDown(0) || player.GetStatus() == CriManaPlayer.Status.PlayEnd)
				{
					// ステートを変更する
					m_eState = eState.MOVIE_END;
				}
				break;
			case eState.MOVIE_END:
				// ステートを変更する
				m_eState = eState.FADE_OUT_START;
				break;
			case eState.FADE_OUT_START:
				// Toggle reverses the BG_03 tween so it plays back toward its start.
				m_BG_03.Toggle();
				// ステートを変更する
				m_eState = eState.FADE_OUT;
				break;
			case eState.FADE_OUT:
				// The tweener stays enabled while it runs, so this waits until the fade-out
				// finishes.
				if(m_BG_03.enabled) break;
				// ステートを変更する
				m_eState = eState.FADE_OUT_END;
				break;
			case eState.FADE_OUT_END:
				// ステートを変更する
				m_eState = eState.END;
				break;
			case eState.END:
				// タイトルへ
				Application.LoadLevel("main");
				break;
		}
	}

	/// <summary>
	/// 自身のゲームオブジェクトが破棄されたあと呼び出す.
	/// </summary>
	void OnDestroy()
	{
		// リクエストを削除する
		Destroy(m_NetworkElement);
	}
}
