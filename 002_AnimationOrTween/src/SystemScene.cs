/*
 * Runs the System screen as a per-frame state machine. Callback_Setup starts the shop BGM, creates
 * and initializes SystemGlobalInterface and sets START; Execute then loops once per frame until it
 * requests a scene change or sees a transition in progress. Most sub-screens (settings, notices,
 * credit, agreement, purchase history, transfer code) follow an X_START, X, X_END pattern that
 * shows a panel, waits for a button, hides the panel and returns to TOP_START. Server calls pass
 * through the NETWORK state, which SetNetworkState enters along with the states to resume
 * afterwards. OnDestroyCB stops sound effects and tears down the global interface.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// システム
/// </summary>
public class SystemScene : UISceneBase
{
	//------------------------------------------------------------
	public enum eState
	{
		NONE = 0,
		START,
		TOP_START,
		TOP,
		TOP_END,
		SETTING_START,
		SETTING,
		SETTING_END,
		NOTICES_START,
		NOTICES,
		NOTICES_TRANSITION_PLAYER,
		NOTICES_END,
		CREDIT_START,
		CREDIT,
		CREDIT_END,
		AGREEMENT_START,
		AGREEMENT,
		AGREEMENT_END,
		BUY_CONFIRM_START,
		BUY_CONFIRM,
		BUY_CONFIRM_END,
		/// <summary>
		/// Order matters here: Execute compares states numerically and treats WEB_VIEW_START
		/// through WEB_VIEW_END as one range, so any state placed between them is treated as part
		/// of the web view.
		/// </summary>
		WEB_VIEW_START,
		WEB_VIEW,
		WEB_VIEW_END,
		TRANSFER_EXPLAIN_START,
		TRANSFER_EXPLAIN,
		TRANSFER_EXPLAIN_COMFIRM,
		TRANSFER_EXPLAIN_ISSUE_START,
		TRANSFER_EXPLAIN_ISSUE,
		TRANSFER_EXPLAIN_END,

		
		/// <summary>
		/// Entered only through SetNetworkState.
		/// </summary>
		NETWORK,
	}
	private eState m_eState = eState.NONE;
	/// <summary>
	/// These two are only used by NETWORK: m_ePrevState is the state to return to on WARNING_PREV,
	/// and m_eNextState is the state to move to on any other result except RETURN_TITLE.
	/// </summary>
	private eState m_ePrevState = eState.NONE;
	private eState m_eNextState = eState.NONE;

	//------------------------------------------------------------
	/// <summary>
	/// 初期処理.
	/// </summary>
	protected override IEnumerator Callback_Setup( Hashtable args )
	{

		// 各システム作成
	
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( "bgmShop", "bgm_shop", SoundManager.VOLUME_DEFAULT, true );
		
		// GlobalInterface
		SystemGlobalInterface.CreateInstance( this );
		// Must complete before START, because the states below read SystemGlobalInterface's static
		// panel properties.
		yield return StartCoroutine( SystemGlobalInterface.Instance.Initialize(this) );

		// Menus
		GlobalInterface.UIMenus.SetOneWordHelp( 500 );

		// Without this the state stays NONE, which has no case in Execute's switch, so no screen
		// logic would run.
		m_eState = eState.START;
		yield break;
	}

	/// <summary>
	/// 実行.
	/// </summary>
	public override IEnumerator Execute( Hashtable args )
	{
		// One iteration per frame, paced by the yield at the bottom. The loop ends through break
		// once a transition is requested or already running, or through yield break in states that
		// request a scene directly.
		while( true )
		{
			// 遷移中かどうか.
			if( SceneManager.Instance.IsTransitioning() )
			{
				// Stops the loop as soon as any transition is in progress, so no state logic runs
				// during it.
				break;
			}

			// 次のシーン確認
			SceneManager.eScene next_scene = GetTransitionScene();
			// Menu navigation and the system button are only handled outside the web-view range,
			// so taps on them are ignored while the web view is open.
			if( m_eState < eState.WEB_VIEW_START || m_eState > eState.WEB_VIEW_END )
			{
				// 遷移
				if( next_scene != SceneManager.eScene.Invalid )
				{
					// Choosing the current scene again is ignored only in TOP; in any other state
					// it requests the System scene again.
					if( !(next_scene == SceneManager.Instance.CurrentScene && m_eState == eState.TOP ) )
					{
						// For a closed dance hall, the closing notice is shown and the scene
						// stays; the state switch then runs in the same frame.
						if( next_scene == SceneManager.eScene.DanceHall && GlobalInterface.UIMenus.IsDanceHallClose() )
						{
							yield return StartCoroutine( DanceHallClose() );
						}
						else
						{
							// The menu bar is hidden for every target except SelectStage.
							if( next_scene != SceneManager.eScene.SelectStage )
							{
								GlobalInterface.UIMenus.SetOut(false);
							}
							SystemGlobalInterface.Credit.SetOut(false);
							SceneManager.Instance.RequestTransition( next_scene );
							break;
						}
					}
				}
				// In any state but TOP, for example SETTING, this requests the System scene again
				// instead of going back through SETTING_END.
				if( GlobalInterface.UICommonTop.IsClickSystemButton() && m_eState != eState.TOP )
				{
					GlobalInterface.UIMenus.SetOut(false);
					SystemGlobalInterface.Credit.SetOut(false);
					SceneManager.Instance.RequestTransition( SceneManager.eScene.System );
					break;
				}
			}
			
			// back
			bool bBack = SystemGlobalInterface.CommonTopLeft.IsClickBackButton();
			
			
			// bBack is read once per frame above and only acts in states that enabled the back
			// button.
			switch( m_eState )
			{
			case eState.START:
				SystemGlobalInterface.CommonTopLeft.SetIn(false);
				m_eState = eState.TOP_START;
				break;
				
			case eState.TOP_START:
				GlobalInterface.UIMenus.SetOneWordHelp( 500 );
				SystemGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.SYSTEM );
				SystemGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);
				
				SystemGlobalInterface.Systems.SetIn(false);
				// Blocks until the first-time system dialog is closed. It returns at once if that
				// dialog was already seen or a tutorial is running.
				yield return StartCoroutine( FirstDialog( UserDataStructures.Save.eFirst.SYSTEM ) );

				m_eState = eState.TOP;
				break;
				
			// Buttons are tested in this order, and at most one is handled per frame.
			case eState.TOP:
				if( SystemGlobalInterface.Systems.IsClickSettingButton() )
				{
					SystemGlobalInterface.Systems.SetOut(false);
					SystemGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.SETTING );
					m_eState = eState.SETTING_START;
				}
				else if( SystemGlobalInterface.Systems.IsClickNoticesButton() )
				{
					// Notices are fetched first; on WARNING_PREV the scene resumes at TOP,
					// otherwise it goes to NOTICES_START.
					SetNetworkState( NetworkManager.eAPI.NEWS, eState.TOP, eState.NOTICES_START );
				}
				else if( SystemGlobalInterface.Systems.IsClickHelpsButton() )
				{
					// The web view is opened here rather than in WEB_VIEW_START, so help and FAQ
					// share the same WEB_VIEW states with different URLs.
					GlobalInterface.UIWebView.SetIn( SingletonMonoBehaviour<NetworkManager>.Instance.GetHelpURL() );
					m_eState = eState.WEB_VIEW_START;
				}
				else if( SystemGlobalInterface.Systems.IsClickCreditButton() )
				{
					SystemGlobalInterface.Systems.SetOut(false);
					SystemGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.CREDIT );
					m_eState = eState.CREDIT_START;
				}
				else if( SystemGlobalInterface.Systems.IsClickUserPolicyButton() )
				{
					SystemGlobalInterface.Systems.SetOut(false);
					// The agreement panel is created here, before AGREEMENT_START shows it.
					yield return StartCoroutine( SystemGlobalInterface.Instance.CreateGARRIREXAgreement() );
					m_eState = eState.AGREEMENT_START;
				}
				else if( SystemGlobalInterface.Systems.IsClickFAQButton() )
				{
					GlobalInterface.UIWebView.SetIn( SingletonMonoBehaviour<NetworkManager>.Instance.GetFixedURL( NetworkManager.eFixedURL.FAQ ) );
					m_eState = eState.WEB_VIEW_START;
				}
				else if( SystemGlobalInterface.Systems.IsClickBuyConfirmButton() )
				{
					SystemGlobalInterface.Systems.SetOut(false);
					SystemGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.BUY );
					// The purchase history request runs first; BUY_CONFIRM_START then builds the
					// panel, whose Setup reads UserDataManager.GetPurchase().
					SetNetworkState( NetworkManager.eAPI.PURCHASE_HISTORY, eState.TOP, eState.BUY_CONFIRM_START );
				}
				else if( SystemGlobalInterface.Systems.IsClickTransferExplainButton() )
				{
					m_eState = eState.TRANSFER_EXPLAIN_START;
				}
				break;
				
			case eState.SETTING_START:
				GlobalInterface.UIMenus.SetOneWordHelp( 510 );
				SystemGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				
				// Built on the first visit and reused on later ones.
				yield return StartCoroutine( SystemGlobalInterface.Instance.CreateSetting() );

				m_eState = eState.SETTING;
				break;
				
			case eState.SETTING:
				if( bBack ) m_eState = eState.SETTING_END;
				break;
				
			case eState.SETTING_END:
				SystemGlobalInterface.Setting.SetOut(false);
				// TOP_START re-shows the system menu, resets subtitle and help text, disables the
				// back button and checks the first-time dialog again.
				m_eState = eState.TOP_START;
				break;
				
			//-------------------------------
			case eState.NOTICES_START:
				// The notices panel is rebuilt on each visit before the system menu is hidden.
				yield return StartCoroutine( SystemGlobalInterface.Instance.CreateNotices() );
				SystemGlobalInterface.Systems.SetOut(false);
				m_eState = eState.NOTICES;
				break;
				
			case eState.NOTICES:
				// There is no break after OK, so the selection below is still checked in the same
				// frame and can leave the scene instead of reaching NOTICES_END.
				if( SystemGlobalInterface.Notices.IsClickOKButton() )
				{
					m_eState = eState.NOTICES_END;
				}
				
				UINoticeForm.SelectedInfo selected = SystemGlobalInterface.Notices.GetSelected();
				if( selected != null )
				{
		
					// Links that leave the scene exit Execute with yield break. Event and
					// dance-hall links do nothing when no event exists or the hall is closed, so
					// the notices stay open.
					if( selected.m_eTransition != UINoticeForm.eTransition.NONE )
					{
						switch( selected.m_eTransition )
						{
						case UINoticeForm.eTransition.VIVRECARD_EVENT:
							if( UserDataManager.GetGalmetroCard().GetEvent() != null )
							{
								GlobalInterface.UIMenus.SetOut(false);
	
								SceneManager.Instance.RequestTransition( SceneManager.eScene.GalmetroCard );
								yield break;
							}
							break;
						case UINoticeForm.eTransition.SELECTSTAGE:
							GlobalInterface.UIMenus.SetOut(false);
							SceneManager.Instance.RequestTransition( SceneManager.eScene.SelectStage );
							yield break;
						case UINoticeForm.eTransition.DANCEHALL:
							if( UserDataManager.GetDanceHall().GetEventDanceHall() != null && !GlobalInterface.UIMenus.IsDanceHallClose() )
							{
								GlobalInterface.UIMenus.SetOut(false);
								SceneManager.Instance.RequestTransition( SceneManager.eScene.DanceHall );
								yield break;
							}
							break;
						case UINoticeForm.eTransition.PLAYER_INVITE:
							// The friend list is fetched first; NOTICES_TRANSITION_PLAYER then
							// sets the friend-invite flag and opens the Player scene.
							SetNetworkState( NetworkManager.eAPI.FRIEND_LIST, eState.NOTICES, eState.NOTICES_TRANSITION_PLAYER );
							break;
						case UINoticeForm.eTransition.SHOP_COIN:
							GlobalInterface.UIMenus.SetOut(false);
							SceneManager.Instance.RequestTransition( SceneManager.eScene.Shop );
							yield break;
						case UINoticeForm.eTransition.SHOP_ITEM:
							GlobalInterface.UIMenus.SetOut(false);
							// Unlike SHOP_COIN, this sets the shop-item flag before requesting
							// Shop.
							UserDataManager.GetTransition().m_bShopItemTab = true;
							SceneManager.Instance.RequestTransition( SceneManager.eScene.Shop );
							yield break;
						}
					}
				}
				break;
				
			case eState.NOTICES_TRANSITION_PLAYER:
				UserDataManager.GetTransition().m_bPlayerFriendInvite = true;
				GlobalInterface.UIMenus.SetOut(false);
				SceneManager.Instance.RequestTransition( SceneManager.eScene.Player );
				yield break;
				
			case eState.NOTICES_END:
				SystemGlobalInterface.Notices.SetOut(false);
				m_eState = eState.TOP_START;
				break;
				
			case eState.CREDIT_START:
				
				// Credit switches to its own BGM; CREDIT_END restores the shop BGM.
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( "bgmCredit", "bgm_credit", SoundManager.VOLUME_DEFAULT, true );
				SystemGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				
				
				SystemGlobalInterface.Credit.SetIn(false);
				m_eState = eState.CREDIT;
				break;
				
			case eState.CREDIT:
				if( bBack ) m_eState = eState.CREDIT_END;
				break;
				
			case eState.CREDIT_END:
				SystemGlobalInterface.Credit.SetOut(false);
				
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( "bgmShop", "bgm_shop", SoundManager.VOLUME_DEFAULT, true );
				
				m_eState = eState.TOP_START;
				break;
			//-------------------------------
			case eState.AGREEMENT_START:
			
				// This panel closes with its own close button, not the back button.
				SystemGlobalInterface.GARRIREXAgreement.SetIn(false);
				m_eState = eState.AGREEMENT;
				break;
				
			case eState.AGREEMENT:
				if( SystemGlobalInterface.GARRIREXAgreement.IsClickCloseButton() ) m_eState = eState.AGREEMENT_END;
				break;
				
			case eState.AGREEMENT_END:
				SystemGlobalInterface.GARRIREXAgreement.SetOut(false);
				m_eState = eState.TOP_START;
				break;
			//-------------------------------
			case eState.BUY_CONFIRM_START:
			
				SystemGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				
				yield return StartCoroutine( SystemGlobalInterface.Instance.CreateBuyConfirm() );
				
				m_eState = eState.BUY_CONFIRM;
				break;
				
			case eState.BUY_CONFIRM:
				if( bBack ) m_eState = eState.BUY_CONFIRM_END;
				break;
				
			case eState.BUY_CONFIRM_END:
				SystemGlobalInterface.BuyConfirm.SetOut(false);
				
				
				
				
				
				m_eState = eState.TOP_START;
				break;
			//-------------------------------
			case eState.WEB_VIEW_START:
				// The web view was already opened in TOP, so this state only advances.
				m_eState = eState.WEB_VIEW;
				break;
				
			case eState.WEB_VIEW:
				if( GlobalInterface.UIWebView.IsClickCloseButton() )
				{
					m_eState = eState.WEB_VIEW_END;
				}
				break;
				
			case eState.WEB_VIEW_END:
				GlobalInterface.UIWebView.SetOut(false);
				m_eState = eState.TOP_START;
				break;

			//-------------------------------

			case eState.TRANSFER_EXPLAIN_START:
				SystemGlobalInterface.TransferExplain.SetIn(false);
				SystemGlobalInterface.Systems.SetOut(false);
				SystemGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.TRANSFER );
				SystemGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				m_eState = eState.TRANSFER_EXPLAIN;
				break;

			case eState.TRANSFER_EXPLAIN:
				if(SystemGlobalInterface.TransferExplain.IsClickIssueButton())
				{
					// Shows a YES_NO confirmation before a transfer code is issued.
					GlobalInterface.UIDialogConfirm.SetIn(false);
					GlobalInterface.UIDialogConfirm.SetMessage(
						UIManager.GetDialogMessage(9913,null),
						UIManager.GetDialogMessage(1201,null));
		            GlobalInterface.UIDialogConfirm.SetType (UIDialogConfirm.eType.YES_NO );
					
					m_eState = eState.TRANSFER_EXPLAIN_COMFIRM;
				}
				
				// Tested after the issue button, so back wins if both happen in the same frame.
				if( bBack ) m_eState = eState.TRANSFER_EXPLAIN_END;
				break;

			case eState.TRANSFER_EXPLAIN_COMFIRM:
				if ( GlobalInterface.UIDialogConfirm.IsClickYesButton() )
				{
					// On WARNING_PREV the request returns to this confirmation state; on success
					// it moves on to show the issued code.
					SetNetworkState( NetworkManager.eAPI.TRANSFER_ISSUE, eState.TRANSFER_EXPLAIN_COMFIRM, eState.TRANSFER_EXPLAIN_ISSUE_START );
				}

				// Tested after Yes, so back in the same frame overrides the NETWORK state just
				// set.
				if ( bBack || GlobalInterface.UIDialogConfirm.IsClickNoButton() )
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.TRANSFER_EXPLAIN_END;
				}
				break;
			case eState.TRANSFER_EXPLAIN_ISSUE_START:
				GlobalInterface.UIDialogConfirm.SetOut(false);
				// The code is set before the panel is shown.
				SystemGlobalInterface.TransferIssue.SetCode();
				SystemGlobalInterface.TransferIssue.SetIn(false);
				m_eState = eState.TRANSFER_EXPLAIN_ISSUE;
				break;

			case eState.TRANSFER_EXPLAIN_ISSUE:
				if ( SystemGlobalInterface.TransferIssue.IsClickOKButton() )
				{
					SystemGlobalInterface.TransferIssue.SetOut(false);
					m_eState = eState.TRANSFER_EXPLAIN_END;
				}
				break;

			case eState.TRANSFER_EXPLAIN_END:
				SystemGlobalInterface.TransferExplain.SetOut(false);
				m_eState = eState.TOP_START;
				break;

					//-------------------------------
			case eState.NETWORK:
				// The request is created on the first NETWORK frame from m_eAPI, then polled each
				// frame until IsEnd.
				if( m_NetworkRequest == null )
				{
					m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( m_eAPI );
				}

				if( m_NetworkRequest.IsEnd() )
				{
					switch( m_NetworkRequest.GetResult() )
					{
					case NetworkRequest.eResult.WARNING_PREV:
						m_eState = m_ePrevState;
						break;
					case NetworkRequest.eResult.RETURN_TITLE:
						// Leaves the scene without restoring any state.
						SceneManager.Instance.RequestTransition( SceneManager.eScene.Title );
						yield break;
					default:
						m_eState = m_eNextState;
						break;
					}

					// Destroyed and cleared so the next NETWORK entry creates a new request.
					Destroy( m_NetworkRequest );
					m_NetworkRequest = null;
				}
				break;
			}
			
			// Yields one frame per loop, which paces every state above.
			yield return null;
			
		}
	}
	
	/// <summary>
	///初回ダイアログ
	/// </summary>
	private IEnumerator FirstDialog( UserDataStructures.Save.eFirst first )
	{
		// Skips the dialog if it was already shown or a tutorial is active.
		if( UserDataManager.GetSave().IsFirst( first ) == false ){ yield break; }
		
		if( TutorialManager.IsTutorial() == true ){ yield break; }
		int subtitle_id = 0;
		int contents_id = 0;

		switch( first )
		{
		case UserDataStructures.Save.eFirst.SYSTEM:
			// Only SYSTEM sets message ids; any other eFirst value passes 0 and 0.
			subtitle_id = 14;
			contents_id = 114;
			break;
		}
		
		yield return StartCoroutine( SystemGlobalInterface.Instance.CreateDialogFirst( subtitle_id , contents_id ) );
		
		// Polls each frame until OK is clicked.
		while(true)
		{
			if( SystemGlobalInterface.DialogFirst.IsClickOKButton() == true )
			{
				SystemGlobalInterface.DialogFirst.SetOut(false);
				break;
			}
			yield return null;
		}
		
		// Recorded only after OK is pressed.
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveFirstDialogData( first );
	}
	
	
	/// <summary>
	///ダンスホールの閉館ダイアログ
	/// </summary>
	private IEnumerator DanceHallClose()
	{
		// Blocks Execute until the dance-hall closing notice is closed.
		GlobalInterface.UIDialogNotice.SetMessage( UIManager.GetDialogMessage( 125 ) );
		GlobalInterface.UIDialogNotice.SetIn(false);
		while(true)
		{
			if( GlobalInterface.UIDialogNotice.IsClickCloseButton() )
			{
				GlobalInterface.UIDialogNotice.SetOut(false);
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// ネットワーク実行
	/// </summary>
	private void SetNetworkState( NetworkManager.eAPI api, eState prev, eState next )
	{
		// Does not start the request itself; the NETWORK case creates it on the next frame.
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	/// <summary>
	/// 廃棄処理の終了待ち
	/// </summary>
	public override IEnumerator OnDestroyCB()
	{
		// The base cleanup runs first, then sound effects stop, then the global interface is torn
		// down.
		yield return StartCoroutine( base.OnDestroyCB() );
		
		SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();
		
		SystemGlobalInterface.Instance.UnInitialize();
	}
}
