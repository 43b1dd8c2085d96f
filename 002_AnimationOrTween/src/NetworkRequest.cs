/*
 * Drives one API call through a per-frame state machine and turns the server's answer into a
 * dialog flow and a final result code. Initialize stores the API and enters REQUEST_START. Run, on
 * each update, asks the NetworkManager singleton to send the request, then keeps calling the
 * manager's Callback_Execute while in REQUEST. This class's Callback_Execute override receives the
 * outcome as its args and picks dialog title and message IDs plus the next state and result. Run
 * then shows the shared confirm dialog or the maintenance panel and waits for a button press.
 * Flows end in NONE, which IsEnd reports, and GetResult then gives the outcome; retry paths loop
 * back to REQUEST_START with the request ID taken from the last response.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ネットワークリクエスト処理クラス.
/// </summary>
public class NetworkRequest : Callback
{
	//! 結果の種類.
	public enum eResult
	{
		/// <summary>
		/// NONE stays until some path assigns a result. SUCCESS is set only in Callback_Execute,
		/// and the TIME_OUT and NETWORK_OFF retry path assigns no result at all.
		/// </summary>
		NONE = 0,

		/// <summary>
		/// QUIT is set before the quit dialog is shown and again after Application.Quit, so a
		/// caller polling GetResult can already see it while the dialog is open.
		/// </summary>
		QUIT,
		WARNING_PREV,
		WARNING_NEXT,
		WARNING_SKIP,
		RETURN_TITLE,
		RETURN_SELECT_STAGE,
		RETURN_DANCE_HALL,
		/// <summary>
		/// These three are copied straight from the status code of the same name and end the
		/// request with no dialog.
		/// </summary>
		THE_DATA_SELECTED_BY_THE_USER,
		CHANGE_NOTIFICATION_OF_BACKUPID,
		CONTINUED_OF_NEW_PLAY_AFTER_RECOVERY,

		SUCCESS,
	}

	//! メンバ変数.
	protected NetworkManager.eAPI	m_eAPI ;			//!< 選択	

	/// <summary>
	/// Every dialog state in Run resolves both IDs through UIManager.GetDialogContainMessage.
	/// Callback_Execute sets the title to 9908 first and overrides it only for some status codes,
	/// so many messages are paired with that title.
	/// </summary>
	protected int	m_iTitleID ;		//!< タイトル.
	protected int	m_iMessageID ;		//!< メッセージ.

	/// <summary>
	/// Callers read this through GetResult once IsEnd is true.
	/// </summary>
	protected NetworkRequest.eResult	m_eResult ;			//!< 結果	
	/// <summary>
	/// The default enum value is NONE, so IsEnd already returns true before Initialize has been
	/// called.
	/// </summary>
	protected NetworkRequest.eState		m_eState ;			//!< ステート

	/// <summary>
	/// Created by CreateMaintenanceDetails only for a SERVICE_UNAVAILABLE response, and destroyed
	/// on the next creation or in OnDestroy.
	/// </summary>
	protected UIMaintenanceDetails	m_MaintenanceDetails ;		//!< メンテナンスの詳細.

	/// <summary>
	/// Passed to NetworkManager.Request on every REQUEST_START. The first send uses -1, and each
	/// completed callback replaces it with the ID carried by the response element, so a retry sends
	/// the earlier ID. Initialize does not reset it.
	/// </summary>
	protected long m_lRequestID = -1;

	/// <summary>
	/// 結果の取得.
	/// </summary>
	public NetworkRequest.eResult	GetResult() { return m_eResult ; }

	/// <summary>
	/// 終了しているか.
	/// </summary>
	public bool IsEnd() { return NetworkRequest.eState.NONE == m_eState; }

	//! ステートの種類.
	protected enum eState
	{
		/// <summary>
		/// Most states come in START, waiting and END groups. START sets up a dialog and moves on
		/// at once, the middle state polls a button every frame, and END moves to REQUEST_END,
		/// which drops to NONE one frame later.
		/// </summary>
		NONE = 0,

		REQUEST_START,		//!< リクエスト_開始.
		REQUEST,			//!< リクエスト中.
		REQUEST_END,		//!< リクエスト_終了.

		CONFIRM_RETRY_START,	//!< リトライ確認_開始.
		CONFIRM_RETRY,			//!< リトライ確認中.
		CONFIRM_RETRY_END,		//!< リトライ確認_終了.

		APPLICATION_QUIT_START,	//!< アプリケーション終了_開始.
		APPLICATION_QUIT,		//!< アプリケーション終了中.
		APPLICATION_QUIT_END,	//!< アプリケーション終了_終了.

		CONFIRM_WARNING_START,	//!< 警告確認_開始.
		CONFIRM_WARNING,		//!< 警告確認中.
		CONFIRM_WARNING_END,	//!< 警告確認_終了.

		MAINTENANCE_START,		//!< メンテナンス_開始.
		MAINTENANCE,			//!< メンテナンス中.
		MAINTENANCE_END,		//!< メンテナンス_終了.

		CONFIRM_RETURN_TITLE_START,	//!< タイトルに戻る確認_開始.
		CONFIRM_RETURN_TITLE,		//!< タイトルに戻る確認中.
		CONFIRM_RETURN_TITLE_END,	//!< タイトルに戻る確認_終了.

		APPLICATION_UPDATE_START,	//!< アプリケーション更新確認_開始.
		APPLICATION_UPDATE,			//!< アプリケーション更新確認中.
		APPLICATION_UPDATE_END,		//!< アプリケーション更新確認_終了.
	}

	/// <summary>
	/// [初期化]Unityからとられた場合の特殊なケースの初期化、onActive
	/// </summary>
	void Awake()
	{
		// Runs when Unity wakes the component, before Initialize can set up any request.
		OrIgnoresPauseFlag(BaseMonoBehaviour.PAUSE_NORMAL);
	}

	//! 初期化する.
	public void	Initialize( NetworkManager.eAPI api )
	{
		//----------------------------------------
		// 開始する.
		//----------------------------------------
		m_eAPI			= api ;
		
		// Starting at REQUEST_START means the send happens on the next Run rather than inside
		// Initialize. The result and the request ID are left as they were.
		m_eState = NetworkRequest.eState.REQUEST_START ;
	}

	//! Update内で呼び出される個別処理.
	protected override void Run()
	{
		// Each case makes at most one transition per call, so a full flow such as a warning dialog
		// followed by NONE takes several frames.
		switch( m_eState )
		{
			//----------------------------------------
			// リクエスト開始.
			//----------------------------------------
		case NetworkRequest.eState.REQUEST_START:
			// This object is passed along with the API and m_lRequestID. A false return ends the
			// flow at once in NONE with the result unchanged, so the caller sees IsEnd true and
			// whatever GetResult already held.
			if( SingletonMonoBehaviour<NetworkManager>.Instance.Request( m_eAPI , this,m_lRequestID ) == false )
			{
				m_eState = NetworkRequest.eState.NONE ;
			}
			else
			{
				// Callback_PreExecute runs only for an accepted request, once, before the state
				// enters REQUEST.
				SingletonMonoBehaviour<NetworkManager>.Instance.Callback_PreExecute() ;
								
				m_eState = NetworkRequest.eState.REQUEST ;
			}
			break;

		// While waiting, the manager's Callback_Execute is called every frame. The state leaves
		// REQUEST only when this class's Callback_Execute override assigns m_eState.
		case NetworkRequest.eState.REQUEST:
			//----------------------------------------
			// リクエスト実行中.
			//----------------------------------------
			SingletonMonoBehaviour<NetworkManager>.Instance.Callback_Execute() ;

			break;

			//----------------------------------------
			// リクエスト終了.
			//----------------------------------------
		case NetworkRequest.eState.REQUEST_END:
			// REQUEST_END is a one-frame stop before NONE, so IsEnd turns true on the frame after
			// a flow's last step.
			m_eState = NetworkRequest.eState.NONE ;
			break;

			//----------------------------------------
			// リトライ確認開始.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_RETRY_START:

			// The retry prompt offers only OK, so the user cannot decline a retry from here.
			GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.OK ) ;

			GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( m_iTitleID ) ,
														UIManager.GetDialogContainMessage( m_iMessageID ) ) ;

			GlobalInterface.UIDialogConfirm.SetIn( false ) ;

			m_eState = NetworkRequest.eState.CONFIRM_RETRY ;

			break;
			//----------------------------------------
			// リトライ確認中.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_RETRY:
			// OKを押したとき.
			if( GlobalInterface.UIDialogConfirm.IsClickOKButton() == true )
			{
				GlobalInterface.UIDialogConfirm.SetOut( false ) ;
				// Going back to REQUEST_START resends the same API with m_lRequestID from the
				// failed response. A TIME_OUT shows title 9908 with message 9000 and loops through
				// here as often as the error repeats.
				m_eState = NetworkRequest.eState.REQUEST_START ;
			}

			break;

			//----------------------------------------
			// リトライ確認終了.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_RETRY_END:
			m_eState = NetworkRequest.eState.REQUEST_END ;
			break;

			//----------------------------------------
			// アプリケーション終了終了開始.
			//----------------------------------------
		case NetworkRequest.eState.APPLICATION_QUIT_START:

			// Same OK-only dialog as the retry prompt, but OK leads to quitting the application
			// instead of a resend.
			GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.OK ) ;

			GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( m_iTitleID ) ,
														UIManager.GetDialogContainMessage( m_iMessageID ) ) ;

			GlobalInterface.UIDialogConfirm.SetIn( false ) ;

			m_eState = NetworkRequest.eState.APPLICATION_QUIT ;

			break;
			//----------------------------------------
			// アプリケーション終了終了中.
			//----------------------------------------
		case NetworkRequest.eState.APPLICATION_QUIT:
			// OKを押したとき.
			if( GlobalInterface.UIDialogConfirm.IsClickOKButton() == true )
			{
				GlobalInterface.UIDialogConfirm.SetOut( false ) ;
				m_eState = NetworkRequest.eState.APPLICATION_QUIT_END ;
			}

			break;

			//----------------------------------------
			// アプリケーション終了終了終了.
			//----------------------------------------
		case NetworkRequest.eState.APPLICATION_QUIT_END:
			// After Application.Quit the flow still passes through REQUEST_END to NONE and reports
			// QUIT if the process keeps running, as it does in the Unity Editor.
			Application.Quit() ;
			
			m_eResult		= NetworkRequest.eResult.QUIT ;
			m_eState = NetworkRequest.eState.REQUEST_END ;

			break;


			//----------------------------------------
			// 警告確認開始.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_WARNING_START:

			// Warning dialogs serve both generic failures and results that tell the caller where
			// to go next, such as RETURN_SELECT_STAGE. m_eResult is already set before this state
			// is entered.
			GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.OK ) ;

			GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( m_iTitleID ) ,
														UIManager.GetDialogContainMessage( m_iMessageID ) ) ;

			GlobalInterface.UIDialogConfirm.SetIn( false ) ;

			m_eState = NetworkRequest.eState.CONFIRM_WARNING ;

			break;
			//----------------------------------------
			// 警告確認中.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_WARNING:
			// OKを押したとき.
			if( GlobalInterface.UIDialogConfirm.IsClickOKButton() == true )
			{
				GlobalInterface.UIDialogConfirm.SetOut( false ) ;
				m_eState = NetworkRequest.eState.CONFIRM_WARNING_END ;
			}

			break;

			//----------------------------------------
			// 警告確認終了.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_WARNING_END:
			m_eState = NetworkRequest.eState.REQUEST_END ;
			break;


			//----------------------------------------
			// メンテナンス開始.
			//----------------------------------------
		case NetworkRequest.eState.MAINTENANCE_START:
			// There is no work here. Callback_Execute holds this state while it waits on
			// CreateMaintenanceDetails, and it sets MAINTENANCE itself once the panel exists.
			break;

			//----------------------------------------
			// メンテナンス中.
			//----------------------------------------
		case NetworkRequest.eState.MAINTENANCE:
			// Polling starts only after m_MaintenanceDetails has been created, because
			// Callback_Execute enters MAINTENANCE after that coroutine finishes.
			if( m_MaintenanceDetails.IsClickCloseButton() == true )
			{
				m_MaintenanceDetails.SetOut( false ) ;
				m_eState = NetworkRequest.eState.MAINTENANCE_END ;
			}

			break;

			//----------------------------------------
			// メンテナンス終了.
			//----------------------------------------
		case NetworkRequest.eState.MAINTENANCE_END:
			m_eState = NetworkRequest.eState.REQUEST_END ;
			break;

			//----------------------------------------
			// タイトルに戻る確認開始.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_RETURN_TITLE_START:

			// Only the return-to-title prompt uses YES_NO, because it has two ways out.
			GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO ) ;

			GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( m_iTitleID ) ,
														UIManager.GetDialogContainMessage( m_iMessageID ) ) ;

			GlobalInterface.UIDialogConfirm.SetIn( false ) ;

			m_eState = NetworkRequest.eState.CONFIRM_RETURN_TITLE ;
			break;
			//----------------------------------------
			// タイトルに戻る確認中.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_RETURN_TITLE:
			// Yesを押したとき.
			if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
			{
				GlobalInterface.UIDialogConfirm.SetOut( false ) ;
				// Yes is the only button here that changes the result.
				m_eResult = NetworkRequest.eResult.RETURN_TITLE;
				m_eState = NetworkRequest.eState.CONFIRM_RETURN_TITLE_END ;
			}
			// Noを押したとき.
			else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
			{
				// No keeps the earlier result, WARNING_PREV from Callback_Execute, and resends the
				// request the same way a retry does.
				GlobalInterface.UIDialogConfirm.SetOut( false ) ;
				m_eState = NetworkRequest.eState.REQUEST_START ;
			}

			break;

			//----------------------------------------
			// タイトルに戻る確認終了.
			//----------------------------------------
		case NetworkRequest.eState.CONFIRM_RETURN_TITLE_END:
			m_eState = NetworkRequest.eState.REQUEST_END ;
			break;



			//----------------------------------------
			// アプリケーション更新作業開始.
			//----------------------------------------
		case NetworkRequest.eState.APPLICATION_UPDATE_START:

			GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.OK ) ;

			GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( m_iTitleID ) ,
														UIManager.GetDialogContainMessage( m_iMessageID ) ) ;

			GlobalInterface.UIDialogConfirm.SetIn( false ) ;

			m_eState = NetworkRequest.eState.APPLICATION_UPDATE ;

			break;
			//----------------------------------------
			// アプリケーション更新作業中.
			//----------------------------------------
		case NetworkRequest.eState.APPLICATION_UPDATE:
			// OKを押したとき.
			if( GlobalInterface.UIDialogConfirm.IsClickOKButton() == true )
			{
				// The store page opens with the URL from NetworkManager.GetStoreURL right after
				// the dialog closes. APPLICATION_UPDATE_END then quits on the next frame.
				GlobalInterface.UIDialogConfirm.SetOut( false ) ;

				// ストアページを開く.
				Application.OpenURL( SingletonMonoBehaviour<NetworkManager>.Instance.GetStoreURL() ) ;

				m_eState = NetworkRequest.eState.APPLICATION_UPDATE_END ;
			}

			break;

			//----------------------------------------
			// アプリケーション更新作業終了.
			//----------------------------------------
		case NetworkRequest.eState.APPLICATION_UPDATE_END:

			// Both the update flow and the quit flow end with Application.Quit and QUIT as the
			// result.
			Application.Quit() ;
			
			m_eResult = NetworkRequest.eResult.QUIT ;
			m_eState = NetworkRequest.eState.REQUEST_END ;

			break;
		}
	}

	//! Callback実行.
	public override IEnumerator Callback_Execute( params object[] args )
	{
		//----------------------------------------
		// ネットワークリクエスト完了.
		//----------------------------------------
		if( args == null )
		{
			// A null args array counts as success and jumps straight to NONE. It skips
			// REQUEST_END, and also the Callback_PostExecute call and the request ID update at the
			// end of this method.
			m_eResult = NetworkRequest.eResult.SUCCESS;
			m_eState = NetworkRequest.eState.NONE ;
			yield break ;
		}

		// Default title for every dialog below; cases that need a different title overwrite it.
		m_iTitleID = 9908;

		// args[0] is cast directly to NetworkElement, so callers must pass that type first.
		NetworkElement element = ( NetworkElement )args[ 0 ];

		switch( element.GetResult() )
		{
			case NetworkElement.eResult.SUCCESS:
				NetworkElement.eStatusCode statusCode;
				// Even on a SUCCESS result the status code decides. INVALID or OK count as
				// success, and any other code gives the generic warning with message 20000 and
				// WARNING_PREV.
				statusCode = ( NetworkElement.eStatusCode )element.GetStatusCode();

				// OKだったら.
				if( ( statusCode == NetworkElement.eStatusCode.INVALID ) || ( statusCode == NetworkElement.eStatusCode.OK ) )
				{
					m_eResult	= NetworkRequest.eResult.SUCCESS;
					m_eState	= NetworkRequest.eState.REQUEST_END ;
				}
				else
				{
					m_iMessageID	= 20000;
					m_eResult	= NetworkRequest.eResult.WARNING_PREV ;
					m_eState	= NetworkRequest.eState.CONFIRM_WARNING_START ;
				}

				break ;

			//------------------------------
			// エラーの場合.
			//------------------------------
			case NetworkElement.eResult.ERROR:
				// Errors are split by error code. TIME_OUT and NETWORK_OFF offer a retry,
				// ON_RECEIVE and ON_SUCCESS are examined by status code, and any other code shows
				// the generic warning.
				switch( element.GetErrorCode() )
				{
					//------------------------------
					// リトライ確認.
					//------------------------------
					case NetworkElement.eErrorCode.TIME_OUT:
					case NetworkElement.eErrorCode.NETWORK_OFF:
						// No result is assigned on a retry, so m_eResult keeps its earlier value
						// through the whole retry loop.
						m_iMessageID = 9000;

						// リトライ確認開始.
						m_eState = NetworkRequest.eState.CONFIRM_RETRY_START ;
						break ;
					case NetworkElement.eErrorCode.ON_RECEIVE:
					case NetworkElement.eErrorCode.ON_SUCCESS:
						// These two lines are the fallback for every status case below. A case
						// that sets only IDs, such as DP_SHORT with title 9927 and message 9014,
						// ends as an OK warning whose result stays WARNING_PREV.
						m_eResult = NetworkRequest.eResult.WARNING_PREV ;
						m_eState = NetworkRequest.eState.CONFIRM_WARNING_START ;

						statusCode = ( NetworkElement.eStatusCode )element.GetStatusCode();

						switch( statusCode )
						{
							//------------------------------
							// 共通の警告.
							//------------------------------
						case NetworkElement.eStatusCode.BAD_REQUEST:
						case NetworkElement.eStatusCode.FORBIDDEN:
						case NetworkElement.eStatusCode.NOT_FOUND:
						case NetworkElement.eStatusCode.CONFLICT:
						{
							// These common warnings keep the 9908 title and use message 20000.
							m_iMessageID = 20000;
							break ;
						}
						//------------------------------
						// チートデバイス.
						//------------------------------
						case NetworkElement.eStatusCode.CHEAT_DEVICE:
							// Quit cases pair a title with a message, go through the OK-only quit
							// dialog, and then call Application.Quit.
							m_iTitleID		= 9943;
							m_iMessageID	= 9208;

							// アプリケーション終了確認.
							m_eResult = NetworkRequest.eResult.QUIT;
							m_eState = NetworkRequest.eState.APPLICATION_QUIT_START ;
							break ;

						case NetworkElement.eStatusCode.UNSUPPORTED_MODEL:
							m_iTitleID		= 9938;
							m_iMessageID	= 9001;

							// アプリケーション終了確認.
							m_eResult = NetworkRequest.eResult.QUIT ;
							m_eState = NetworkRequest.eState.APPLICATION_QUIT_START ;
							break ;
						case NetworkElement.eStatusCode.SUSPENDED_ACCOUNT:
							m_iTitleID		= 9941;
							m_iMessageID	= 9003;

							// アプリケーション終了確認.
							m_eResult = NetworkRequest.eResult.QUIT;
							m_eState = NetworkRequest.eState.APPLICATION_QUIT_START ;
							break ;

						case NetworkElement.eStatusCode.CHANGE_HOST:
							// CHANGE_HOST sets only IDs, so it uses the fallback warning dialog
							// with WARNING_PREV.
							m_iTitleID		= 9945;
							m_iMessageID	= 9209;
							break ;

						case NetworkElement.eStatusCode.REQUIRED_NEWEST_VERSION:
							m_iTitleID			= 9909;
							m_iMessageID		= 9004;
							
							// 遷移してほしくないのでPrevにしてある
							m_eResult = NetworkRequest.eResult.WARNING_PREV ;
							m_eState = NetworkRequest.eState.APPLICATION_UPDATE_START ;
							break ;

						case NetworkElement.eStatusCode.REQUIRED_NEWEST_REVISION:
							m_iTitleID = 9911;
							m_iMessageID = 9100;

							m_eResult = NetworkRequest.eResult.RETURN_TITLE;
							m_eState = NetworkRequest.eState.CONFIRM_WARNING_START;

							// The management flag is set at once, while the warning dialog still
							// has to be acknowledged before RETURN_TITLE is reported.
							UserDataManager.GetManagement().m_bUpdate = true;

							break ;

						case NetworkElement.eStatusCode.CONTAINED_NGWORD:
							m_iTitleID		= 9910;
							m_iMessageID	= 9005;
							break ;

						case NetworkElement.eStatusCode.INVALID_MIGRATION:
							m_iTitleID		= 9919;
							m_iMessageID	= 2002;
							break ;

						case NetworkElement.eStatusCode.DP_SHORT:
							m_iTitleID = 9927;
							m_iMessageID = 9014;
							break ;

						case NetworkElement.eStatusCode.POWER_SHORT:
							m_iTitleID = 9924;
							m_iMessageID = 9011;
							break ;

						case NetworkElement.eStatusCode.TICKET_SHORT:
							m_iTitleID		= 9926;
							m_iMessageID	= 9013;
							break ;

						case NetworkElement.eStatusCode.BERRY_SHORT:
							m_iTitleID		= 9925;
							m_iMessageID	= 9011;
							break ;

						case NetworkElement.eStatusCode.COIN_SHORT:
							m_iTitleID		= 9929;
							m_iMessageID	= 9200;
							break ;

						case NetworkElement.eStatusCode.SHORT:
							m_iTitleID		= 9939;
							m_iMessageID	= 9201;
							break ;

						case NetworkElement.eStatusCode.ALREADY_SELECTED:
							m_iTitleID		= 9920;
							m_iMessageID	= 9007;
							break ;

						case NetworkElement.eStatusCode.CLOSE:
							m_iTitleID		= 9922;
							m_iMessageID	= 9059;
							break ;

						case NetworkElement.eStatusCode.NO_DATA:
							m_iTitleID		= 9940;
							m_iMessageID	= 9202;
							break ;

						case NetworkElement.eStatusCode.REMAINNING_GASHA_DATA:
							// タイトルに遷移する。
							m_iTitleID		= 9935;
							m_iMessageID	= 9069;

							m_eResult		= NetworkRequest.eResult.RETURN_TITLE;
							m_eState		= NetworkRequest.eState.CONFIRM_WARNING_START;
							break ;

						case NetworkElement.eStatusCode.FRIEND_LIMIT:
							m_iTitleID = 9933;
							m_iMessageID = 9010;
							break ;

						case NetworkElement.eStatusCode.OVER_LIMIT:
							m_iTitleID = 9932;
							m_iMessageID = 9203;
							break ;

						case NetworkElement.eStatusCode.IN_PREPARATION:
							m_iTitleID		= 9928;
							m_iMessageID	= 9052;
							break ;

						case NetworkElement.eStatusCode.INVALID_RECEIPT:
							m_iTitleID		= 9928;
							m_iMessageID	= 9054;
							break;

						case NetworkElement.eStatusCode.INVALID_SIGNATURE:
							m_iTitleID		= 9992;
							m_iMessageID	= 9056;
							break;
							
						case NetworkElement.eStatusCode.ALREADY_MAX_STRENGTH:
							m_iTitleID		= 9931;
							m_iMessageID	= 914;
							break;
							
						case NetworkElement.eStatusCode.CHARACTER_IS_NOT_SET:
							m_iTitleID = 9920;
							m_iMessageID = 9065;
							break;
							//------------------------------
							// ステージ選択に遷移する。
							//------------------------------
						case NetworkElement.eStatusCode.STAGE_CLOSE:
							m_iTitleID		= 9922;
							m_iMessageID	= 9204;

							// STAGE_CLOSE and HALL_CLOSE share title 9922 but differ in message
							// and in the destination result.
							m_eResult		= NetworkRequest.eResult.RETURN_SELECT_STAGE;
							m_eState		= NetworkRequest.eState.CONFIRM_WARNING_START;
							break ;

							//------------------------------
							// ダンスホール遷移する。
							//------------------------------
						case NetworkElement.eStatusCode.HALL_CLOSE:
							m_iTitleID		= 9922;
							m_iMessageID	= 9205;

							m_eResult		= NetworkRequest.eResult.RETURN_DANCE_HALL;
							m_eState		= NetworkRequest.eState.CONFIRM_WARNING_START;
							break ;

						// ユーザーが選択したデータになる時
						case NetworkElement.eStatusCode.THE_DATA_SELECTED_BY_THE_USER:
							// These status codes end with REQUEST_END and no dialog, so IsEnd
							// becomes true one frame later and the result names the status itself.
							m_eResult = NetworkRequest.eResult.THE_DATA_SELECTED_BY_THE_USER;
							m_eState = NetworkRequest.eState.REQUEST_END;
							break;

						// 引き継ぎIDに変更があった時
						case NetworkElement.eStatusCode.CHANGE_NOTIFICATION_OF_BACKUPID:
							m_eResult		= NetworkRequest.eResult.CHANGE_NOTIFICATION_OF_BACKUPID;
							m_eState = NetworkRequest.eState.REQUEST_END;
							break;

						case NetworkElement.eStatusCode.CONTINUED_OF_NEW_PLAY_AFTER_RECOVERY:
							m_eResult = NetworkRequest.eResult.CONTINUED_OF_NEW_PLAY_AFTER_RECOVERY;
							m_eState = NetworkRequest.eState.REQUEST_END;
							break;

							//------------------------------
							// アプリケーション終了確認.
							//------------------------------
						case NetworkElement.eStatusCode.CORRUPTION_OF_ACCESS_SAVE_DATA:
							m_iTitleID		= 9943;
							m_iMessageID	= 9050;

							// アプリケーション終了確認.
							m_eResult = NetworkRequest.eResult.QUIT;
							m_eState = NetworkRequest.eState.APPLICATION_QUIT_START ;
							break ;

							//------------------------------
							// アプリケーション終了確認.
							//------------------------------
						case NetworkElement.eStatusCode.NOT_A_NORMAL_INSTALLATION_CHEAT:
							m_iTitleID		= 9943;
							m_iMessageID	= 9051;

							// アプリケーション終了確認.
							m_eResult = NetworkRequest.eResult.QUIT;
							m_eState = NetworkRequest.eState.APPLICATION_QUIT_START ;
							break ;

						case NetworkElement.eStatusCode.CONFLICT_RESULT:
							// Yes No タイトルに戻る確認を行う。

							// 競合(ステージ結果報酬ステータスが外部で更新された)
							m_iMessageID = 9207;

							// CONFLICT_RESULT keeps the 9908 title and the WARNING_PREV fallback
							// result, and changes only the state, to the yes/no prompt.
							m_eState = NetworkRequest.eState.CONFIRM_RETURN_TITLE_START ;
							break ;

							//------------------------------
							// 同一Tokenでのアクセス.
							//------------------------------
						case NetworkElement.eStatusCode.SAME_TRANSACTION_ID_SENT:
							m_iTitleID		= 9943;
							m_iMessageID	= 18;

							// The result changes to WARNING_SKIP, but the fallback
							// CONFIRM_WARNING_START stays, so the user still sees an OK dialog
							// before the flow ends.
							m_eResult = NetworkRequest.eResult.WARNING_SKIP;
							break ;

						case NetworkElement.eStatusCode.SERVICE_UNAVAILABLE:
							// サービス利用不能の状態を返されたらメンテナンスに入ったということにする.
							m_eResult = NetworkRequest.eResult.RETURN_TITLE;

							// メンテナンスに入る.
							m_eState = NetworkRequest.eState.MAINTENANCE_START ;

							// The coroutine is awaited inside this callback. Meanwhile the state
							// sits in MAINTENANCE_START, where Run does nothing, until the panel
							// is built; the RETURN_TITLE result is already set by then.
							yield return StartCoroutine( CreateMaintenanceDetails() ) ;

							m_eState = NetworkRequest.eState.MAINTENANCE ;
							break ;
						// タイムアウト扱いにする
						case NetworkElement.eStatusCode.GATEWAY_TIMEOUT:
							// Uses the same retry prompt as TIME_OUT but with message 9068. Unlike
							// TIME_OUT, it leaves WARNING_PREV as the result.
							m_iMessageID	= 9068;

							// リトライ確認開始.
							m_eState = NetworkRequest.eState.CONFIRM_RETRY_START ;
							break;
							//------------------------------
							// 警告に分類されていないエラーは全て共通警告を表示.
							//------------------------------
						default:
							// Unlisted status codes keep the fallback warning state, the fallback
							// result and the 9908 title.
							m_iMessageID = 20000;
							break ;
						}
						break;

					default:
						// Unlisted error codes set all three values here, because the fallback in
						// the ON_RECEIVE branch does not apply to them.
						m_iMessageID = 20000;
						m_eResult = NetworkRequest.eResult.WARNING_PREV ;
						m_eState = NetworkRequest.eState.CONFIRM_WARNING_START ;

						break ;
				}
				// Logging happens for every ERROR outcome, after the next state has been chosen,
				// and never for SUCCESS.
				Debug.LogWarning( "RequestURL = " + element.GetRequestURL() + " Status Code = " + element.GetStatusCode() + " Error Code = " + element.GetErrorCode() ) ;
				break ;
		}

		// ネットワークのコールバック終了.
		SingletonMonoBehaviour<NetworkManager>.Instance.Callback_PostExecute() ;

		// The ID is stored only after Callback_PostExecute has run, and a later REQUEST_START
		// sends it back to Request. Results other than SUCCESS and ERROR fall through both
		// switches and change neither state nor result.
		m_lRequestID = element.GetRequestID();
	}

	/// <summary>
	/// UIダイアログレイヤー作成.
	/// </summary>
	public IEnumerator CreateMaintenanceDetails()
	{
		// Any panel from an earlier maintenance response is destroyed before a new component is
		// added to UIRootCenter, so the field holds at most one.
		Destroy(m_MaintenanceDetails);
		
		m_MaintenanceDetails = GlobalInterface.UIRootCenter.AddComponent<UIMaintenanceDetails>() ;
		
		// Initialize is awaited, then one more frame passes before SetIn is called.
		yield return StartCoroutine( m_MaintenanceDetails.Initialize() ) ;

		yield return null ;

		// 出現していない状態にしておく.
		m_MaintenanceDetails.SetIn( false ) ;
	}

	/// <summary>
	/// [カット]中断、フリーズされた場合の特殊なケースの処理、onNotActive
	/// </summary>
	void OnDestroy() 
	{
		// Removing this component also removes the maintenance panel it created, because that
		// panel lives on UIRootCenter rather than on this object.
		Destroy(m_MaintenanceDetails);
	}
}
