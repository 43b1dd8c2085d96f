/*
 * Runs the title screen as a state machine that is stepped once per frame. Setup finds the debug
 * menu, wires its stage and unit arrow buttons, starts the title music and initializes the title
 * UI, then sets the state to START. Execute switches on m_eState through several stages in turn:
 * purchase restore, the tutorial, agreement and transfer prompts, resource download, data setup,
 * the player-info fetch and tap waiting. It stops by requesting a scene transition or by quitting.
 * Server calls go through SetNetworkState, which parks the machine in NETWORK with a failure state
 * and a success state. The NETWORK case polls the request and routes on its result, and
 * OnTransitionCB holds the scene change until resident assets have loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleScene : SceneBase
{
	/// <summary>
	/// The states are grouped by flow. An *_START state usually builds a dialog or starts work once
	/// and hands over to a state that polls for input each frame. An *_END state closes the UI and
	/// picks the next group. NETWORK is entered only through SetNetworkState.
	/// </summary>
	public enum eState
	{
		NONE,

		START,
		NETWORK_MASTER_MANAGEMENT,

		RESTORE_START,
		RESTORE,
		RESTORE_END,

		TRANSFER_CONFIRM_START,
		TRANSFER_CONFIRM_AGREEMENT_CONFIRM_START,
		TRANSFER_CONFIRM_AGREEMENT_CONFIRM,
		TRANSFER_CONFIRM_AGREEMENT_CONFIRM_END,
		TRANSFER_CONFIRM_AGREEMENT,
		TRANSFER_CONFIRM,
		TRANSFER_CONFIRM_TUTORIAL_START,
		TRANSFER_CONFIRM_TUTORIAL,
		TRANSFER_CONFIRM_TUTORIAL_CONTINUE_START,
		TRANSFER_CONFIRM_TUTORIAL_CONTINUE,
		TRANSFER_CONFIRM_TUTORIAL_CONTINUE_END,
		TRANSFER_CONFIRM_TUTORIAL_END,
		TRANSFER_CONFIRM_END,

		DELETE_CACHE_START,
		DELETE_CACHE,
		DELETE_CACHE_CANCEL,
		DELETE_CACHE_END,

		DOWNLOAD_START,
		DOWNLOAD,
		DOWNLOAD_CONTINUE_START,
		DOWNLOAD_CONTINUE,
		DOWNLOAD_CONTINUE_END,
		DOWNLOAD_QUIT_START,
		DOWNLOAD_QUIT,
		DOWNLOAD_QUIT_END,
		DOWNLOAD_END,
		
		SETUP,

		TITLE_START,
		NETWORK_PLAYER_INFO,
		TITLE_ANIMATION_WAIT,

		TAP_WAIT_START,
		TAP_WAIT,
		TAP_WAIT_QUIT_START,
		TAP_WAIT_QUIT,
		TAP_WAIT_QUIT_END,
		TAP_WAIT_BATTLE_CONFIRM_START,
		TAP_WAIT_BATTLE_CONFIRM,
		TAP_WAIT_BATTLE_CONFIRM_END,
		TAP_WAIT_END,

		TRANSFER_START,
		TRANSFER,
		TRANSFER_OS_CONFIRM_START,
		TRANSFER_OS_CONFIRM,
		TRANSFER_OS_CONFIRM_END,
		TRANSFER_NOTICE_START,
		TRANSFER_NOTICE,
		TRANSFER_NOTICE_END,
		TRANSFER_END,

		SAVEDATA_CONTINUED_START,
		SAVEDATA_CONTINUED,
		SAVEDATA_CONTINUED_END,
		SAVEDATA_CHANGE_START,
		SAVEDATA_CHANGE,
		SAVEDATA_CHANGE_END,
		SAVEDATA_SELECT_START,
		SAVEDATA_SELECT,
		SAVEDATA_SELECT_END,

		END,

		NETWORK,
	}

	private eState m_eState = eState.NONE;					// 状態.
	/// <summary>
	/// Set only by SetNetworkState and read only by the NETWORK case. The previous state is where a
	/// WARNING_PREV result returns, and the next state is where any unhandled result continues.
	/// </summary>
	private eState m_ePrevState = eState.NONE;				// 前の状態.
	private eState m_eNextState = eState.NONE;				// 次の状態.

	/// <summary>
	/// SETUP continues to this state once loading is done. It stays NETWORK_PLAYER_INFO on the
	/// normal path, and the tutorial-resume branch switches it to
	/// TRANSFER_CONFIRM_TUTORIAL_CONTINUE.
	/// </summary>
	private eState m_eSetupNextState = eState.NETWORK_PLAYER_INFO;


	/// <summary>
	/// Return targets for the shared transfer flow. TRANSFER goes back to the previous target on
	/// cancel, and TRANSFER_END moves to the next target after success. From the title screen both
	/// are TAP_WAIT. From the transfer prompt they are TRANSFER_CONFIRM_AGREEMENT_CONFIRM_END and
	/// DOWNLOAD_START.
	/// </summary>
	private eState m_eTransferPrevState = eState.NONE;
	private eState m_eTransferNextState = eState.NONE;

	/// <summary>
	/// Filled by the callback passed to ResourceManager.GetDownLoadList and indexed by DOWNLOAD
	/// while it issues requests. It is set back to null at DOWNLOAD_END.
	/// </summary>
	private List<string> m_astrDownLoadList = null;

	/// <summary>
	/// A row index into the STAGE table, not a stage ID. SETUP finds it from the user's current
	/// stage, the debug arrows move it, and END reads column 0 of that row to get the ID back.
	/// </summary>
	private int m_iStageIndex = 0;

		/// <summary>
		/// Found once in Setup. The label update methods and OnDestroyCB search its children again
		/// on each call.
		/// </summary>
		private GameObject m_TitleDebugMenu = null;

	/// <summary>
	/// Exists only from RESTORE_START until RESTORE_END, and OnDestroyCB also destroys it.
	/// </summary>
	private InAppPurchaseRestore m_InAppPurchaseRestore = null;

	// -------------------------------------------------

	/** セットアップ.
	* @param args 引数。TITLEシーンでは無効.
	* @return 次のステートorシステム処理続行時はnull.
	*/
	public override IEnumerator Setup( Hashtable args )
	{
		// The scene must contain Anchor_Center with this exact child hierarchy. Each FindChild
		// result is dereferenced straight away, so a missing node stops Setup with an exception.
		m_TitleDebugMenu = GameObject.Find( "Anchor_Center" ).transform.FindChild( "TitleDebugMenu" ).gameObject;
		GameObject Label_StageID = m_TitleDebugMenu.transform.FindChild( "Label_StageID" ).gameObject;
		// Only the stage ID row is hidden. The handlers for its arrows are still registered below,
		// and the unit ID row keeps its current active state.
		NGUITools.SetActive( Label_StageID, false );
		GameObject Label_UnitID = m_TitleDebugMenu.transform.FindChild( "Label_UnitID" ).gameObject;
		UIButton button_stageid_left = Label_StageID.transform.FindChild( "Label_StageID_Left" ).GetComponent<UIButton>();
		UIButton button_stageid_right = Label_StageID.transform.FindChild( "Label_StageID_Right" ).GetComponent<UIButton>();
		// EventDelegate.Set replaces the button's onClick list rather than adding to it, so each
		// arrow ends up with exactly one handler.
		EventDelegate.Set( button_stageid_left.onClick, OnClickLabelStageIDLeft );
		EventDelegate.Set( button_stageid_right.onClick, OnClickLabelStageIDRight );
		UIButton button_unitid_left = Label_UnitID.transform.FindChild( "Label_UnitID_Left" ).GetComponent<UIButton>();
		UIButton button_unitid_right = Label_UnitID.transform.FindChild( "Label_UnitID_Right" ).GetComponent<UIButton>();
		EventDelegate.Set( button_unitid_left.onClick, OnClickLabelUnitIDLeft );
		EventDelegate.Set( button_unitid_right.onClick, OnClickLabelUnitIDRight );

		// BGMを再生.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( "bgmTitle", "bgm_title", SoundManager.VOLUME_DEFAULT, true, true );

		// The instance must exist before Initialize runs. Setup waits for Initialize to finish, so
		// Execute never sees START with the title UI half built.
		TitleGlobalInterface.CreateInstance( this );

		yield return StartCoroutine( TitleGlobalInterface.Instance.Initialize( this ) );

		m_eState = eState.START;

		// 終了.
		yield break;
	}

	/** メイン処理.
	* @param args 引数。TITLEシーンでは無効.
	* @return 次のステートorシステム処理続行時はnull.
	*/
	public override IEnumerator Execute( Hashtable args )
	{
		// Each pass of the loop handles one state and then waits a frame at the yield at the
		// bottom. Cases that wait on a started coroutine stretch a pass over several frames. The
		// loop ends only through yield break, after a transition is requested or detected.
		for( ;; )
		{
			// 遷移中.
			if( SceneManager.Instance.IsTransitioning() == true )
			{
				// 何もしない.
				yield break;
			}

			switch( m_eState )
			{
			case eState.START:
				m_eState = eState.NETWORK_MASTER_MANAGEMENT;
				break;

			case eState.NETWORK_MASTER_MANAGEMENT:

				// Master data is fetched only when the management update flag is set. A
				// WARNING_PREV result comes back to this same state, so the request is sent again.
				if( UserDataManager.GetManagement().m_bUpdate == true )
				{
					SetNetworkState( NetworkManager.eAPI.MASTER_MANAGEMENT, eState.NETWORK_MASTER_MANAGEMENT, eState.RESTORE_START );
				}
				else
				{
					m_eState = eState.RESTORE_START;
				}
				
				break;

			case eState.RESTORE_START:

				// The restore component is attached to this scene object and polled through IsEnd
				// in RESTORE each frame until it reports completion.
				m_InAppPurchaseRestore = this.gameObject.AddComponent<InAppPurchaseRestore>();

				m_InAppPurchaseRestore.Initialize();

				m_eState = eState.RESTORE;
				
				break;
				
			case eState.RESTORE:
				
				if( m_InAppPurchaseRestore.IsEnd() == false )
				{
					break;
				}
				
				m_eState = eState.RESTORE_END;
				
				break;
				
			case eState.RESTORE_END:
				
				UnityEngine.Object.Destroy( m_InAppPurchaseRestore );
				// Cleared so that later code does not hold on to a destroyed component.
				m_InAppPurchaseRestore = null;
				
				m_eState = eState.TRANSFER_CONFIRM_START;
				
				break;



			case eState.TRANSFER_CONFIRM_START:

				// The loading indicator starts here. The cleared-tutorial path leaves it shown
				// into DOWNLOAD_START, which hides it only when there are files to fetch.
				// Otherwise SETUP hides it.
				GlobalInterface.UINowLoading.NowLoadingStart();

				// A player who has cleared the tutorial skips every prompt and goes straight to
				// the resource check.
				if( UserDataManager.GetTutorial().m_bClear == true )
				{
					m_eState = eState.DOWNLOAD_START;
				}
				else
				{
					GlobalInterface.UINowLoading.NowLoadingEnd();

					// With no tutorial save and no recorded steps, the player is treated as new
					// and shown the agreement; any progress asks whether to resume the tutorial instead.
					if( TutorialSaveData.IsExist() == false && UserDataManager.GetTutorial().m_aStepList.Count <= 0 )
					{
						m_eState = eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM_START;
					}
					else
					{
						m_eState = eState.TRANSFER_CONFIRM_TUTORIAL_START;
					}
				}

				break;

			case eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM_START:

				// Waiting for the coroutine means the confirm dialog exists before the next state
				// starts polling its buttons.
				yield return StartCoroutine( TitleGlobalInterface.Instance.CreateGARRIREXAgreementConfirm() );

				m_eState = eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM;

				break;
				
			case eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM:
				
				// OK closes the dialog and starts a 0.5 second timer. The END state waits on
				// Utility.IsWaitForTime, so the next screen opens only after the close has had
				// time to play.
				if( TitleGlobalInterface.GARRIREXAgreementConfirm.IsClickOKButton() == true )
				{
					TitleGlobalInterface.GARRIREXAgreementConfirm.SetOut( false );
					
					m_eState = eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM_END;
					
					Utility.WaitForTime( 0.5f );
				}
				else if( TitleGlobalInterface.GARRIREXAgreementConfirm.IsClickAgreementButton() == true )
				{
					// The agreement URL comes from NetworkManager. Closing the web view returns to
					// the polling state without building the confirm dialog again, so that dialog
					// stays in place underneath.
					GlobalInterface.UIWebView.SetIn( SingletonMonoBehaviour<NetworkManager>.Instance.GetAgreementURL() );

					m_eState = eState.TRANSFER_CONFIRM_AGREEMENT;
				}
				
				break;
				
			case eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM_END:
				
				if( Utility.IsWaitForTime() == true )
				{
					break;
				}
				
				// A NEW save type skips the transfer prompt and goes directly to the tutorial. Any
				// other type shows the NORMAL transfer confirm dialog.
				if( UserDataManager.GetSave().m_Temp.m_eSaveDataType == Constant.eSaveDataType.NEW )
				{
					m_eState = eState.TRANSFER_CONFIRM_END;
				}
				else
				{
					yield return StartCoroutine( TitleGlobalInterface.Instance.CreateTransferConfirm( UITransferConfirm.eType.NORMAL ) );
					
					m_eState = eState.TRANSFER_CONFIRM;
				}
				
				break;
				
			case eState.TRANSFER_CONFIRM_AGREEMENT:
				
				if( GlobalInterface.UIWebView.IsClickCloseButton() == true )
				{
					GlobalInterface.UIWebView.SetOut( false );
					
					m_eState = eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM;
				}
				
				break;

			case eState.TRANSFER_CONFIRM:
				
				// Cancelling the transfer input returns to TRANSFER_CONFIRM_AGREEMENT_CONFIRM_END,
				// which checks the save type again and rebuilds this dialog. A finished transfer
				// continues to the download check instead of the tutorial.
				if( TitleGlobalInterface.TransferConfirm.IsClickTransferButton() == true )
				{
					TitleGlobalInterface.TransferConfirm.SetOut( false );
					
					m_eTransferPrevState = eState.TRANSFER_CONFIRM_AGREEMENT_CONFIRM_END;
					m_eTransferNextState = eState.DOWNLOAD_START;
					m_eState = eState.TRANSFER_START;
				}
				else if( TitleGlobalInterface.TransferConfirm.IsClickNewGameButton() == true )
				{
					TitleGlobalInterface.TransferConfirm.SetOut( false );
					
					m_eState = eState.TRANSFER_CONFIRM_END;
				}
				
				break;

			case eState.TRANSFER_CONFIRM_TUTORIAL_START:
				
				yield return StartCoroutine( TitleGlobalInterface.Instance.CreateTransferConfirm( UITransferConfirm.eType.CONTINUE ) );
				
				m_eState = eState.TRANSFER_CONFIRM_TUTORIAL;
				
				break;

			case eState.TRANSFER_CONFIRM_TUTORIAL:
				
				// Continue resumes the saved tutorial. New game deletes the tutorial save first
				// and then starts the tutorial from the beginning.
				if( TitleGlobalInterface.TransferConfirm.IsClickContinuationButton() == true )
				{
					TitleGlobalInterface.TransferConfirm.SetOut( false );
					
					m_eState = eState.TRANSFER_CONFIRM_TUTORIAL_CONTINUE_START;
				}
				else if( TitleGlobalInterface.TransferConfirm.IsClickNewGameButton() == true )
				{
					TutorialSaveData.Delete();

					TitleGlobalInterface.TransferConfirm.SetOut( false );

					m_eState = eState.TRANSFER_CONFIRM_END;
				}
				
				break;
				
			case eState.TRANSFER_CONFIRM_TUTORIAL_CONTINUE_START:

				// Sending SETUP to the resume logic keeps this path off the player-info fetch.
				// Unlike DOWNLOAD_START, this call passes true and goes to DOWNLOAD without
				// clearing resources or hiding the loading indicator.
				m_eSetupNextState = eState.TRANSFER_CONFIRM_TUTORIAL_CONTINUE;

				// ダウンロードするリソースのリストを取得.
				yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.GetDownLoadList( (List<string> ret)=>{ m_astrDownLoadList = ret; }, true ) );

				// An empty list means there is nothing to fetch, so loading starts at once.
				if( m_astrDownLoadList.Count <= 0 )
				{
					// ダウンロードなし.
					m_eState = eState.SETUP;
				}
				else
				{
					// ダウンロードへ.
					m_eState = eState.DOWNLOAD;
				}

				break;

			case eState.TRANSFER_CONFIRM_TUTORIAL_CONTINUE:

				{
					// The tutorial manager must be created and initialized before the save is
					// loaded, because the step loop below registers characters with it.
					TutorialManager.CreateInstance();
					
					yield return StartCoroutine( TutorialManager.Instance.Initialize() );
					
					// データロード.			
					TutorialSaveData.Load();
					List<UserDataStructures.Tutorial.Step> list = UserDataManager.GetTutorial().m_aStepList;
					int step = 0;
					// Finds the highest cleared step and rebuilds the characters granted along the
					// way. Each cleared step with a positive character ID adds that character to
					// the tutorial manager and to user data. It also fills support slot 2 of the
					// selected team if that slot is empty. Example: cleared steps 1, 3 (character
					// 12) and 5 give step 5, and character 12 is added and placed in slot 2 if it
					// was 0.
					foreach( UserDataStructures.Tutorial.Step s in list )
					{
						if( s.m_bClear == true )
						{
							step = Mathf.Max( s.m_iStep, step );
							if( s.m_iCharacterID > 0 )
							{ 
								UserDataStructures.Character chara = new UserDataStructures.Character();
								chara.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( s.m_iCharacterID );
								
								TutorialManager.Instance.AddDrawingCharacter( s.m_iStep, chara );

								UserDataManager.AddCharacter( chara );

								UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
								if( team.m_aiSupportCharacterID[2] <= 0 )
								{
									team.m_aiSupportCharacterID[2] = chara.m_Character.charaID;
								}
							}
						}
					}

					SceneManager.eScene scene = SceneManager.eScene.Invalid;
					// Reaching the step just before BATTLE_FLAG, or BATTLE_FLAG itself, skips the
					// script to RESULT_STEP and resumes in Battle. Any other step skips to the
					// step's flag and advances one command. That command list's scene is used when
					// it is valid, and otherwise the scene returned by SkipFromFlag is used.
					if( step == ( TutorialScriptParser.BATTLE_FLAG - 1 ) )
					{
						TutorialManager.ScriptParser.SkipFromStep( TutorialScriptParser.RESULT_STEP );
						scene = SceneManager.eScene.Battle;
					}
					else if( step == TutorialScriptParser.BATTLE_FLAG )
					{	
							// バトルは再戦.
							scene = TutorialManager.ScriptParser.SkipFromStep( TutorialScriptParser.RESULT_STEP );
							scene = SceneManager.eScene.Battle;
					}
					else
					{
						scene = TutorialManager.ScriptParser.SkipFromFlag( step );
						TutorialManager.ScriptParser.Next( false );
						scene = ( TutorialManager.ScriptParser.GetCommandList().GetScene() != SceneManager.eScene.Invalid ) ? TutorialManager.ScriptParser.GetCommandList().GetScene() : scene ;
					}
					
					// A valid scene leaves the title screen at once. Invalid falls through
					// TRANSFER_CONFIRM_TUTORIAL_CONTINUE_END into TRANSFER_CONFIRM_END, which
					// loads the Tutorial scene, so this branch always leaves the title screen.
					if( scene != SceneManager.eScene.Invalid )
					{
						SceneManager.Instance.RequestTransition( scene );
						yield break;
					}

					m_eState = eState.TRANSFER_CONFIRM_TUTORIAL_CONTINUE_END;

				}
				break;

			case eState.TRANSFER_CONFIRM_TUTORIAL_CONTINUE_END:

				m_eState = eState.TRANSFER_CONFIRM_END;

				break;
				
			case eState.TRANSFER_CONFIRM_END:
				
				// チュートリアルへ.
				SceneManager.Instance.RequestTransition( SceneManager.eScene.Tutorial );
				// Execute ends here, and the scene manager carries out the requested transition.
				yield break;



			case eState.DOWNLOAD_START:

				// ダウンロードスキップ.
				if( ApplicationSettings.Resource.m_LoadResources == true )
				{
					// When the resource settings flag is set, the download list is never fetched
					// and loading starts directly.
					m_eState = eState.SETUP;
				}
				else
				{
					// ダウンロードするリソースのリストを取得.
					yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.GetDownLoadList( (List<string> ret)=>{ m_astrDownLoadList = ret; }, false ) );

					if( m_astrDownLoadList.Count <= 0 )
					{
						// ダウンロードなし.
						m_eState = eState.SETUP;
					}
					else
					{
						// ダウンロードへ.
						
						// リソース破棄.
						SingletonMonoBehaviour<ResourceManager>.Instance.AllClear();
						
						// The loading indicator is hidden so the download UI can show.
						// DOWNLOAD_END starts it again.
						GlobalInterface.UINowLoading.NowLoadingEnd();
						
						m_eState = eState.DOWNLOAD;
					}
				}
				break;

			case eState.DOWNLOAD:

				// The download UI is built on each entry, including retries that pass through
				// DOWNLOAD_START again.
				yield return StartCoroutine( TitleGlobalInterface.Instance.CreateDownLoad() );

				// ダウンロード.
				int filenum = m_astrDownLoadList.Count;

				// Keeps at most 5 requests in flight by NetworkManager's request count. Each frame
				// it issues 5 minus the current count. Example: 12 files with 2 pending gives 3
				// new requests, index 3 and progress 0.25. Progress counts requests issued, not
				// completed, and filenum is never 0 here because both entry paths check Count
				// first.
				int index = 0;
				List<NetworkElement_resource> resourceList = new List<NetworkElement_resource>();
				for(;; )
				{
					if( index < filenum )
					{
						if( SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestCount() < 5 )
						{
							// ダウンロード開始.
							int post = 5 - SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestCount();
							for( int i = 0 ; i < post ; ++i )
							{
								// Each request is a component on NetworkManager's object. It is
								// kept in resourceList so its success can be checked after the
								// loop.
								NetworkElement_resource pack = SingletonMonoBehaviour<NetworkManager>.Instance.gameObject.AddComponent<NetworkElement_resource>();
								pack.SetURL( m_astrDownLoadList[ index ] );		
								SingletonMonoBehaviour<NetworkManager>.Instance.Request( pack, null );
								resourceList.Add( pack );
								
								index++;
								
								// Stops issuing at the end of the list even if free slots remain.
								if( index >= filenum )
								{
									break;
								}
							}
						}
					}
					else
					{
						// Once every file has been issued, the loop waits for NetworkManager to
						// report all requests finished.
						if( SingletonMonoBehaviour<NetworkManager>.Instance.IsEnd() == true )
						{
							break;
						}
					}

					float progress = (float)index / (float)filenum;

					TitleGlobalInterface.DownLoad.SetProgress( progress );
					
					yield return null;
				}

				TitleGlobalInterface.DownLoad.SetOut( false );

				// A single failed request sends the player to the retry prompt. Full success sets
				// the management update flag that NETWORK_MASTER_MANAGEMENT reads.
				if( resourceList.FindIndex( (NetworkElement_resource resource )=>{ return ( resource.IsSuccess() == false ); } ) >= 0 )
				{
					m_eState = eState.DOWNLOAD_CONTINUE_START;
				}
				else
				{
					UserDataManager.GetManagement().m_bUpdate = true;
					m_eState = eState.DOWNLOAD_END;
				}

				break;

			case eState.DOWNLOAD_CONTINUE_START:

				// Waits for any running Utility timer, such as the 0.5 second one started when No
				// was pressed on the quit prompt.
				if( Utility.IsWaitForTime() == true )
				{
					break;
				}

				// ロードに失敗しました。リソースのダウンロードを継続しますか.
				GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
				GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( 9908 ), UIManager.GetDialogContainMessage( 9800 ) );
				GlobalInterface.UIDialogConfirm.SetIn( false );
				
				m_eState = eState.DOWNLOAD_CONTINUE;

				break;

			case eState.DOWNLOAD_CONTINUE:

				// Yes goes back through DOWNLOAD_START, which fetches the list again instead of
				// reusing the old one.
				if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					m_eState = eState.DOWNLOAD_CONTINUE_END;
				}
				else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
				{
					// No closes the retry prompt and opens the quit prompt after 0.5 seconds. No
					// on the quit prompt returns here, so the player moves between the two prompts
					// until choosing to retry or to quit.
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					Utility.WaitForTime( 0.5f );

					m_eState = eState.DOWNLOAD_QUIT_START;
				}

				break;

			case eState.DOWNLOAD_CONTINUE_END:

				m_eState = eState.DOWNLOAD_START;

				break;

			case eState.DOWNLOAD_QUIT_START:

				if( Utility.IsWaitForTime() == true )
				{
					break;
				}

				// リソースのダウンロードを終了します。ゲームを中断。
				GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
				GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( 9908 ), UIManager.GetDialogContainMessage( 9801 ) );
				GlobalInterface.UIDialogConfirm.SetIn( false );

				m_eState = eState.DOWNLOAD_QUIT;

				break;
				
			case eState.DOWNLOAD_QUIT:

				if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					m_eState = eState.DOWNLOAD_QUIT_END;
				}
				else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );

					Utility.WaitForTime( 0.5f );

					m_eState = eState.DOWNLOAD_CONTINUE_START;
				}

				break;

			case eState.DOWNLOAD_QUIT_END:

				// Application.Quit has no effect in the Unity editor, so the machine stays in this
				// state there.
				Application.Quit();

				break;
			
			case eState.DOWNLOAD_END:

				// The list is released, and the loading indicator is shown again for SETUP, which
				// hides it when done.
				m_astrDownLoadList = null;

				m_eState = eState.SETUP;
				
				GlobalInterface.UINowLoading.NowLoadingStart();

				break;



				
			// The steps yield a frame between each other to spread the loading work. Parameters
			// load before user data is initialized, and the stage lookup below needs both.
			case eState.SETUP:

				// ダウンロードリストを破棄.
				SingletonMonoBehaviour<ResourceManager>.Instance.DeletePackList();
				yield return null;

				// サウンドの読み込み.
				SingletonMonoBehaviour<SoundManager>.Instance.AddDefaultCueSheet();
				yield return null;
				
				// パラメータの読み込み.
				SingletonMonoBehaviour<ParameterManager>.Instance.Load();
				yield return null;
			
				// ユーザーデータをセットアップ.
				SingletonMonoBehaviour<UserDataManager>.Instance.Initialize();
				yield return null;
				
				// ステージIDを取得.
				m_iStageIndex = SingletonMonoBehaviour<ParameterManager>.Instance.FindRowString( ParameterManager.eTable.STAGE, 0, UserDataManager.GetUser().m_Stage.m_Stage.StageID.ToString() );

				yield return null;

				GlobalInterface.UINowLoading.NowLoadingEnd();

				// Managementで通信等に分岐
				m_eState = m_eSetupNextState;
				
				break;


				
				
			case eState.NETWORK_PLAYER_INFO:
				
				// 通信へ.
				
				// 常駐アセット読み込み.
				SingletonMonoBehaviour<CacheManager>.Instance.LoadResidentAssetBundle();
				yield return null;
				
				// プレイヤー情報取得.
				SetNetworkState( NetworkManager.eAPI.PLAYER_INFO, eState.NETWORK_PLAYER_INFO, eState.TITLE_START );

				break;


				
				

			case eState.TITLE_START:
				
				// The banner is created before the title slides in, so TAP_WAIT can poll it.
				yield return StartCoroutine( TitleGlobalInterface.Instance.CreateAdMobBanner() );

				TitleGlobalInterface.Title.SetIn( false );
			
				m_eState = eState.TITLE_ANIMATION_WAIT;
				
				break;
				
				
			case eState.TITLE_ANIMATION_WAIT:
				
				// タイトルの指でタップ待ちのアニメ終了待ち.
				if( TitleGlobalInterface.Title.IsTaptoStartFinished() == false )
				{
					break;
				}
			
				m_eState = eState.TAP_WAIT_START;
			
				break;



			case eState.TAP_WAIT_START:

				// タイトルステート設定.
				TitleGlobalInterface.Title.SetVersion( SingletonMonoBehaviour<ParameterManager>.Instance.GetVersion() );
				TitleGlobalInterface.Title.SetUserID( UserDataManager.GetUser().m_lUniqueID.ToString() );
				TitleGlobalInterface.Title.SetEnableTap( true );

				// タップ.
				m_eState = eState.TAP_WAIT;
				
				break;
				
				
				
			case eState.TAP_WAIT:

				// The checks run in order of priority (transfer, cache, banner, Escape, then tap),
				// and only one is handled each frame. A transfer started from here returns to
				// TAP_WAIT whether it is cancelled or finished.
				if( TitleGlobalInterface.Title.IsClickTransferButton() == true )
				{
					m_eTransferPrevState = eState.TAP_WAIT;
					m_eTransferNextState = eState.TAP_WAIT;
					m_eState = eState.TRANSFER_START;
				}
				else if( TitleGlobalInterface.Title.IsClickCacheButton() == true )
				{
					// キャッシュ破棄へ.
					m_eState = eState.DELETE_CACHE_START;
				}
				else if( TitleGlobalInterface.AdmobBanner.IsClickBannerButton() == true )
				{
					// Opening the banner link keeps the machine in TAP_WAIT.
					Application.OpenURL( TitleGlobalInterface.AdmobBanner.GetLinkURL() );
				}
				else if( Input.GetKeyDown( KeyCode.Escape ) == true )
				{
					// ゲーム終了へ.
					m_eState = eState.TAP_WAIT_QUIT_START;
				}
				else if( TitleGlobalInterface.Title.IsTap() == true )
				{
					// タップされたらゲーム開始.
					
					// SE再生.
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "SE", "se001", false, 1.0f );
					
					m_eState = eState.TAP_WAIT_BATTLE_CONFIRM_START;
				}

				break;

			case eState.TAP_WAIT_QUIT_START:

				// 終了確認ダイアログ表示.
				GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
				GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( 9944 ), UIManager.GetDialogContainMessage( 9801 ) );
				GlobalInterface.UIDialogConfirm.SetIn( false );

				m_eState = eState.TAP_WAIT_QUIT;

				break;

			case eState.TAP_WAIT_QUIT:

				if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					m_eState = eState.TAP_WAIT_QUIT_END;
				}
				else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					// No returns to TAP_WAIT directly, so the version and user ID are not set
					// again.
					m_eState = eState.TAP_WAIT;
				}

				break;

			case eState.TAP_WAIT_QUIT_END:

				Application.Quit();

				break;






			case eState.TAP_WAIT_BATTLE_CONFIRM_START:

				// With no battle save the player goes on to END. With a battle save the player is
				// asked whether to continue, and No deletes the save. END then loads Battle if the
				// save still exists and SelectStage if not.
				if( BattleSaveData.IsExist() == false )
				{
					m_eState = eState.TAP_WAIT_END;
				}
				else
				{
					// コンテニュー確認へ.
					GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
					GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 51001 ) );
					GlobalInterface.UIDialogConfirm.SetIn( false );
					
					m_eState = eState.TAP_WAIT_BATTLE_CONFIRM;
				}

				break;
				
			case eState.TAP_WAIT_BATTLE_CONFIRM:
				
				// Yes keeps the battle save. The dialog is closed in TAP_WAIT_BATTLE_CONFIRM_END
				// for both answers.
				if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
				{
					m_eState = eState.TAP_WAIT_BATTLE_CONFIRM_END;
				}
				else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
				{
					BattleSaveData.Delete();
					
					m_eState = eState.TAP_WAIT_BATTLE_CONFIRM_END;
				}
				
				break;
				
			case eState.TAP_WAIT_BATTLE_CONFIRM_END:

				GlobalInterface.UIDialogConfirm.SetOut( false );
				
				m_eState = eState.TAP_WAIT_END;
				
				break;


			
			case eState.TAP_WAIT_END:
				
				m_eState = eState.END;
				
				break;
				
			
								
			case eState.TRANSFER_START:
				
				// The input dialog is built before TRANSFER polls its buttons.
				yield return StartCoroutine( TitleGlobalInterface.Instance.CreateTransferInput() );

				m_eState = eState.TRANSFER;

				break;

			case eState.TRANSFER:

				if( TitleGlobalInterface.TransferInput.IsClickCancelButton() == true )
				{
					TitleGlobalInterface.TransferInput.SetOut( false );
					
					m_eState = m_eTransferPrevState;
				}
				else if( TitleGlobalInterface.TransferInput.IsClickSendButton() == true )
				{
					// TryParse writes 0 into the transfer ID when the text is not a number, and
					// the code is copied as text. A failed TRANSFER_INPUT returns to TRANSFER with
					// the input still shown.
					long.TryParse( TitleGlobalInterface.TransferInput.GetUserID(), out UserDataManager.GetTransfer().m_lUniqueID );
					UserDataManager.GetTransfer().m_strCode = TitleGlobalInterface.TransferInput.GetCode();
					SetNetworkState( NetworkManager.eAPI.TRANSFER_INPUT, eState.TRANSFER, eState.TRANSFER_OS_CONFIRM_START );
				}
				
				break;

			case eState.TRANSFER_OS_CONFIRM_START:
				
				// Closes the input and picks the confirmation message by comparing the transfer
				// source's platform with the current platform.
				TitleGlobalInterface.TransferInput.SetOut( false );
				
				GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
				
				if( UserDataManager.GetTransfer().m_ePlatform == Utility.GetPlatform() )
				{
					GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( 2004 ) );
				}
				else
				{
					// プラットフォームが異なる旨のメッセージ.
					GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( 2005 ) );
				}
				
				GlobalInterface.UIDialogConfirm.SetIn( false );
				
				m_eState = eState.TRANSFER_OS_CONFIRM;
				
				break;

			case eState.TRANSFER_OS_CONFIRM:

				// No rebuilds the transfer input. Yes sends TRANSFER_EXECUTE, and a failure there
				// also returns to TRANSFER_START.
				if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					m_eState = eState.TRANSFER_START;
				}
				else if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					SetNetworkState( NetworkManager.eAPI.TRANSFER_EXECUTE, eState.TRANSFER_START, eState.TRANSFER_OS_CONFIRM_END );
				}
				
				break;
				
			case eState.TRANSFER_OS_CONFIRM_END:

				// For eFirst values 0 through 13, calls IsFirst and then SaveFirstDialogData. The
				// bound is the literal 14.
				for( int f = 0 ; f < 14 ; ++f )
				{
					UserDataManager.GetSave().IsFirst( ( UserDataStructures.Save.eFirst )f );
					SingletonMonoBehaviour<UserDataManager>.Instance.SaveFirstDialogData( ( UserDataStructures.Save.eFirst )f );
				}
				
				m_eState = eState.TRANSFER_NOTICE_START;
				
				break;

			case eState.TRANSFER_NOTICE_START:

				TitleGlobalInterface.TransferInput.SetOut( false );

				// 引き継ぎ完了ダイアログ表示.
				GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.OK );
				GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( 2006 ) );
				GlobalInterface.UIDialogConfirm.SetIn( false );
				
				m_eState = eState.TRANSFER_NOTICE;
				
				break;
				
			case eState.TRANSFER_NOTICE:
				
				if( GlobalInterface.UIDialogConfirm.IsClickOKButton() == true )
				{
					GlobalInterface.UIDialogConfirm.SetOut( false );
					
					m_eState = eState.TRANSFER_NOTICE_END;
				}
				
				break;
				
			case eState.TRANSFER_NOTICE_END:
				
				m_eState = eState.TRANSFER_END;
				
				break;
				
			case eState.TRANSFER_END:
				
				// Local battle, mission and tutorial saves are cleared before returning to
				// whichever flow opened the transfer.
				DeleteSaveData();
				
				m_eState = m_eTransferNextState;
				
				break;





			case eState.DELETE_CACHE_START:

				GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
				GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 3000 ) );
				GlobalInterface.UIDialogConfirm.SetIn( false );
				
				m_eState = eState.DELETE_CACHE;
				
				break;
				
			case eState.DELETE_CACHE:
				
				// Yes removes the resource path and reloads the title scene. No closes the dialog
				// and returns to TAP_WAIT.
				if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
				{
					m_eState = eState.DELETE_CACHE_END;
				}
			
				if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
				{
					m_eState = eState.DELETE_CACHE_CANCEL;
				}

				break;
				
			case eState.DELETE_CACHE_CANCEL:

				GlobalInterface.UIDialogConfirm.SetOut( false );

				m_eState = eState.TAP_WAIT;
				
				break;

			case eState.DELETE_CACHE_END:
				
				GlobalInterface.UIDialogConfirm.SetOut( false );

				SingletonMonoBehaviour<ResourceManager>.Instance.DeleteResourcePath();
				
				// Reloads this same scene. On the next pass, the check at the top of the loop sees
				// the transition and ends Execute.
				SceneManager.Instance.RequestTransition( SceneManager.eScene.Title );

				break;

				



			// Reached only from the NETWORK result THE_DATA_SELECTED_BY_THE_USER.
			case eState.SAVEDATA_CONTINUED_START:

				yield return StartCoroutine( TitleGlobalInterface.Instance.CreateBackUpIDConfirm() );
				
				m_eState = eState.SAVEDATA_CONTINUED;

				break;

			case eState.SAVEDATA_CONTINUED:

				// Button A sends BACKUPID and button B sends UUID with SAVEDATA_CONTINUED. A
				// failed request returns here with the dialog still open.
				if( TitleGlobalInterface.BackUpIDConfirm.IsClickAButton() == true )
				{
					UserDataManager.GetSave().m_Temp.m_eSaveDataType = Constant.eSaveDataType.BACKUPID;
					SetNetworkState( NetworkManager.eAPI.SAVEDATA_CONTINUED, eState.SAVEDATA_CONTINUED, eState.SAVEDATA_CONTINUED_END );
				}
				else if( TitleGlobalInterface.BackUpIDConfirm.IsClickBButton() == true )
				{
					UserDataManager.GetSave().m_Temp.m_eSaveDataType = Constant.eSaveDataType.UUID;
					SetNetworkState( NetworkManager.eAPI.SAVEDATA_CONTINUED, eState.SAVEDATA_CONTINUED, eState.SAVEDATA_CONTINUED_END );
				}
				
				break;

			case eState.SAVEDATA_CONTINUED_END:

				TitleGlobalInterface.BackUpIDConfirm.SetOut( false );

				// Local saves are deleted and the flow restarts from START, which runs the master
				// data check and purchase restore again.
				DeleteSaveData();

				m_eState = eState.START;

				break;


				
			// Reached only from the NETWORK result CHANGE_NOTIFICATION_OF_BACKUPID. The OK dialog
			// stays open during the request and closes in SAVEDATA_CHANGE_END.
			case eState.SAVEDATA_CHANGE_START:
				
				GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.OK );
				GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogContainMessage( 9942 ), UIManager.GetDialogContainMessage( 52 ) );
				GlobalInterface.UIDialogConfirm.SetIn( false );
				
				m_eState = eState.SAVEDATA_CHANGE;
				
				break;
				
			case eState.SAVEDATA_CHANGE:
				
				if( GlobalInterface.UIDialogConfirm.IsClickOKButton() == true )
				{
					SetNetworkState( NetworkManager.eAPI.SAVEDATA_CHANGE, eState.SAVEDATA_CHANGE, eState.SAVEDATA_CHANGE_END );
				}
				
				break;
				
			case eState.SAVEDATA_CHANGE_END:
				
				GlobalInterface.UIDialogConfirm.SetOut( false );

				DeleteSaveData();
				
				m_eState = eState.START;
				
				break;




				
			// Reached from CONTINUED_OF_NEW_PLAY_AFTER_RECOVERY and reuses the CONTINUE transfer
			// dialog. A failed request returns to SAVEDATA_SELECT_START, which builds the dialog
			// again.
			case eState.SAVEDATA_SELECT_START:
				
				yield return StartCoroutine( TitleGlobalInterface.Instance.CreateTransferConfirm( UITransferConfirm.eType.CONTINUE ) );
				
				m_eState = eState.SAVEDATA_SELECT;
				
				break;
				
			case eState.SAVEDATA_SELECT:
				
				// Continue sends BACKUPID and new game sends NEW. Both go through the same
				// SAVEDATA_SELECT request.
				if( TitleGlobalInterface.TransferConfirm.IsClickContinuationButton() == true )
				{
					TitleGlobalInterface.TransferConfirm.SetOut( false );
					
					UserDataManager.GetSave().m_Temp.m_eSaveDataType = Constant.eSaveDataType.BACKUPID;
					SetNetworkState( NetworkManager.eAPI.SAVEDATA_SELECT, eState.SAVEDATA_SELECT_START, eState.SAVEDATA_SELECT_END );
				}
				else if( TitleGlobalInterface.TransferConfirm.IsClickNewGameButton() == true )
				{
					TitleGlobalInterface.TransferConfirm.SetOut( false );

					UserDataManager.GetSave().m_Temp.m_eSaveDataType = Constant.eSaveDataType.NEW;
					SetNetworkState( NetworkManager.eAPI.SAVEDATA_SELECT, eState.SAVEDATA_SELECT_START, eState.SAVEDATA_SELECT_END );
				}
				
				break;
				
			case eState.SAVEDATA_SELECT_END:
				
				DeleteSaveData();
				
				m_eState = eState.START;
				
				break;




				
			case eState.END:
				
				// ステージデータ作成.
				UserDataStructures.User user = UserDataManager.GetUser();

				{
					// Column 0 of STAGE row m_iStageIndex gives the stage ID. By default that row
					// is the user's own stage, and the debug arrows may have moved it.
					int id = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.STAGE, 0, m_iStageIndex );

					user.m_Stage = UserDataManager.GetStageFromStageID( id );
				}
				
				// 通信非対応なら、キャラクターリストとチームを作成.
				if( SingletonMonoBehaviour<NetworkManager>.Instance.IsEnable() == false )
				{
					// キャラクターリスト作成.
					UserDataManager.GetCharacterList( true );
					
					// ユニットリスト作成.
					int id = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.UNIT, 0, user.m_iSelectedUnitID );
					ParameterStructures.Unit unit = new ParameterStructures.Unit();
					unit.InitializeFromUnitID( id );
					
					// Slot 0 holds the leader and slots 1 to 5 hold support_chara_ID[0..4], and
					// IDs of 0 or less are skipped. Example: leader 3 with supports {5, 0, 7, 0,
					// 0} adds characters 3, 5 and 7.
					for( int i = 0 ; i < 6 ; ++i )
					{
						UserDataStructures.Character chara = new UserDataStructures.Character();
						
						if( i == 0 )
						{
							if( unit.leader_chara_ID <= 0 )
							{
								continue;
							}
							
							chara.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( unit.leader_chara_ID );
						}
						else
						{
							if( unit.support_chara_ID[ i - 1 ] <= 0 )
							{
								continue;
							}
							
							chara.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( unit.support_chara_ID[ i - 1 ] );
						}

						UserDataManager.AddCharacter( chara );
					}
					
					// チームにテストユニットをセット.
					UserDataStructures.Team[] team = UserDataManager.GetTeamList();
					// Every team gets the same leader and supports. Support IDs are read up to the
					// team's support array length, and each character found records the team's
					// unique ID in m_alTeamID.
					for( int i = 0 ; i < team.Length ; ++i )
					{
						team[ i ].m_iLeaderCharacterID = unit.leader_chara_ID;
						UserDataStructures.Character leader = UserDataManager.GetCharacter( team[ i ].m_iLeaderCharacterID );
						if( leader != null )
						{
							leader.m_alTeamID.Add( team[ i ].m_lUniqueID );
						}

						for( int j = 0 ; j < team[ i ].m_aiSupportCharacterID.Length ; ++j )
						{
							team[ i ].m_aiSupportCharacterID[ j ] = unit.support_chara_ID[ j ];
							
							UserDataStructures.Character support = UserDataManager.GetCharacter( team[ i ].m_aiSupportCharacterID[ j ] );
							if( support != null )
							{
								support.m_alTeamID.Add( team[ i ].m_lUniqueID );
							}
						}
					}
				}


				
				// Mission progress is loaded before leaving for either Battle or SelectStage.
				MissionSaveData.Load();

				// バトルセーブデータがあれば、バトルへ.
				if( BattleSaveData.IsExist() == true )
				{
					SceneManager.Instance.RequestTransition( SceneManager.eScene.Battle );
				}
				else
				{
						// ステージ選択へ.
						SceneManager.Instance.RequestTransition( SceneManager.eScene.SelectStage );
				}
				
				yield break;
				
				
				
			// サーバーアクセス.
			case eState.NETWORK:

				// The request is created on the first frame in this state from the API stored by
				// SetNetworkState and then polled each frame.
				if( m_NetworkRequest == null )
				{
					m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( m_eAPI );
				}

				if( m_NetworkRequest.IsEnd() == true )
				{
					// WARNING_PREV returns to the failure state and RETURN_TITLE reloads the
					// title. Three results move to the save-data flows, and any other result
					// continues to the success state.
					switch( m_NetworkRequest.GetResult() )
					{
					case NetworkRequest.eResult.WARNING_PREV:

						// APIによっては続行不可能.
						m_eState = m_ePrevState;
						break;
						
					case NetworkRequest.eResult.RETURN_TITLE:

						// タイトルへ.
						SceneManager.Instance.RequestTransition( SceneManager.eScene.Title );
						yield break;


					case NetworkRequest.eResult.THE_DATA_SELECTED_BY_THE_USER:

						m_eState = eState.SAVEDATA_CONTINUED_START;

						break;

					case NetworkRequest.eResult.CHANGE_NOTIFICATION_OF_BACKUPID:

						m_eState = eState.SAVEDATA_CHANGE_START;

						break;


						
					case NetworkRequest.eResult.CONTINUED_OF_NEW_PLAY_AFTER_RECOVERY:

						m_eState = eState.SAVEDATA_SELECT_START;
						
						break;

					default:

						// 次へ.
						m_eState = m_eNextState;
						break;
					}

					// リクエスト破棄.
					Destroy( m_NetworkRequest );
					m_NetworkRequest = null;
				}
				else
				{
				}
				
				break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Removes the local battle, mission and tutorial saves. It is used after a transfer and at the
	/// end of each save-data flow.
	/// </summary>
	private void DeleteSaveData()
	{
		BattleSaveData.Delete();
		MissionSaveData.Delete();
		TutorialSaveData.Delete();
	}

	/// <summary>
	/// Wraps around. With 20 stage rows, moving left from row 0 gives row 19.
	/// </summary>
	private void OnClickLabelStageIDLeft()
	{
		m_iStageIndex--;
		if( m_iStageIndex < 0 )
		{
			m_iStageIndex = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.STAGE ) - 1;
		}
		
		UpdateLabelStageID();
	}

	private void OnClickLabelStageIDRight()
	{
		// Wraps around. With 20 rows, moving right from row 19 gives row 0.
		m_iStageIndex++;
		if( m_iStageIndex > ( SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.STAGE ) - 1 ) )
		{
			m_iStageIndex = 0;
		}
		
		UpdateLabelStageID();
	}

	private void OnClickLabelUnitIDLeft()
	{
		// Changes the user's selected unit row directly, and END's offline path reads that row.
		UserDataStructures.User user = UserDataManager.GetUser();

		user.m_iSelectedUnitID--;
		if( user.m_iSelectedUnitID < 0 )
		{
			user.m_iSelectedUnitID = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.UNIT ) - 1;
		}
		
		UpdateLabelUnitID();
	}

	private void OnClickLabelUnitIDRight()
	{	
		UserDataStructures.User user = UserDataManager.GetUser();

		user.m_iSelectedUnitID++;
		if( user.m_iSelectedUnitID > ( SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.UNIT ) - 1 ) )
		{
			user.m_iSelectedUnitID = 0;
		}

		UpdateLabelUnitID();
	}

	private void UpdateLabelStageID()
	{
		// Converts the row index to an ID through column 0 and pads it to three digits. Example: 7
		// shows as "007", while 1234 shows as "1234".
		GameObject Label_StageID = m_TitleDebugMenu.transform.FindChild( "Label_StageID" ).gameObject;
		UILabel label_id_value = Label_StageID.transform.FindChild( "Label_StageID_Value" ).gameObject.GetComponent<UILabel>();
		int id = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.STAGE, 0, m_iStageIndex );
		string idstr = string.Format( "{0:000}", id );
		label_id_value.text = idstr;
	}

	private void UpdateLabelUnitID()
	{
		UserDataStructures.User user = UserDataManager.GetUser();

		GameObject Label_UnitID = m_TitleDebugMenu.transform.FindChild( "Label_UnitID" ).gameObject;
		UILabel label_id_value = Label_UnitID.transform.FindChild( "Label_UnitID_Value" ).gameObject.GetComponent<UILabel>();
		// Reads the user's selected unit row in the UNIT table and shows that unit's ID padded to
		// three digits.
		int id = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.UNIT, 0, user.m_iSelectedUnitID );
		string idstr = string.Format( "{0:000}", id );
		label_id_value.text = idstr;
	}

	/** サーバーアクセス設定.
	* @param api 設定するAPI.
	* @param prev 失敗時のシーンステート.
	* @param next 成功時のシーンステート.
	*/
	private void SetNetworkState( NetworkManager.eAPI api, eState prev, eState next )
	{
		// Does not create the request itself. NETWORK creates one only when the request field is
		// null, which is the case after each finished request is destroyed.
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}
	
	/** 遷移通知.
	* @param next 次に遷移するシーン.
	* @return Jobの戻り値.
	*/
	public override IEnumerator OnTransitionCB( SceneManager.eScene next )
	{
		// Runs the base transition first, then checks each frame until the resident asset bundle
		// reports it has loaded.
		yield return StartCoroutine( base.OnTransitionCB( next ) );
		
		// 常駐アセットの読み込み終了待ち.
		for( ;; )
		{
			if( SingletonMonoBehaviour<CacheManager>.Instance.IsLoadResidentAssetBundle() == true )
			{
				break;
			}
			
			yield return null;
		}
	}

	/** 終了通知.
	* @return Jobの戻り値.
	*/
	public override IEnumerator OnDestroyCB()
	{
		yield return StartCoroutine( base.OnDestroyCB() );

		// The title UI is shut down after the base cleanup. The debug menu is then hidden,
		// UICamera's fall-through target is cleared and the restore component is destroyed.
		TitleGlobalInterface.Instance.UnInitialize();

		NGUITools.SetActive( m_TitleDebugMenu, false );
		UICamera.fallThrough = null;
	
		UnityEngine.Object.Destroy( m_InAppPurchaseRestore );

		yield break;
	}
}
