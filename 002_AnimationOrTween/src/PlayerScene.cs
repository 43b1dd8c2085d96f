/*
 * Runs the player menu scene as a state machine that advances one state per frame. Callback_Setup
 * builds the shared player UI through PlayerGlobalInterface and picks the entry state, either the
 * top menu or a direct jump into the present box or friend list. Execute then loops each frame: it
 * first handles scene exits from the global menu, then runs the case for m_eState and yields.
 * Player information, missions, friends and presents are each a chain of START, polling and END
 * states that return through TOP_START. Server calls go through SetNetworkState, which parks the
 * machine in NETWORK until the request ends and then resumes at a stored previous or next state.
 * Values for those calls, such as unique ids and post lists, are staged in UserDataManager's temp
 * record just before the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the selections, indexes and dialog ids in fields because Execute runs one state per frame,
/// and a flow such as receiving a present spans many states and frames.
/// </summary>
public class PlayerScene : UISceneBase
{
	/// <summary>
	/// Execute compares these values by declaration order: it checks whether a state is at or below
	/// TOP, and whether it lies between PRESENTS_ALLRECEIVE_CONFIRM and
	/// PRESENTS_RECEIVE_MESSAGE_END. Inserting or moving members therefore changes which states
	/// those checks cover. Most groups follow the same pattern: X_START sets up a panel or dialog,
	/// X polls for input each frame, and X_END tears it down and returns.
	/// </summary>
	public enum eState
	{
		NONE = 0,
		START,

		TOP_START,
		TOP,
		TOP_END,

		PLAYER_INFORMATION_START,
		PLAYER_INFORMATION,
		PLAYER_INFORMATION_NAME_EXCHANGE_START,
		PLAYER_INFORMATION_NAME_EXCHANGE,
		PLAYER_INFORMATION_NAME_EXCHANGE_END,
		PLAYER_INFORMATION_AGE_CHECK_START,
		PLAYER_INFORMATION_AGE_CHECK,
		PLAYER_INFORMATION_AGE_CHECK_END,
		PLAYER_INFORMATION_END,

		MISSIONS_START,
		MISSIONS,
		MISSIONS_CLEAR_DIALOG_START,
		MISSIONS_CLEAR_DIALOG,
		MISSIONS_CLEAR_DIALOG_END,
		MISSIONS_CLEAR_START,
		MISSIONS_CLEAR,
		MISSIONS_CLEAR_END,
		MISSIONS_CLEAR_DISAPPEAR_START,
		MISSIONS_CLEAR_DISAPPEAR,
		MISSIONS_CLEAR_DISAPPEAR_END,
		MISSIONS_END,

		FRIENDS_START,
		FRIENDS,
		FRIENDS_DELETE_START,
		FRIENDS_DELETE,
		FRIENDS_DELETE_END,
		FRIENDS_DELETE_NOTICE_START,
		FRIENDS_DELETE_NOTICE,
		FRIENDS_DELETE_NOTICE_END,
		FRIENDS_REJECT_START,
		FRIENDS_REJECT,
		FRIENDS_REJECT_END,
		FRIENDS_REJECT_NOTICE_START,
		FRIENDS_REJECT_NOTICE,
		FRIENDS_REJECT_NOTICE_END,
		FRIENDS_APPROVE_START,
		FRIENDS_APPROVE,
		FRIENDS_APPROVE_END,
		FRIENDS_APPROVE_NOTICE_START,
		FRIENDS_APPROVE_NOTICE,
		FRIENDS_APPROVE_NOTICE_END,
		FRIENDS_SEARCH_START,
		FRIENDS_SEARCH,
		FRIENDS_SEARCH_MESSAGE_START,
		FRIENDS_SEARCH_MESSAGE,
		FRIENDS_SEARCH_MESSAGE_END,
		FRIENDS_SEARCH_END,
		FRIENDS_REQUEST_START,
		FRIENDS_REQUEST,
		FRIENDS_REQUEST_END,
		FRIENDS_REQUEST_NOTICE_START,
		FRIENDS_REQUEST_NOTICE,
		FRIENDS_REQUEST_NOTICE_END,
		FRIENDS_INVITE_COPY_NOTICE_START,
		FRIENDS_INVITE_COPY_NOTICE,
		FRIENDS_INVITE_COPY_NOTICE_END,
		FRIENDS_INVITE_SEND_NOTICE_START,
		FRIENDS_INVITE_SEND_NOTICE,
		FRIENDS_INVITE_SEND_NOTICE_END,
		FRIENDS_END,

		PRESENTS_GET_LOG,
		PRESENTS_START,
		PRESENTS,
		PRESENTS_CHECK_COIN_LIMIT_START,
		PRESENTS_CHECK_COIN_LIMIT,
		PRESENTS_CHECK_COIN_LIMIT_END,
		PRESENTS_ALLRECEIVE_CONFIRM_START,
		PRESENTS_ALLRECEIVE_CONFIRM,
		PRESENTS_ALLRECEIVE_CONFIRM_END,
		PRESENTS_ALLRECEIVE_CHARACTER_START,
		PRESENTS_ALLRECEIVE_CHARACTER,
		PRESENTS_ALLRECEIVE_CHARACTER_END,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_START,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_END,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP_START,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP_END,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP_START,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP,
		PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP_END,
		PRESENTS_ALLRECEIVE_ACCESSORY_START,
		PRESENTS_ALLRECEIVE_ACCESSORY,
		PRESENTS_ALLRECEIVE_ACCESSORY_END,
		PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_START,
		PRESENTS_ALLRECEIVE_ACCESSORY_RETURN,
		PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_END,
		PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP_START,
		PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP,
		PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP_END,
		PRESENTS_ALLRECEIVE_MESSAGE_START,
		PRESENTS_ALLRECEIVE_MESSAGE,
		PRESENTS_ALLRECEIVE_MESSAGE_END,
		PRESENTS_DETAIL_START,
		PRESENTS_DETAIL,
		PRESENTS_DETAIL_CLOSE,
		PRESENTS_DETAIL_END,
		PRESENTS_RECEIVE_CONFIRM_START,
		PRESENTS_RECEIVE_CONFIRM,
		PRESENTS_RECEIVE_CONFIRM_END,
		PRESENTS_RECEIVE_ACCESSORY_START,
		PRESENTS_RECEIVE_ACCESSORY,
		PRESENTS_RECEIVE_ACCESSORY_END,
		PRESENTS_RECEIVE_ACCESSORY_LIMIT_START,
		PRESENTS_RECEIVE_ACCESSORY_LIMIT,
		PRESENTS_RECEIVE_ACCESSORY_LIMIT_END,
		PRESENTS_RECEIVE_ACCESSORY_RETURN_START,
		PRESENTS_RECEIVE_ACCESSORY_RETURN,
		PRESENTS_RECEIVE_ACCESSORY_RETURN_END,
		PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP_START,
		PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP,
		PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP_END,
		PRESENTS_RECEIVE_CHARACTER_START,
		PRESENTS_RECEIVE_CHARACTER,
		PRESENTS_RECEIVE_CHARACTER_END,
		PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR_START,
		PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR,
		PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR_END,
		PRESENTS_RECEIVE_CHARACTER_LIMIT_START,
		PRESENTS_RECEIVE_CHARACTER_LIMIT,
		PRESENTS_RECEIVE_CHARACTER_LIMIT_END,
		PRESENTS_RECEIVE_CHARACTER_RETURN_START,
		PRESENTS_RECEIVE_CHARACTER_RETURN,
		PRESENTS_RECEIVE_CHARACTER_RETURN_END,
		PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP_START,
		PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP,
		PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP_END,
		PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP_START,
		PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP,
		PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP_END,
		PRESENTS_RECEIVE_MESSAGE_START,
		PRESENTS_RECEIVE_MESSAGE,
		PRESENTS_RECEIVE_MESSAGE_END,
		PRESENTS_LOG_DETAIL_START,
		PRESENTS_LOG_DETAIL,
		PRESENTS_LOG_DETAIL_END,
		PRESENTS_SERIAL_CODE_START,
		PRESENTS_SERIAL_CODE,
		PRESENTS_SERIAL_CODE_SUCCESS_START,
		PRESENTS_SERIAL_CODE_SUCCESS,
		PRESENTS_SERIAL_CODE_SUCCESS_END,
		PRESENTS_SERIAL_CODE_ERROR,
		PRESENTS_SERIAL_CODE_END,
		PRESENTS_END,

		NETWORK,
	}

	// =============== Local ===============

	private UIFriendForm.SelectedInfo m_FriendSelected;

	/// <summary>
	/// Holds the present picked from the list, a detail view or the history log. The detail,
	/// receive and message states all read its m_Present, so it must stay set until the flow
	/// returns to PRESENTS.
	/// </summary>
	private PlayerUIPresentForm.SelectedInfo m_PresentSelected;

	/// <summary>
	/// Holds the dialog message id shown when a friend search finds nobody. It is set to 307 for a
	/// name search or 309 for an ID search before the request is sent, and it is read in
	/// FRIENDS_SEARCH_MESSAGE_START after the request.
	/// </summary>
	private int m_iFriendSearchMessageID;

	/// <summary>
	/// Holds the dialog message id for the notice shown in PRESENTS_RECEIVE_MESSAGE_START. It is
	/// chosen earlier, during the confirmation, so the notice matches that branch. Ordinary items
	/// get 403 when IsAlreadyMax is true and 400 otherwise; characters and accessories always get
	/// 400.
	/// </summary>
	private int m_iPresentMessageID;

	/// <summary>
	/// Cursor into m_aCharaList or m_aAccessoryList during receive-all. Both loops share it, and
	/// each ALLRECEIVE START state resets it to 0. It persists across frames, so after a
	/// duplicate's return dialog the RETURN_END state can step past that item and resume the loop.
	/// </summary>
	private int m_iListIndex;

	/// <summary>
	/// Holds the mission form clicked for its reward. The reward dialog, the clear and disappear
	/// animations and the final removal from the mission list all act on this same form.
	/// </summary>
	private PlayerUIMissionForm m_ClearMissionForm;

	/// <summary>
	/// Snapshots of the character presents, and of the accessory presents below, taken at the start
	/// of each receive-all phase. Because they are separate from the live present list, entries can
	/// be removed from that list while m_iListIndex walks the snapshot.
	/// </summary>
	private List<UserDataStructures.Present>	m_aCharaList = new List<UserDataStructures.Present>();
	private List<UserDataStructures.Present>	m_aAccessoryList = new List<UserDataStructures.Present>();

	/// <summary>
	/// Holds the on-screen keyboard opened for the name change. PLAYER_INFORMATION_NAME_EXCHANGE
	/// polls it each frame until it is done or no longer active.
	/// </summary>
	private TouchScreenKeyboard m_Keyboard;

	// =============== Enum ===============

	private eState m_eState;
	/// <summary>
	/// Set together by SetNetworkState. NETWORK moves to m_ePrevState when the result is
	/// WARNING_PREV, and to m_eNextState on any other result except RETURN_TITLE.
	/// </summary>
	private eState m_ePrevState;
	private eState m_eNextState;

	// =============== Method ===============

	protected override IEnumerator Callback_Setup( Hashtable args )
	{
		// Starts the shop background music before the UI is built, so it plays during the shortcut
		// branches as well as the normal start.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( "bgmShop", "bgm_shop", SoundManager.VOLUME_DEFAULT );
		
		// プレイヤーグローバメニュー設定
		PlayerGlobalInterface.CreateInstance(this);
		// Waits for the shared player UI to finish initializing. Every later state reaches its
		// panels through PlayerGlobalInterface, and OnDestroyCB later calls UnInitialize on the
		// same instance.
		yield return StartCoroutine(PlayerGlobalInterface.Instance.Initialize(this));


		// ショートカット
		GlobalInterface.UIMenus.SetOneWordHelp(100);

		// The transition flags set by the previous scene decide whether to skip the top menu and
		// open the serial tab of the present box or a friend tab directly.
		UserDataStructures.Transition trans = UserDataManager.GetTransition();

		// ダンセキ画面からの遷移特別処理
		if (trans.m_bPlayerPresentSerial == true)
		{
			// In the serial shortcut, the back button and top-left panel are set up here rather
			// than in START or PRESENTS_START, because those states are skipped.
			GlobalInterface.UIMenus.SetOneWordHelp(140);

			// プレゼント一覧開始
			PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.PRESENT_BOX );
			PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable( true );
			PlayerGlobalInterface.CommonTopLeft.SetIn( true );
			// This shortcut passes true as the last argument to CreatePresents, where the normal
			// PRESENTS_START path passes false.
			yield return StartCoroutine(PlayerGlobalInterface.Instance.CreatePresents( UserDataManager.GetPresentList( false ), UserDataManager.GetPresentLogList( false ), true ));
			// Opens the serial number tab, so the code field is ready as soon as the scene
			// appears.
			PlayerGlobalInterface.Presents.SwitchTab( (int)PlayerUIPresents.eTab.SERIAL_NUMBER );
			// Starting directly in PRESENTS bypasses START, so CheckMission does not run on this
			// entry. Back still goes through PRESENTS_END to TOP_START, which shows the top menu.
			m_eState = eState.PRESENTS;

			// Clearing the flag makes a later entry into this scene start at the top menu again.
			trans.m_bPlayerPresentSerial = false;
		}
		else
		if (trans.m_bPlayerFriendPending == true ||
			trans.m_bPlayerFriendInvite == true)
		{
			// When both the pending and invite flags are set, the pending tab wins in the
			// CreateFriends call below. Both flags are cleared afterwards.
			GlobalInterface.UIMenus.SetOneWordHelp(130);

			// フレンド一覧開始
			PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.FRIENDS_LIST );
			PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable( true );
			PlayerGlobalInterface.CommonTopLeft.SetIn( true );
			// The last argument is true here, while FRIENDS_START passes false; the friend data
			// comes from the cached list, with no FRIEND_LIST request.
			yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateFriends( UserDataManager.GetFriendList( false ), trans.m_bPlayerFriendPending ? PlayerUIFriends.eTab.PENDING : PlayerUIFriends.eTab.INVITE, true ));
			m_eState = eState.FRIENDS;

			trans.m_bPlayerFriendPending = false;
			trans.m_bPlayerFriendInvite = false;
		}
		else
		{
			// Normal entry: START runs on the first Execute frame and leads to the top menu.
			m_eState = eState.START;
		}
		yield break;
	}

	/// <summary>
	/// Per-frame loop for the whole scene. Each pass checks for a scene change, handles global menu
	/// exits outside the receive flows, reads the back button once, runs one case and yields a
	/// frame. It ends with yield break when a transition is underway, when a transition is
	/// requested here, or when a request returns RETURN_TITLE.
	/// </summary>
	public override IEnumerator Execute( Hashtable args )
	{
		// Exits come only from the yield break statements inside; each normal pass ends with the
		// yield at the bottom.
		while (true)
		{
			// Stops as soon as a transition is in progress, so no state runs against a scene that
			// is being left.
			if (SceneManager.Instance.IsTransitioning() == true)
			{
				yield break;
			}

			// チュートリアル中はステージ中以外からの遷移を無効化する
			if (TutorialManager.IsTutorial() == false)
			{
				// This relies on declaration order. NONE, START, TOP_START and TOP are the only
				// states at or below TOP, so the player button is disabled only on the top menu and
				// enabled in every sub-screen.
				GlobalInterface.UIMenus.SetEnableButton((int)UIMenus.eButton.PLAYER, m_eState <= eState.TOP ? false : true);
			}

			// The global menu and system button are ignored while the state lies between
			// PRESENTS_ALLRECEIVE_CONFIRM and PRESENTS_RECEIVE_MESSAGE_END in declaration order.
			// That range covers receive-all, the detail view and the single-receive flows. The
			// coin-limit, log-detail and serial states lie outside it, so the player can still
			// leave from them.
			if( (eState.PRESENTS_ALLRECEIVE_CONFIRM <= m_eState && m_eState <= eState.PRESENTS_RECEIVE_MESSAGE_END) == false )
			{
				// グローバルメニューからの遷移
				SceneManager.eScene scene = GetTransitionScene();
				// Invalid means no menu button was pressed this frame.
				if(scene != SceneManager.eScene.Invalid)
				{
					// Picking the current scene again from the global menu does nothing while on
					// TOP. From any sub-screen it requests a transition to that same scene.
					if((scene != SceneManager.Instance.CurrentScene) || (m_eState != eState.TOP))
					{
						// ダンセキ画面だったら受付確認
						if( (scene == SceneManager.eScene.DanceHall) && (GlobalInterface.UIMenus.IsDanceHallClose()) )
						{
							// When the dance hall is closed, a notice is shown and the loop then
							// carries on in the current state, with no transition.
							yield return StartCoroutine(DanceHallClose());
						}
						else
						{
							// For SelectStage the global menus are left in place; every other
							// target slides them out first.
							if( scene != SceneManager.eScene.SelectStage )
							{
								GlobalInterface.UIMenus.SetOut(false);
							}

							// 画面遷移要求
							SceneManager.Instance.RequestTransition(scene);
							// Exits Execute right after requesting the transition, so no further
							// state runs in this scene.
							yield break;
						}
					}
				}

				// The system button follows the same rule: it slides out the menus, requests the
				// System scene and leaves.
				if(GlobalInterface.UICommonTop.IsClickSystemButton() == true)
				{
					GlobalInterface.UIMenus.SetOut(false);

					// システム画面へ
					SceneManager.Instance.RequestTransition(SceneManager.eScene.System);
					yield break;
				}
			}

			// The back button is read once per frame, before the switch, so every case this frame
			// sees the same value. Cases that do not check bBack ignore a press.
			bool bBack = PlayerGlobalInterface.CommonTopLeft.IsClickBackButton();

			switch(m_eState)
			{

			// START runs once per normal entry. It checks missions for rewards, then hands over to
			// TOP_START.
			case eState.START:
				// 挨拶が終わったので報酬受け取り可能クエストを確認
				UserDataManager.CheckMission();

				// Sets the subtitle and slides in the top-left panel with the back button
				// disabled, because the top menu has nothing to go back to.
				PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.PLAYER );
				PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable( false );
				PlayerGlobalInterface.CommonTopLeft.SetIn( false );

				m_eState = eState.TOP_START;
				break;

			// TOP_START is where every sub-screen END returns. It re-shows the player panel and
			// resets the help text, subtitle and back button each time.
			case eState.TOP_START:
				GlobalInterface.UIMenus.SetOneWordHelp(100);

				// プレイヤー画面一覧開始
				PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.PLAYER );
				PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable( false );
				PlayerGlobalInterface.Player.SetIn( false );
				m_eState = eState.TOP;
				break;

			// Player information and missions slide the player panel out immediately. Friends and
			// presents first fetch data with TOP as the warning target, so a failed fetch leaves
			// the player on the top menu; the panel slides out later, in FRIENDS_START or
			// PRESENTS_START.
			case eState.TOP:
				if(PlayerGlobalInterface.Player.IsClickPlayerInformationButton() == true)
				{
					PlayerGlobalInterface.Player.SetOut(false);

					// プレイヤー情報開始
					m_eState = eState.PLAYER_INFORMATION_START;
				}
				else if(PlayerGlobalInterface.Player.IsClickMissionsButton() == true)
				{
					PlayerGlobalInterface.Player.SetOut(false);

					// ミッション開始
					m_eState = eState.MISSIONS_START;
				}
				else if (PlayerGlobalInterface.Player.IsClickFriendsButton() == true)
				{
					// フレンド開始
					SetNetworkState(NetworkManager.eAPI.FRIEND_LIST, eState.TOP,
						/* => */			eState.FRIENDS_START);
				}
				else if (PlayerGlobalInterface.Player.IsClickPresentsButton() == true)
				{
					// プレゼント開始
					SetNetworkState(NetworkManager.eAPI.PRESENT_LIST, eState.TOP,
						/* => */			eState.PRESENTS_GET_LOG);
				}
				break;

			// プレイヤー情報 ==================================================

			case eState.PLAYER_INFORMATION_START:
				// Each entry, including the return after a name change, sets the help text and
				// subtitle and slides the information panel in.
				GlobalInterface.UIMenus.SetOneWordHelp(110);

				PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.PLAYER_INFO );
				PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				PlayerGlobalInterface.PlayerInformation.SetIn(false);
				
				// 初回メッセージ
				yield return StartCoroutine(FirstDialog(UserDataStructures.Save.eFirst.PLAYER_INFORMATION));

				// FirstDialog waits for its OK button only the first time; afterwards it returns
				// at once, and this state moves on in the same frame.
				m_eState = eState.PLAYER_INFORMATION;
				break;

			// Back sets the END state. The buttons below are still checked in the same frame, and
			// a click there replaces that choice.
			case eState.PLAYER_INFORMATION:
				if(bBack == true)
				{
					m_eState = eState.PLAYER_INFORMATION_END;
				}

				if(PlayerGlobalInterface.PlayerInformation.IsClickExchangeButton() == true)
				{
					m_eState = eState.PLAYER_INFORMATION_NAME_EXCHANGE_START;
				}
				else if(PlayerGlobalInterface.PlayerInformation.IsClickAgeButton() == true)
				{
					m_eState = eState.PLAYER_INFORMATION_AGE_CHECK_START;
				}
				break;

			// Opens the system keyboard prefilled with the current name. The next state polls it
			// until it closes.
			case eState.PLAYER_INFORMATION_NAME_EXCHANGE_START:
				m_Keyboard = TouchScreenKeyboard.Open(UserDataManager.GetUser().m_strName);
				m_eState = eState.PLAYER_INFORMATION_NAME_EXCHANGE;
				break;

			case eState.PLAYER_INFORMATION_NAME_EXCHANGE:
				// Done means the user confirmed the input. The text is then cut to 8 characters: a
				// 10-character entry such as ABCDEFGHIJ becomes ABCDEFGH.
				if(m_Keyboard.done == true)
				{
					string sNewName = m_Keyboard.text;

					if(sNewName.Length > 8)
					{
						sNewName = sNewName.Remove(8);
					}

					// An empty or unchanged name skips the request. A new name is staged in the
					// user's temp data for PLAYER_EDIT. Both the warning and success targets are
					// NAME_EXCHANGE_END, so the panel is refreshed either way.
					if(sNewName.Length > 0 &&
					   sNewName != UserDataManager.GetUser().m_strName)
					{
						UserDataManager.GetUser().m_Temp.m_strUserName = sNewName;
						SetNetworkState(NetworkManager.eAPI.PLAYER_EDIT, eState.PLAYER_INFORMATION_NAME_EXCHANGE_END,
							/*    =>    */									  eState.PLAYER_INFORMATION_NAME_EXCHANGE_END);
					}
					else
					{
						m_eState = eState.PLAYER_INFORMATION_NAME_EXCHANGE_END;
					}
				}
				else if(m_Keyboard.active == false)
				{
					// The keyboard closed without done, for example by cancelling, so the change
					// ends with nothing sent.
					m_eState = eState.PLAYER_INFORMATION_NAME_EXCHANGE_END;
				}
				break;

			case eState.PLAYER_INFORMATION_NAME_EXCHANGE_END:
				// Renewal redraws the panel from user data. Returning to PLAYER_INFORMATION_START
				// then slides the panel in again and calls FirstDialog, which returns at once
				// after the first time.
				PlayerGlobalInterface.PlayerInformation.Renewal();
				m_eState = eState.PLAYER_INFORMATION_START;
				break;
				
			case eState.PLAYER_INFORMATION_AGE_CHECK_START:
				// Builds the age-check panel. The next state polls its close button, and closing
				// returns straight to PLAYER_INFORMATION without re-running START.
				yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateAgeCheck());

				m_eState = eState.PLAYER_INFORMATION_AGE_CHECK;
				break;
				
			case eState.PLAYER_INFORMATION_AGE_CHECK:
				if(PlayerGlobalInterface.AgeCheck.IsClickCloseButton() == true)
				{
					PlayerGlobalInterface.AgeCheck.SetOut(false);

					m_eState = eState.PLAYER_INFORMATION_AGE_CHECK_END;
				}
				break;
				
			case eState.PLAYER_INFORMATION_AGE_CHECK_END:
				m_eState = eState.PLAYER_INFORMATION;
				break;

			// Slides the information panel out; TOP_START then brings the player panel back.
			case eState.PLAYER_INFORMATION_END:
				PlayerGlobalInterface.PlayerInformation.SetOut(false);
				m_eState = eState.TOP_START;
				break;

			// ミッション ======================================================

			case eState.MISSIONS_START:
				// Sets the help text and subtitle and slides the mission list in.
				// CheckNewAppearMission runs on each entry and again after every cleared mission.
				GlobalInterface.UIMenus.SetOneWordHelp(120);
				

				// ミッション画面一覧開始
				PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.MISSIONS );
				PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);

				PlayerGlobalInterface.Missions.SetIn(false);
				PlayerGlobalInterface.Missions.CheckNewAppearMission();

				// 初回メッセージ
				yield return StartCoroutine(FirstDialog(UserDataStructures.Save.eFirst.MISSION));

				// From here the mission list polls for Back or a mission click.
				m_eState = eState.MISSIONS;
				break;

			case eState.MISSIONS:
				if(bBack == true)
				{
					m_eState = eState.MISSIONS_END;
				}

				// CheckClickMission returns the form of a mission clicked for its reward, or null.
				// The tabs switch to normal and are locked until the clear sequence ends, and the
				// mission id is staged in the temp unique id.
				m_ClearMissionForm = PlayerGlobalInterface.Missions.CheckClickMission();
				if(m_ClearMissionForm != null)
				{
					PlayerGlobalInterface.Missions.SwitchNormalTab();
					PlayerGlobalInterface.Missions.SetEnableTabs(false);
					UserDataManager.GetTemp().m_lUniqueID = m_ClearMissionForm.GetMission().m_Mission.MissionID;
					m_eState = eState.MISSIONS_CLEAR_DIALOG_START;
				}
				break;

			case eState.MISSIONS_CLEAR_DIALOG_START:
				// Builds the reward dialog from the clicked mission's data; the next state waits
				// for its OK button.
				yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateMissionsReward(m_ClearMissionForm.GetMission().m_Mission));

				m_eState = eState.MISSIONS_CLEAR_DIALOG;
				break;

			case eState.MISSIONS_CLEAR_DIALOG:
				if(PlayerGlobalInterface.MissionsReward.IsClickOKButton() == true)
				{
					m_eState = eState.MISSIONS_CLEAR_DIALOG_END;
				}
				break;

			// Slides the reward dialog out and starts a 0.5 s wait. The timer takes no handle, so
			// each step below starts a new wait, and the following state polls it with
			// IsWaitForTime.
			case eState.MISSIONS_CLEAR_DIALOG_END:
				PlayerGlobalInterface.MissionsReward.SetOut(false);
				
				Utility.WaitForTime(0.5f);

				m_eState = eState.MISSIONS_CLEAR_START;
				break;
			
			// Timeline from OK: a 0.5 s wait, then the Clear animation plus 1.0 s, then Disappear
			// plus 1.0 s, then the data update. That is about 2.5 s, plus one frame per
			// pass-through state.
			case eState.MISSIONS_CLEAR_START:
				if(Utility.IsWaitForTime() == false)
				{
					// Starts the clear animation on the form and gives it 1.0 s before moving on.
					m_ClearMissionForm.Clear();
					Utility.WaitForTime(1.0f);
					m_eState = eState.MISSIONS_CLEAR;
				}
				break;

			case eState.MISSIONS_CLEAR:
				if(Utility.IsWaitForTime() == false)
				{
					m_eState = eState.MISSIONS_CLEAR_END;
				}
				break;

			// Pass-through state; it costs one frame before the disappear step starts.
			case eState.MISSIONS_CLEAR_END:
				m_eState = eState.MISSIONS_CLEAR_DISAPPEAR_START;
				break;

			// Starts the disappear animation and waits 1.0 s before the form is removed from the
			// list.
			case eState.MISSIONS_CLEAR_DISAPPEAR_START:
				m_ClearMissionForm.Disappear();
				Utility.WaitForTime(1.0f);
				m_eState = eState.MISSIONS_CLEAR_DISAPPEAR;
				break;

			case eState.MISSIONS_CLEAR_DISAPPEAR:
				if(Utility.IsWaitForTime() == false)
				{
					UserDataManager.GetPresentList(false).Add(new UserDataStructures.Present());
					// Mission progress is updated, and the mission, character and login conditions
					// are rechecked. The form is then removed and newly available missions are
					// shown, all before MISSION is sent.
					UserDataManager.UpdateMission();
					UserDataManager.CheckMission();
					UserDataManager.CheckMissionCharacter();
					UserDataManager.CheckMissionLogIn();
					PlayerGlobalInterface.Missions.ClearMission(m_ClearMissionForm);
					PlayerGlobalInterface.Missions.CheckNewAppearMission();
					m_eState = eState.MISSIONS_CLEAR_DISAPPEAR_END;
				}
				break;

			case eState.MISSIONS_CLEAR_DISAPPEAR_END:
				PlayerGlobalInterface.Missions.SetEnableTabs(true);
				// The warning target is this same state, so a WARNING_PREV result re-enters it,
				// unlocks the tabs again and resends MISSION. Success returns to the mission list.
				SetNetworkState(NetworkManager.eAPI.MISSION, eState.MISSIONS_CLEAR_DISAPPEAR_END,
					/*    =>    */								  eState.MISSIONS);	// 送信の完了を待つ
				break;

			// Slides the mission list out and returns to the top menu.
			case eState.MISSIONS_END:
				PlayerGlobalInterface.Missions.SetOut(false);
				m_eState = eState.TOP_START;
				break;

			// フレンド ========================================================

			case eState.FRIENDS_START:
				// フレンド画面一覧開始
				PlayerGlobalInterface.Player.SetOut(false);
				yield return null;	// 一フレ待つ (Nowloading飛ばし対策)
				GlobalInterface.UIMenus.SetOneWordHelp(130);
				PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.FRIENDS_LIST );
				PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable( true );
				// Runs after FRIEND_LIST succeeds. It slides the player panel out and builds the
				// friend list on the FRIEND tab, then shows FirstDialog on the first visit.
				yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateFriends(UserDataManager.GetFriendList(false), PlayerUIFriends.eTab.FRIEND, false));

				// 初回メッセージ
				yield return StartCoroutine(FirstDialog(UserDataStructures.Save.eFirst.FRIEND));

				// From here the friend list polls for Back, row actions, search, copy and send.
				m_eState = eState.FRIENDS;
				break;

			case eState.FRIENDS:
				if(bBack == true)
				{
					m_eState = eState.FRIENDS_END;
				}
				else
				{
					// GetSelected reports the row action chosen this frame, or null. The selection
					// is kept in m_FriendSelected because the dialog and network states read it
					// later.
					UIFriendForm.SelectedInfo selected = PlayerGlobalInterface.Friends.GetSelected();

					if(selected != null)
					{
						m_FriendSelected = selected;

						// SELECT leads to the delete confirmation, DELETE to the reject
						// confirmation and APPROVE to the approve confirmation. Any other result
						// leaves the state unchanged.
						switch(selected.m_eResult)
						{
						case UIFriendForm.eResult.SELECT:
							// フレンド確認開始
							m_eState = eState.FRIENDS_DELETE_START;
							break;

						case UIFriendForm.eResult.DELETE:
							// フレンド拒否開始
							m_eState = eState.FRIENDS_REJECT_START;
							break;

						case UIFriendForm.eResult.APPROVE:
							// フレンド承認開始
							m_eState = eState.FRIENDS_APPROVE_START;
							break;
						}
					}
					else
					if(PlayerGlobalInterface.Friends.IsClickSearchNameButton() == true)
					{
						// Stages the typed name and search type in temp for FRIEND_SEARCH. The
						// warning and success targets are both FRIENDS_SEARCH_START, so that
						// state's list check runs after any result.
						UserDataStructures.Temp temp = UserDataManager.GetTemp();
						
						temp.m_strFriendSearch	= PlayerGlobalInterface.Friends.GetSearchName();
						temp.m_eFriendSearch	= Constant.eFriendSearchType.NAME;

						// 307 is only the message id used if the search returns nobody; it is kept
						// until FRIENDS_SEARCH_MESSAGE_START reads it.
						m_iFriendSearchMessageID = 307;
	
						// 通信
						SetNetworkState(NetworkManager.eAPI.FRIEND_SEARCH, eState.FRIENDS_SEARCH_START,
							/*   =>   */							  eState.FRIENDS_SEARCH_START);
                    }
                    else
					if(PlayerGlobalInterface.Friends.IsClickSearchIDButton() == true)
					{
						UserDataStructures.Temp temp = UserDataManager.GetTemp();
						
						temp.m_strFriendSearch	= PlayerGlobalInterface.Friends.GetSearchID();
						temp.m_eFriendSearch	= Constant.eFriendSearchType.ID;
	
						// Same flow as the name search, but it stages the typed ID with the ID
						// search type and uses message id 309 for an empty result.
						m_iFriendSearchMessageID = 309;
	
						// 通信
						SetNetworkState(NetworkManager.eAPI.FRIEND_SEARCH, eState.FRIENDS_SEARCH_START,
							/*   =>   */							  eState.FRIENDS_SEARCH_START);
					}
					else
					if(PlayerGlobalInterface.Friends.IsClickCopyButton() == true)
					{
						// The copy button only leads to a notice; no request is made here.
						m_eState = eState.FRIENDS_INVITE_COPY_NOTICE_START;
					}
					else
					if(PlayerGlobalInterface.Friends.IsClickSendButton() == true)
					{
						// Stages the typed invite code on the invite record for INVITE_INPUT. A
						// warning stays on FRIENDS; success shows the sent notice.
						UserDataManager.GetInvite().m_Temp.m_strInviteCode	= PlayerGlobalInterface.Friends.GetInviteCode();
	
						// 通信
						SetNetworkState(NetworkManager.eAPI.INVITE_INPUT, eState.FRIENDS,
							/*   =>   */							  eState.FRIENDS_INVITE_SEND_NOTICE_START);
					}
				}
				break;

			case eState.FRIENDS_DELETE_START:
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
				// The confirmation dialog takes a title and body, and the body message 313 is
				// formatted with the selected friend's name.
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9903), UIManager.GetDialogMessage(313, m_FriendSelected.m_Friend.m_strName));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.FRIENDS_DELETE;
				break;

			case eState.FRIENDS_DELETE:
				// Yes slides the dialog out and stages the friend's unique id for FRIEND_DELETE. A
				// warning returns to FRIENDS with the local list untouched; success removes the
				// entry locally in the next state.
				if (GlobalInterface.UIDialogConfirm.IsClickYesButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					UserDataManager.GetTemp().m_lUniqueID = m_FriendSelected.m_Friend.m_lUniqueID;
					// 通信
					SetNetworkState(NetworkManager.eAPI.FRIEND_DELETE, eState.FRIENDS,
						/*   =>   */							  eState.FRIENDS_DELETE_NOTICE_START);
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.FRIENDS_DELETE_END;
				}
				break;

			case eState.FRIENDS_DELETE_END:
				m_eState = eState.FRIENDS;
				break;

			case eState.FRIENDS_DELETE_NOTICE_START:
				// フレンドリスト削除
				UserDataManager.GetFriendList(false).RemoveAll(friend => friend.m_lUniqueID == m_FriendSelected.m_Friend.m_lUniqueID);
				// Every entry with the selected unique id has just been removed. The shown count
				// is then updated and the list rebuilt before the notice appears.
				PlayerGlobalInterface.Friends.SetFriendCount(UserDataManager.GetFriendCount());
				yield return StartCoroutine(PlayerGlobalInterface.Friends.SetFriendList(UserDataManager.GetFriendList(false)));

				// メッセージ表示
				yield return null;	// 一フレ待つ (Nowloading飛ばし対策)
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(303), false);

				m_eState = eState.FRIENDS_DELETE_NOTICE;
				break;

			// Waits for the close button on the delete notice, then returns to the friend list
			// through the END state.
			case eState.FRIENDS_DELETE_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.FRIENDS_DELETE_NOTICE_END;
				}
				break;

			case eState.FRIENDS_DELETE_NOTICE_END:
				m_eState = eState.FRIENDS;
				break;

			// Same confirmation shape as delete, with message 312 formatted with the friend's
			// name.
			case eState.FRIENDS_REJECT_START:
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9903), UIManager.GetDialogMessage(312, m_FriendSelected.m_Friend.m_strName));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.FRIENDS_REJECT;
				break;

			case eState.FRIENDS_REJECT:
				if (GlobalInterface.UIDialogConfirm.IsClickYesButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					// Stages the unique id for FRIEND_REJECT. A warning returns to FRIENDS;
					// success removes the entry locally.
					UserDataManager.GetTemp().m_lUniqueID = m_FriendSelected.m_Friend.m_lUniqueID;
					// 通信
					SetNetworkState(NetworkManager.eAPI.FRIEND_REJECT, eState.FRIENDS,
						/*   =>   */							  eState.FRIENDS_REJECT_NOTICE_START);
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.FRIENDS_REJECT_END;
				}
				break;

			case eState.FRIENDS_REJECT_END:
				m_eState = eState.FRIENDS;
				break;

			case eState.FRIENDS_REJECT_NOTICE_START:
				// フレンドリスト削除
				UserDataManager.GetFriendList(false).RemoveAll(friend => friend.m_lUniqueID == m_FriendSelected.m_Friend.m_lUniqueID);
				// Rebuilds the list from the friend list after the entry has been removed, then
				// shows the reject notice.
				yield return StartCoroutine(PlayerGlobalInterface.Friends.SetFriendList(UserDataManager.GetFriendList(false)));

				// メッセージ表示
				yield return null;	// 一フレ待つ (Nowloading飛ばし対策)
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(305), false);

				m_eState = eState.FRIENDS_REJECT_NOTICE;
				break;

			case eState.FRIENDS_REJECT_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.FRIENDS_REJECT_NOTICE_END;
				}
				break;

			case eState.FRIENDS_REJECT_NOTICE_END:
				m_eState = eState.FRIENDS;
				break;

			// The approve confirmation uses message 301, without the friend's name.
			case eState.FRIENDS_APPROVE_START:
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9903), UIManager.GetDialogMessage(301));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.FRIENDS_APPROVE;
				break;

			case eState.FRIENDS_APPROVE:
				if (GlobalInterface.UIDialogConfirm.IsClickYesButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					// Stages the unique id for FRIEND_AGREE. A warning returns to FRIENDS; success
					// adds the friend locally.
					UserDataManager.GetTemp().m_lUniqueID = m_FriendSelected.m_Friend.m_lUniqueID;
					// 通信
					SetNetworkState(NetworkManager.eAPI.FRIEND_AGREE, eState.FRIENDS,
						/*   =>   */							  eState.FRIENDS_APPROVE_NOTICE_START);
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.FRIENDS_APPROVE_END;
				}
				break;

			case eState.FRIENDS_APPROVE_END:
				m_eState = eState.FRIENDS;
				break;

			case eState.FRIENDS_APPROVE_NOTICE_START:
				// フレンドリクエスト人数を減らしておく(サーバ側で減っているのであえて)
				UserDataManager.GetUser().m_iFriendRequestCount = Mathf.Max( UserDataManager.GetUser().m_iFriendRequestCount - 1, 0 );

				// フレンドリストに追加
				m_FriendSelected.m_Friend.m_eFriendState = Constant.eFriendState.REGIST;
				// The pending request count was lowered just above, with a floor of zero: 3
				// becomes 2, and 0 stays 0. The approved entry is marked REGIST and appended, so
				// the same object is now both the selection and a member of the friend list.
				UserDataManager.GetFriendList(false).Add(m_FriendSelected.m_Friend);
				PlayerGlobalInterface.Friends.SetFriendCount(UserDataManager.GetFriendCount());
				yield return StartCoroutine(PlayerGlobalInterface.Friends.SetFriendList(UserDataManager.GetFriendList(false)));

				// メッセージ表示
				yield return null;	// 一フレ待つ (Nowloading飛ばし対策)
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(304), false);

				m_eState = eState.FRIENDS_APPROVE_NOTICE;
				break;

			case eState.FRIENDS_APPROVE_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.FRIENDS_APPROVE_NOTICE_END;
				}
				break;

			case eState.FRIENDS_APPROVE_NOTICE_END:
				m_eState = eState.FRIENDS;
				break;

			// Runs after FRIEND_SEARCH, whatever its result. An empty search list shows the
			// no-user notice with the id chosen at search time; otherwise the select-friend panel
			// is built and polled.
			case eState.FRIENDS_SEARCH_START:
				// フレンド探し検索ユーザー一覧開始
				if(UserDataManager.GetFriendSearchList(false).Count <= 0)
				{
					m_eState = eState.FRIENDS_SEARCH_MESSAGE_START;
				}
				else
				{
					PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.FRIENDS_LIST );
					yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateSelectFriend());
					m_eState = eState.FRIENDS_SEARCH;
				}
				break;

			// Leaves when Back is pressed or when sent requests have emptied the search list,
			// sliding the select panel out either way.
			case eState.FRIENDS_SEARCH:
				if(bBack == true ||
				   UserDataManager.GetFriendSearchList(false).Count <= 0)
				{
					PlayerGlobalInterface.SelectFriend.SetOut(false);
					m_eState = eState.FRIENDS_SEARCH_END;
				}
				else
				{
					// Picking a user in the search results opens the request confirmation for that
					// user.
					UIFriendForm.SelectedInfo selected = PlayerGlobalInterface.SelectFriend.GetSelected();

					if(selected != null)
					{
						m_FriendSelected = selected;
						m_eState = eState.FRIENDS_REQUEST_START;
					}
				}
				break;

			// Shows the no-user notice chosen by search type. Closing it returns to the friend
			// list rather than to a search panel, since none was built.
			case eState.FRIENDS_SEARCH_MESSAGE_START:
				// ユーザーが見つからなかったので終了
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(m_iFriendSearchMessageID), false);

				m_eState = eState.FRIENDS_SEARCH_MESSAGE;
				break;

			case eState.FRIENDS_SEARCH_MESSAGE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.FRIENDS_SEARCH_MESSAGE_END;
				}
				break;

			case eState.FRIENDS_SEARCH_MESSAGE_END:
				m_eState = eState.FRIENDS;
				break;

			case eState.FRIENDS_SEARCH_END:
				m_eState = eState.FRIENDS;
				break;

			// The request confirmation uses message 310. Yes sends FRIEND_REQUEST for the picked
			// user; No returns to the search results.
			case eState.FRIENDS_REQUEST_START:
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9903), UIManager.GetDialogMessage(310));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.FRIENDS_REQUEST;
				break;

			case eState.FRIENDS_REQUEST:
				if (GlobalInterface.UIDialogConfirm.IsClickYesButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					// Stages the picked user's unique id for FRIEND_REQUEST. A warning returns to
					// FRIENDS, which leaves the search panel without passing through
					// FRIENDS_SEARCH.
					UserDataManager.GetTemp().m_lUniqueID = m_FriendSelected.m_Friend.m_lUniqueID;
					// 通信
					SetNetworkState(NetworkManager.eAPI.FRIEND_REQUEST, eState.FRIENDS,
						/*   =>   */							  eState.FRIENDS_REQUEST_NOTICE_START);
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.FRIENDS_REQUEST_END;
				}
				break;

			// Declining returns to the search results, not to the friend list.
			case eState.FRIENDS_REQUEST_END:
				m_eState = eState.FRIENDS_SEARCH;
				break;

			case eState.FRIENDS_REQUEST_NOTICE_START:
				// ユーザリストから削除 (SelectFriendFormのリストは削除しなくてよい)
				UserDataManager.GetFriendSearchList(false).RemoveAll(friend => friend.m_lUniqueID == m_FriendSelected.m_Friend.m_lUniqueID);
				// The requested user has been removed from the search list, and the select panel
				// is rebuilt in FRIEND_SEARCH mode. If the list is now empty, FRIENDS_SEARCH
				// closes the panel after the notice.
				yield return StartCoroutine(PlayerGlobalInterface.SelectFriend.SetFriendList(UserDataManager.GetFriendSearchList(false), UISelectFriend.eMode.FRIEND_SEARCH));

				// メッセージ表示
				yield return null;	// 一フレ待つ (Nowloading飛ばし対策)
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(311), false);

				m_eState = eState.FRIENDS_REQUEST_NOTICE;
				break;

			// Waits for the notice to close, then returns to the search results so more users can
			// be picked.
			case eState.FRIENDS_REQUEST_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.FRIENDS_REQUEST_NOTICE_END;
				}
				break;

			case eState.FRIENDS_REQUEST_NOTICE_END:
				m_eState = eState.FRIENDS_SEARCH;
				break;

			// Shows the copy notice; its close returns to the friend list.
			case eState.FRIENDS_INVITE_COPY_NOTICE_START:
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(357), false);

				m_eState = eState.FRIENDS_INVITE_COPY_NOTICE;
				break;

			case eState.FRIENDS_INVITE_COPY_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.FRIENDS_INVITE_COPY_NOTICE_END;
				}
				break;

			case eState.FRIENDS_INVITE_COPY_NOTICE_END:
				m_eState = eState.FRIENDS;
				break;

			// Shown after INVITE_INPUT succeeds; its close returns to the friend list.
			case eState.FRIENDS_INVITE_SEND_NOTICE_START:
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(356), false);

				m_eState = eState.FRIENDS_INVITE_SEND_NOTICE;
				break;

			case eState.FRIENDS_INVITE_SEND_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.FRIENDS_INVITE_SEND_NOTICE_END;
				}
				break;

			case eState.FRIENDS_INVITE_SEND_NOTICE_END:
				m_eState = eState.FRIENDS;
				break;

			// Slides the friend panel out and returns to the top menu.
			case eState.FRIENDS_END:
				PlayerGlobalInterface.Friends.SetOut(false);
				m_eState = eState.TOP_START;
				break;

			// プレゼント ======================================================

			case eState.PRESENTS_GET_LOG:
				// プレゼント画面開始
				SetNetworkState(NetworkManager.eAPI.PRESENT_LOG, eState.TOP,
					/*   =>   */				  eState.PRESENTS_START);
				break;

			// Reached after two requests: PRESENT_LIST sent from TOP, then PRESENT_LOG from
			// PRESENTS_GET_LOG. A warning from either returns to TOP with the player panel still
			// shown.
			case eState.PRESENTS_START:
				PlayerGlobalInterface.Player.SetOut(false);
				yield return null;	// 一フレ待つ (Nowloading飛ばし対策)
				GlobalInterface.UIMenus.SetOneWordHelp(140);
				PlayerGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.PRESENT_BOX );
				PlayerGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				// Builds the present box from the cached present and log lists; this path passes
				// false as the last argument.
				yield return StartCoroutine(PlayerGlobalInterface.Instance.CreatePresents(UserDataManager.GetPresentList(false), UserDataManager.GetPresentLogList(false), false ));

				// 初回メッセージ
				yield return StartCoroutine(FirstDialog(UserDataStructures.Save.eFirst.PRESENT));
				
				m_eState = eState.PRESENTS;
				break;

			// The present box polls, in order: Back, receive-all, a present row, a log row and the
			// serial search button. A later match in the same frame replaces an earlier state
			// choice.
			case eState.PRESENTS:
				if(bBack == true)
				{
					m_eState = eState.PRESENTS_END;
				}

				// Receive-all switches to the all tab and locks the tabs. The No answer,
				// CHECK_COIN_LIMIT_END and PRESENTS_ALLRECEIVE_MESSAGE_END unlock them again.
				if(PlayerGlobalInterface.Presents.IsClickAllReceiveButton() == true)
				{
					PlayerGlobalInterface.Presents.SwitchAllTab();
					PlayerGlobalInterface.Presents.SetEnableTabs(false);
					m_eState = eState.PRESENTS_ALLRECEIVE_CONFIRM_START;
				}

				// A present row with m_bDetail opens the detail view first; any other row goes
				// straight to the receive decision. Either way the tabs are locked.
				PlayerUIPresentForm.SelectedInfo presentSelected = PlayerGlobalInterface.Presents.GetSelected();

				if(presentSelected != null)
				{
					m_PresentSelected = presentSelected;
					PlayerGlobalInterface.Presents.SwitchAllTab();
					PlayerGlobalInterface.Presents.SetEnableTabs(false);

					if( m_PresentSelected.m_Present.m_bDetail == true )
					{
						m_eState = eState.PRESENTS_DETAIL_START;
					}
					else
					{
						m_eState = eState.PRESENTS_RECEIVE_CONFIRM_START;
					}
				}
				else
				{
					// A log row opens a read-only detail view only when it has details; plain log
					// rows are ignored.
					PlayerUIPresentForm.SelectedInfo selectedlog = PlayerGlobalInterface.Presents.GetSelectedLog();
					if( selectedlog != null )
					{
						if( selectedlog.m_Present.m_bDetail == true )
						{
							PlayerGlobalInterface.Presents.SwitchHistoryTab();
							PlayerGlobalInterface.Presents.SetEnableTabs(false);
							m_PresentSelected = selectedlog;

							m_eState = eState.PRESENTS_LOG_DETAIL_START;
						}
					}

					// The serial search switches to its tab and stages the typed code in temp for
					// SERIAL_INPUT. A warning stays on PRESENTS; otherwise
					// PRESENTS_SERIAL_CODE_START reads m_eSerialCodeResult from temp.
					if(PlayerGlobalInterface.Presents.IsClickSearchButton() == true)
					{
						PlayerGlobalInterface.Presents.SwitchSerialNumberTab();
						UserDataManager.GetTemp().m_strSerialCode = PlayerGlobalInterface.Presents.GetSerialCode();
						// 通信
						SetNetworkState(NetworkManager.eAPI.SERIAL_INPUT, eState.PRESENTS,
							/*  =>  */							  eState.PRESENTS_SERIAL_CODE_START);	// 送信の完了を待つ
					}
				}
				break;

			// This single OK dialog serves both the receive-all path and a single coin present.
			// Its END state unlocks the tabs and returns to the list.
			case eState.PRESENTS_CHECK_COIN_LIMIT_START:
				// コイン所持数オーバーなら取得できませんダイアログ表示
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9904), UIManager.GetDialogMessage(406));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.PRESENTS_CHECK_COIN_LIMIT;
				break;

			case eState.PRESENTS_CHECK_COIN_LIMIT:
				if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
				{
					m_eState = eState.PRESENTS_CHECK_COIN_LIMIT_END;
				}
				break;

			// Closing the dialog here rather than in the polling state keeps the same order as the
			// other limit dialogs.
			case eState.PRESENTS_CHECK_COIN_LIMIT_END:
				GlobalInterface.UIDialogConfirm.SetOut(false);
				PlayerGlobalInterface.Presents.SetEnableTabs(true);
				m_eState = eState.PRESENTS;
				break;

			// Coins over their limit block receive-all entirely. If nothing is over a limit, the
			// question is skipped. Otherwise a yes/no question with message 401 comes first.
			case eState.PRESENTS_ALLRECEIVE_CONFIRM_START:
				if(PlayerGlobalInterface.Presents.IsOverTotal(Constant.eItemID.COIN) == true)
				{
					m_eState = eState.PRESENTS_CHECK_COIN_LIMIT_START;
				}
				else if(PlayerGlobalInterface.Presents.IsOverTotal() == false)
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_CONFIRM_END;
				}
				else
				{
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(401));
					GlobalInterface.UIDialogConfirm.SetIn(false);

					m_eState = eState.PRESENTS_ALLRECEIVE_CONFIRM;
				}
				break;
			
			// Yes goes on to receive everything; No unlocks the tabs and returns to the list.
			case eState.PRESENTS_ALLRECEIVE_CONFIRM:
				if(GlobalInterface.UIDialogConfirm.IsClickYesButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.PRESENTS_ALLRECEIVE_CONFIRM_END;
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					PlayerGlobalInterface.Presents.SetEnableTabs(true);
					m_eState = eState.PRESENTS;
				}
				break;
			
			case eState.PRESENTS_ALLRECEIVE_CONFIRM_END:
				// Receive-all stores 0 as the unique id, where the single receive stores one
				// present's id.
				UserDataManager.GetTemp().m_lUniqueID = 0;

				// 受領送信
				bool bGetItem = false;
				List<UserDataStructures.Present>	aRemovePresent = new List<UserDataStructures.Present>();

				// Collects the ordinary items, everything except characters and accessories, and
				// moves them only after the loop. Removing inside this index loop would shift the
				// next item into the current index and skip it. Characters and accessories stay in
				// the list for the later phases.
				for(int i=0; i<UserDataManager.GetPresentList(false).Count; i++)
				{
					if( UserDataManager.GetPresentList(false)[i].m_eItemID != Constant.eItemID.CHARACTER &&
						UserDataManager.GetPresentList(false)[i].m_eItemID != Constant.eItemID.ACCESSORY)
					{
						bGetItem = true;

						// プレゼントリストからログリストに差し替えておく
						aRemovePresent.Add(UserDataManager.GetPresentList(false)[i]);
					}
				}

				// With no ordinary items, no PRESENT_GET is sent. Otherwise the items move to the
				// log and leave the panel before the request; success moves on to the character
				// phase and a warning returns to PRESENTS.
				if(bGetItem == true)
				{
					for(int i=0; i<aRemovePresent.Count; i++)
					{
						UserDataManager.GetPresentLogList(false).Add(aRemovePresent[i]);
						PlayerGlobalInterface.Presents.Remove(aRemovePresent[i]);
						
						UserDataManager.GetPresentList(false).Remove(aRemovePresent[i]);
					}

					SetNetworkState(NetworkManager.eAPI.PRESENT_GET, eState.PRESENTS,
						/*       =>        */							  eState.PRESENTS_ALLRECEIVE_CHARACTER_START);	// 送信の完了を待つ
				}
				else
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_START;
				}
				break;

			// Clears the post list that AddPostCharacter fills, so only this phase's entries are
			// sent. It then snapshots the character presents and starts the cursor at 0.
			case eState.PRESENTS_ALLRECEIVE_CHARACTER_START:
				// キャラクター処理へ
				UserDataManager.GetTemp().m_aPostCharacterList.Clear();

				m_aCharaList.Clear();

				foreach(var item in UserDataManager.GetPresentList(false))
				{
					if(item.m_eItemID == Constant.eItemID.CHARACTER)
					{
						m_aCharaList.Add(item);
					}
				}
				m_iListIndex = 0;

				m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER;
				break;

			case eState.PRESENTS_ALLRECEIVE_CHARACTER:
				// リスト作成
				UserDataManager.eAddCharacterResult eCharacterResult = UserDataManager.eAddCharacterResult.SUCCESS;

				// Example with snapshot [A new, B owned, C new]. A returns SUCCESS and is logged.
				// B returns ERROR_SAME, so the loop breaks with the index still at 1 and the
				// return dialog runs for B. RETURN_END then moves the index to 2 and re-enters
				// here, C succeeds, and the loop ends with SUCCESS.
				while(m_iListIndex < m_aCharaList.Count)
				{
					UserDataStructures.Character character = new UserDataStructures.Character();
					character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(m_aCharaList[m_iListIndex].m_iValue);

					eCharacterResult = UserDataManager.AddCharacter(character);

					// SUCCESS records a NEW post and a character log entry, moves the present to
					// the log and removes its row. Any result other than SUCCESS or ERROR_SAME
					// leaves the present in the list, and the loop moves on.
					if(eCharacterResult == UserDataManager.eAddCharacterResult.SUCCESS)
					{
						AddPostCharacter(m_aCharaList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.NEW);
						UserDataManager.AddCharacterLog(character.m_Character.charaID);

						UserDataManager.GetPresentList(false).Remove(m_aCharaList[m_iListIndex]);
						UserDataManager.GetPresentLogList(false).Add(m_aCharaList[m_iListIndex]);
						PlayerGlobalInterface.Presents.Remove(m_aCharaList[m_iListIndex]);
					}
					else if(eCharacterResult == UserDataManager.eAddCharacterResult.ERROR_SAME)
					{
						break;
					}
					
					m_iListIndex++;
				}

				// 次へ
				if(eCharacterResult == UserDataManager.eAddCharacterResult.ERROR_SAME)
				{
					// eCharacterResult holds the last item's result. An empty snapshot keeps the
					// initial SUCCESS and goes to END.
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_START;
				}
				else
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_END;
				}
				break;

			// PRESENT_CHARA is sent only when something was recorded. Success moves on to the
			// accessory phase; a warning returns to PRESENTS, so the accessory phase does not run.
			case eState.PRESENTS_ALLRECEIVE_CHARACTER_END:
				if(UserDataManager.GetTemp().m_aPostCharacterList.Count > 0)
				{
					SetNetworkState(NetworkManager.eAPI.PRESENT_CHARA, eState.PRESENTS,
						/*   =>   */							   eState.PRESENTS_ALLRECEIVE_ACCESSORY_START);	// 送信の完了を待つ
				}
				else
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_START;
				}
				break;

			// For a duplicate whose return is not enabled, no dialog is shown. RETURN_END moves
			// only return-enabled items, so this present stays in the list.
			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_START:
				if(UserDataManager.IsCharacterReturnEnable(m_aCharaList[m_iListIndex].m_iValue) == false)
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_END;
				}
				else
				{
					// Looks up the owned copy by the present's value to build the return panel.
					UserDataStructures.Character ReturnChara = UserDataManager.GetCharacter(m_aCharaList[m_iListIndex].m_iValue);

					yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateResultReturn(ReturnChara));
					
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN;
				}
				break;

			// Grow power and berry record a RETURN post; level-up and skill-up record a LEVEL_UP
			// post and go on to their result panels. Each handled click adds one post before the
			// panel slides out.
			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN:
				if(PlayerGlobalInterface.ResultReturn.IsClickGrowPowerButton() == true)
				{
					AddPostCharacter(m_aCharaList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);

					PlayerGlobalInterface.ResultReturn.SelectPower();
					PlayerGlobalInterface.ResultReturn.SetOut( false );

					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_END;
				}
				else if(PlayerGlobalInterface.ResultReturn.IsClickLevelupButton() == true)
				{
					AddPostCharacter(m_aCharaList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);

					PlayerGlobalInterface.ResultReturn.SetOut( false );

					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP_START;
				}
				else if(PlayerGlobalInterface.ResultReturn.IsClickBerryButton() == true)
				{
					AddPostCharacter(m_aCharaList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);

					PlayerGlobalInterface.ResultReturn.SelectBerry();
					PlayerGlobalInterface.ResultReturn.SetOut( false );
					
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_END;
				}
				else if(PlayerGlobalInterface.ResultReturn.IsClickSkillupButton() == true)
				{
					AddPostCharacter(m_aCharaList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);

					PlayerGlobalInterface.ResultReturn.SetOut( false );

					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP_START;
				}
				break;

			// Moves the present to the log only when return is enabled, then steps past it and
			// resumes the loop at the next snapshot entry.
			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_END:
				if(UserDataManager.IsCharacterReturnEnable(m_aCharaList[m_iListIndex].m_iValue) == true)
				{
					UserDataManager.GetPresentList(false).Remove(m_aCharaList[m_iListIndex]);
					UserDataManager.GetPresentLogList(false).Add(m_aCharaList[m_iListIndex]);
					PlayerGlobalInterface.Presents.Remove(m_aCharaList[m_iListIndex]);
				}
				m_iListIndex++;
				m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER;
				break;

			// When IsLevelup reports a level change, the character's current level, attack and HP
			// are read before SelectExprience is called and passed to CreateResultLevelup as the
			// old values. Otherwise SelectExprience is still called and the panel is skipped.
			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP_START:
				if(PlayerGlobalInterface.ResultReturn.IsLevelup() == true)
				{
					UserDataStructures.Character LevelupChara = UserDataManager.GetCharacter( m_aCharaList[ m_iListIndex ].m_iValue );
					
					UIResultLevelup.OldValue oldvalue = new UIResultLevelup.OldValue();
					oldvalue.m_iLevel = LevelupChara.GetLevel();
					oldvalue.m_iAttack = LevelupChara.m_iAttack.Value;
					oldvalue.m_iHitPoint = LevelupChara.m_iHitPoint.Value;

					PlayerGlobalInterface.ResultReturn.SelectExprience();

					yield return StartCoroutine( PlayerGlobalInterface.Instance.CreateResultLevelup( LevelupChara, oldvalue ) );
				
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP;
				}
				else
				{
					PlayerGlobalInterface.ResultReturn.SelectExprience();
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP:
				if(PlayerGlobalInterface.ResultLevelup.IsClickOKButton() == true)
				{
					PlayerGlobalInterface.ResultLevelup.SetOut( false );
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_LEVELUP_END:
				m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_END;
				break;

			// Skill-up follows the same shape as level-up, but it captures only the old level for
			// the skill result panel.
			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP_START:
				if(PlayerGlobalInterface.ResultReturn.IsLevelup() == true)
				{
					UserDataStructures.Character SkillupChara = UserDataManager.GetCharacter( m_aCharaList[ m_iListIndex ].m_iValue );
					
					UIResultSkillLevelup.OldValue oldValue = new UIResultSkillLevelup.OldValue();
					oldValue.m_iLevel = SkillupChara.GetLevel();

					PlayerGlobalInterface.ResultReturn.SelectExprience();

					yield return StartCoroutine( PlayerGlobalInterface.Instance.CreateResultSkillLevelup( SkillupChara, oldValue ) );
				
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP;
				}
				else
				{
					PlayerGlobalInterface.ResultReturn.SelectExprience();
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP_END;
				}
				break;

			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP:
				if(PlayerGlobalInterface.ResultSkillLevelup.IsClickOKButton() == true)
				{
					PlayerGlobalInterface.ResultSkillLevelup.SetOut( false );
					m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP_END;
				}
				break;

			case eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_SKILLUP_END:
				m_eState = eState.PRESENTS_ALLRECEIVE_CHARACTER_RETURN_END;
				break;

			// Mirrors the character phase: it clears the accessory post list, snapshots the
			// accessory presents and starts the shared cursor at 0.
			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_START:
				// アクセサリー処理へ
				UserDataManager.GetTemp().m_aPostAccessoryList.Clear();

				m_aAccessoryList.Clear();
				
				foreach(var item in UserDataManager.GetPresentList(false))
				{
					if(item.m_eItemID == Constant.eItemID.ACCESSORY)
					{
						m_aAccessoryList.Add(item);
					}
				}
				m_iListIndex = 0;

				m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY;
				break;

			case eState.PRESENTS_ALLRECEIVE_ACCESSORY:
				// リスト作成
				UserDataManager.eAddAccessoryResult eAccessoryResult = UserDataManager.eAddAccessoryResult.SUCCESS;

				// Same loop as the characters. A SUCCESS records a NEW post and moves the present
				// to the log; ERROR_SAME stops at that item so its return dialog can run; other
				// results leave the present in place.
				while(m_iListIndex < m_aAccessoryList.Count)
				{
					eAccessoryResult = UserDataManager.AddAccessory(new UserDataStructures.Accessory()
					{
						m_Accessory = SingletonMonoBehaviour<ParameterManager>.Instance.GetAccessory(m_aAccessoryList[m_iListIndex].m_iValue)
					});

					if(eAccessoryResult == UserDataManager.eAddAccessoryResult.SUCCESS)
					{
						AddPostAccessory(m_aAccessoryList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostAccessoryInfo.eGetType.NEW);
						
						UserDataManager.GetPresentList(false).Remove(m_aAccessoryList[m_iListIndex]);
						UserDataManager.GetPresentLogList(false).Add(m_aAccessoryList[m_iListIndex]);
						PlayerGlobalInterface.Presents.Remove(m_aAccessoryList[m_iListIndex]);
					}
					else if(eAccessoryResult == UserDataManager.eAddAccessoryResult.ERROR_SAME)
					{
						break;
					}
					m_iListIndex++;
				}

				// 次へ
				if(eAccessoryResult == UserDataManager.eAddAccessoryResult.ERROR_SAME)
				{
					// Only a break on ERROR_SAME leaves that result behind, so it alone leads to
					// the return flow; an empty snapshot goes to END.
					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_START;
				}
				else
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_END;
				}
				break;

			// Sends PRESENT_ACCESSORY only when posts were recorded. Success, or nothing to send,
			// leads to the final notice; a warning returns to PRESENTS.
			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_END:
				if(UserDataManager.GetTemp().m_aPostAccessoryList.Count > 0)
				{
					SetNetworkState(NetworkManager.eAPI.PRESENT_ACCESSORY, eState.PRESENTS,
						/*   =>   */							   eState.PRESENTS_ALLRECEIVE_MESSAGE_START);	// 送信の完了を待つ
				}
				else
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_MESSAGE_START;
				}
				break;

			// A duplicate whose return is not enabled gets no dialog and stays in the present
			// list.
			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_START:
				if(UserDataManager.IsAccessoryReturnEnable(m_aAccessoryList[m_iListIndex].m_iValue) == false)
				{
					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_END;
				}
				else
				{
					yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateAccessoryReturn(m_aAccessoryList[m_iListIndex].m_iValue));

					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN;
				}
				break;

			// Accessories offer only berry, which records RETURN, and level-up, which records
			// LEVEL_UP; until one is clicked this state keeps waiting.
			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN:
				if(PlayerGlobalInterface.AccessoryReturn.IsClickBerryButton() == true)
				{
					AddPostAccessory(m_aAccessoryList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostAccessoryInfo.eGetType.RETURN);

					PlayerGlobalInterface.AccessoryReturn.SelectBerry();
					PlayerGlobalInterface.AccessoryReturn.SetOut( false );
					
					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_END;
				}
				else if(PlayerGlobalInterface.AccessoryReturn.IsClickLevelupButton() == true)
				{
					AddPostAccessory(m_aAccessoryList[m_iListIndex].m_lUniqueID, UserDataStructures.Present.PostAccessoryInfo.eGetType.LEVEL_UP);

					PlayerGlobalInterface.AccessoryReturn.SetOut( false );

					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP_START;
				}
				break;

			// Moves the present to the log only when return is enabled, then advances the shared
			// cursor and resumes the accessory loop.
			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_END:
				if(UserDataManager.IsAccessoryReturnEnable(m_aAccessoryList[m_iListIndex].m_iValue) == true)
				{
					UserDataManager.GetPresentList(false).Remove(m_aAccessoryList[m_iListIndex]);
					UserDataManager.GetPresentLogList(false).Add(m_aAccessoryList[m_iListIndex]);
					PlayerGlobalInterface.Presents.Remove(m_aAccessoryList[m_iListIndex]);
				}
				m_iListIndex++;
				m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY;
				break;

			// When IsLevelup reports a change, SelectExprience is called and the level-up panel is
			// built and slid in explicitly; otherwise only SelectExprience runs.
			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP_START:
				if(PlayerGlobalInterface.AccessoryReturn.IsLevelup() == true)
				{
					PlayerGlobalInterface.AccessoryReturn.SelectExprience();
					yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateAccessoryLevelup(m_aAccessoryList[m_iListIndex].m_iValue));
					PlayerGlobalInterface.AccessoryLevelup.SetIn( false );

					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP;
				}
				else
				{
					PlayerGlobalInterface.AccessoryReturn.SelectExprience();
					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP:
				if(PlayerGlobalInterface.AccessoryLevelup.IsClickOKButton() == true)
				{
					PlayerGlobalInterface.AccessoryLevelup.SetOut(false);
					m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_LEVELUP_END:
				m_eState = eState.PRESENTS_ALLRECEIVE_ACCESSORY_RETURN_END;
				break;

			// Shows one summary notice after both phases, whatever was received.
			case eState.PRESENTS_ALLRECEIVE_MESSAGE_START:
				// 最後にメッセージを表示
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(404), false);

				m_eState = eState.PRESENTS_ALLRECEIVE_MESSAGE;
				break;

			case eState.PRESENTS_ALLRECEIVE_MESSAGE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);

					m_eState = eState.PRESENTS_ALLRECEIVE_MESSAGE_END;
				}
				break;

			// Unlocks the tabs that were locked when receive-all began.
			case eState.PRESENTS_ALLRECEIVE_MESSAGE_END:
				PlayerGlobalInterface.Presents.SetEnableTabs(true);
				m_eState = eState.PRESENTS;
				break;

			// Builds the detail panel for the selected present; the next state polls its receive
			// and close buttons.
			case eState.PRESENTS_DETAIL_START:
				yield return StartCoroutine (PlayerGlobalInterface.Instance.CreatePresentDetails ( m_PresentSelected.m_Present ) );
				m_eState = eState.PRESENTS_DETAIL;
				break;

			// Receive and close are both checked. If both fire in the same frame, close wins
			// because it is assigned last.
			case eState.PRESENTS_DETAIL:
				if ( PlayerGlobalInterface.PresentDetails.IsClickReceiveButton() == true )
				{
					m_eState = eState.PRESENTS_RECEIVE_CONFIRM_START;
				}

				if ( PlayerGlobalInterface.PresentDetails.IsClickCloseButton() == true)
				{
					m_eState = eState.PRESENTS_DETAIL_END;
				}
				break;

			// Reached after receiving from a detail view whose receive button has been hidden;
			// only close remains.
			case eState.PRESENTS_DETAIL_CLOSE:
				if ( PlayerGlobalInterface.PresentDetails.IsClickCloseButton() == true)
				{
					m_eState = eState.PRESENTS_DETAIL_END;
				}
				break;

			// Slides the detail panel out and unlocks the tabs, the same way whether or not the
			// present was received.
			case eState.PRESENTS_DETAIL_END:
				PlayerGlobalInterface.PresentDetails.SetOut ( false );
				PlayerGlobalInterface.Presents.SetEnableTabs(true);
				m_eState = eState.PRESENTS;
				break;

			// Characters and accessories have their own flows. Other items check limits here: a
			// coin over its limit is refused, other items over a limit get a yes/no question, and
			// items within limits are sent with no question.
			case eState.PRESENTS_RECEIVE_CONFIRM_START:
				// 報酬に応じて処理を変える
				switch(m_PresentSelected.m_Present.m_eItemID)
				{
				case Constant.eItemID.CHARACTER:
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_START;
					break;

				case Constant.eItemID.ACCESSORY:
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_START;
					break;

				default:
					if( PlayerGlobalInterface.Presents.IsOver(m_PresentSelected.m_Present) == true)
					{
						if(m_PresentSelected.m_Present.m_eItemID == Constant.eItemID.COIN)
						{
							// コイン所持数が上限を超えていれば受け取れない
							m_eState = eState.PRESENTS_CHECK_COIN_LIMIT_START;
							// This break leaves only the inner switch; the outer break after it
							// then ends the case.
							break;
						}

						// 報酬受け取る？ダイアログ表示
						GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
						
						// The confirmation and the later notice are paired: 402 with 403 when
						// IsAlreadyMax is true, otherwise 401 with 400.
						if(PlayerGlobalInterface.Presents.IsAlreadyMax(m_PresentSelected.m_Present) == true)
						{
							GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(402));
							m_iPresentMessageID = 403;
						}
						else
						{
							GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(401));
							m_iPresentMessageID = 400;
						}
						GlobalInterface.UIDialogConfirm.SetIn(false);

						m_eState = eState.PRESENTS_RECEIVE_CONFIRM;
					}
					else
					{
						// Not over any limit, so there is no question and the default notice 400
						// is used.
						m_iPresentMessageID = 400;
						m_eState = eState.PRESENTS_RECEIVE_CONFIRM_END;
					}
					break;
				}
				break;

			// Yes sends the receive; No unlocks the tabs and returns to the list with the present
			// untouched.
			case eState.PRESENTS_RECEIVE_CONFIRM:
				if(GlobalInterface.UIDialogConfirm.IsClickYesButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.PRESENTS_RECEIVE_CONFIRM_END;
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true)
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					PlayerGlobalInterface.Presents.SetEnableTabs(true);
					m_eState = eState.PRESENTS;
				}
				break;

			// Stages this present's unique id for PRESENT_GET. A warning returns to PRESENTS with
			// the tabs still locked.
			case eState.PRESENTS_RECEIVE_CONFIRM_END:
				UserDataManager.GetTemp().m_lUniqueID = m_PresentSelected.m_Present.m_lUniqueID;

				// 受領送信
				SetNetworkState(NetworkManager.eAPI.PRESENT_GET, eState.PRESENTS,
					/*       =>        */							  eState.PRESENTS_RECEIVE_MESSAGE_START);	// 送信の完了を待つ
				break;

			// Runs after PRESENT_GET, PRESENT_CHARA or PRESENT_ACCESSORY succeeds for one present.
			// It moves the present to the log and removes its row, then shows the notice chosen
			// earlier.
			case eState.PRESENTS_RECEIVE_MESSAGE_START:
				UserDataManager.GetPresentList(false).Remove(m_PresentSelected.m_Present);
				UserDataManager.GetPresentLogList(false).Add(m_PresentSelected.m_Present);
				PlayerGlobalInterface.Presents.Remove(m_PresentSelected.m_Present);
				
				// 受領しました的なダイアログ表示
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(m_iPresentMessageID), false);

				m_eState = eState.PRESENTS_RECEIVE_MESSAGE;
				break;

			case eState.PRESENTS_RECEIVE_MESSAGE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);

					m_eState = eState.PRESENTS_RECEIVE_MESSAGE_END;
				}
				break;

			// If the present came from a detail view, its receive button is hidden and only the
			// close is awaited; otherwise the tabs unlock and the list resumes.
			case eState.PRESENTS_RECEIVE_MESSAGE_END:
				if(m_PresentSelected.m_Present.m_bDetail == true)
				{
					PlayerGlobalInterface.PresentDetails.ReceiveButtonSetActive(false);
					m_eState = eState.PRESENTS_DETAIL_CLOSE;
				}
				else
				{
					PlayerGlobalInterface.Presents.SetEnableTabs(true);
					m_eState = eState.PRESENTS;
				}
				break;

			// AddAccessory runs before the return-enable check, so its result is already computed
			// even when the limit dialog then takes over.
			case eState.PRESENTS_RECEIVE_ACCESSORY_START:
				UserDataManager.GetTemp().m_aPostAccessoryList.Clear();

				UserDataStructures.Accessory tmpAccessory = new UserDataStructures.Accessory();
				tmpAccessory.m_Accessory = SingletonMonoBehaviour<ParameterManager>.Instance.GetAccessory(m_PresentSelected.m_Present.m_iValue);
				
				UserDataManager.eAddAccessoryResult eReceiveAccessoryResult = UserDataManager.AddAccessory( tmpAccessory );

				// The return-enable check comes first: when it is false, the limit dialog is shown
				// whatever AddAccessory returned.
				if(UserDataManager.IsAccessoryReturnEnable(tmpAccessory.m_Accessory.AccessoryID) == false)
				{
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_LIMIT_START;
				}
				else if(eReceiveAccessoryResult == UserDataManager.eAddAccessoryResult.ERROR_SAME)
				{
					m_iPresentMessageID = 400;
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_START;
				}
				else if(eReceiveAccessoryResult == UserDataManager.eAddAccessoryResult.SUCCESS)
				{
					m_iPresentMessageID = 400;
					AddPostAccessory(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostAccessoryInfo.eGetType.NEW);
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY;
				}
				else
				{
					// Any other add result unlocks the tabs and returns to the list with no
					// notice.
					PlayerGlobalInterface.Presents.SetEnableTabs(true);
					m_eState = eState.PRESENTS;
				}
				break;

			// Pass-through state; it costs one frame before the request.
			case eState.PRESENTS_RECEIVE_ACCESSORY:
				m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_END;
				break;

			// Sends the recorded post, NEW or a return choice; success shows the receive notice.
			case eState.PRESENTS_RECEIVE_ACCESSORY_END:
				// 受領送信
				SetNetworkState(NetworkManager.eAPI.PRESENT_ACCESSORY, eState.PRESENTS,
					/*       =>        */								 eState.PRESENTS_RECEIVE_MESSAGE_START);	// 送信の完了を待つ
				break;

			// The title and body messages come from GetDialogContainMessage, and the character
			// limit dialog uses the same pair.
			case eState.PRESENTS_RECEIVE_ACCESSORY_LIMIT_START:
				// アクセサリーが満杯ダイアログ表示
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogContainMessage(9932), UIManager.GetDialogContainMessage(9203));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_LIMIT;
				break;

			case eState.PRESENTS_RECEIVE_ACCESSORY_LIMIT:
				if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
				{
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_LIMIT_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_ACCESSORY_LIMIT_END:
				GlobalInterface.UIDialogConfirm.SetOut(false);
				PlayerGlobalInterface.Presents.SetEnableTabs(true);
				m_eState = eState.PRESENTS;
				break;

			// Builds the return panel for the accessory id held in the present's value.
			case eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_START:
				// 返却リザルト開始
				yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateAccessoryReturn(m_PresentSelected.m_Present.m_iValue));

				m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN;
				break;

			// Same two choices as in receive-all, but each leads back to a single-present send
			// rather than to the next item in a loop.
			case eState.PRESENTS_RECEIVE_ACCESSORY_RETURN:
				if(PlayerGlobalInterface.AccessoryReturn.IsClickBerryButton() == true)
				{
					AddPostAccessory(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostAccessoryInfo.eGetType.RETURN);

					PlayerGlobalInterface.AccessoryReturn.SelectBerry();
					PlayerGlobalInterface.AccessoryReturn.SetOut( false );
					
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_END;
				}
				else if(PlayerGlobalInterface.AccessoryReturn.IsClickLevelupButton() == true)
				{
					AddPostAccessory(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostAccessoryInfo.eGetType.LEVEL_UP);

					PlayerGlobalInterface.AccessoryReturn.SetOut( false );

					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP_START;
				}
				break;

			// Every return choice ends here and sends PRESENT_ACCESSORY through
			// RECEIVE_ACCESSORY_END.
			case eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_END:
				// 受領送信
				m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_END;
				break;

			// When IsLevelup reports a change, SelectExprience is called and the level-up panel is
			// built and slid in; otherwise only SelectExprience runs.
			case eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP_START:
				if(PlayerGlobalInterface.AccessoryReturn.IsLevelup() == true)
				{
					PlayerGlobalInterface.AccessoryReturn.SelectExprience();
					// アクセサリーレベルアップダイアログ表示
					yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateAccessoryLevelup(m_PresentSelected.m_Present.m_iValue));
					PlayerGlobalInterface.AccessoryLevelup.SetIn( false );

					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP;
				}
				else
				{
					PlayerGlobalInterface.AccessoryReturn.SelectExprience();
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP:
				if(PlayerGlobalInterface.AccessoryLevelup.IsClickOKButton() == true)
				{
					PlayerGlobalInterface.AccessoryLevelup.SetOut(false);
					m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_LEVELUP_END:
				m_eState = eState.PRESENTS_RECEIVE_ACCESSORY_RETURN_END;
				break;

			// Clears the character post list so that only this present's entry is sent.
			case eState.PRESENTS_RECEIVE_CHARACTER_START:
				UserDataManager.GetTemp().m_aPostCharacterList.Clear();

				{
					// The braces scope these locals so they don't clash with same-named locals in
					// other cases of this switch.
					UserDataStructures.Character tmpCharacter = new UserDataStructures.Character();
					tmpCharacter.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(m_PresentSelected.m_Present.m_iValue);
					UserDataManager.eAddCharacterResult eReceiveCharacterResult = UserDataManager.AddCharacter(tmpCharacter);

					// The checks run in order: return not enabled, then full, then new, then
					// duplicate. Any other result unlocks the tabs and returns silently.
					if(UserDataManager.IsCharacterReturnEnable( tmpCharacter.m_Character.charaID ) == false)
					{
						m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR_START;
					}
					else if(eReceiveCharacterResult == UserDataManager.eAddCharacterResult.ERROR_LIMIT)
					{
						m_eState = eState.PRESENTS_RECEIVE_CHARACTER_LIMIT_START;
					}
					else if(eReceiveCharacterResult == UserDataManager.eAddCharacterResult.SUCCESS)
					{
						m_iPresentMessageID = 400;
						AddPostCharacter(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.NEW);
						UserDataManager.AddCharacterLog(tmpCharacter.m_Character.charaID);
						m_eState = eState.PRESENTS_RECEIVE_CHARACTER;
					}
					else if(eReceiveCharacterResult == UserDataManager.eAddCharacterResult.ERROR_SAME)
					{
						// An owned character leads to the return choices, and the default notice
						// is used after the send.
						m_iPresentMessageID = 400;
						m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_START;
					}
					else
					{
						PlayerGlobalInterface.Presents.SetEnableTabs(true);
						m_eState = eState.PRESENTS;
					}
				}
				break;

			// Full-roster dialog; its OK unlocks the tabs and returns to the list.
			case eState.PRESENTS_RECEIVE_CHARACTER_LIMIT_START:
				// キャラ満杯
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogContainMessage(9932), UIManager.GetDialogContainMessage(9203));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.PRESENTS_RECEIVE_CHARACTER_LIMIT;
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_LIMIT:
				if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
				{
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_LIMIT_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_LIMIT_END:
				GlobalInterface.UIDialogConfirm.SetOut(false);
				PlayerGlobalInterface.Presents.SetEnableTabs(true);
				m_eState = eState.PRESENTS;
				break;

			// Pass-through state; it costs one frame before the request.
			case eState.PRESENTS_RECEIVE_CHARACTER:
				m_eState = eState.PRESENTS_RECEIVE_CHARACTER_END;
				break;

			// Sends PRESENT_CHARA for the recorded post. Success shows the receive notice; a
			// warning returns to PRESENTS.
			case eState.PRESENTS_RECEIVE_CHARACTER_END:
				SetNetworkState(NetworkManager.eAPI.PRESENT_CHARA, eState.PRESENTS,
					/*  =>  */								   eState.PRESENTS_RECEIVE_MESSAGE_START);	// 送信の完了を待つ
				break;

			// Looks up the owned copy by the present's value to build the return panel.
			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_START:
				{
					UserDataStructures.Character ReturnChara = UserDataManager.GetCharacter(m_PresentSelected.m_Present.m_iValue);

					yield return StartCoroutine(PlayerGlobalInterface.Instance.CreateResultReturn(ReturnChara));
				}
				m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN;
				break;

			// Shown when return is not enabled for this character. Its OK unlocks the tabs and
			// returns to the list with the present untouched.
			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR_START:
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9904), UIManager.GetDialogMessage(407));
				GlobalInterface.UIDialogConfirm.SetIn(false);

				m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR;
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR:
				if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
				{
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_ERROR_END:
				GlobalInterface.UIDialogConfirm.SetOut(false);
				PlayerGlobalInterface.Presents.SetEnableTabs(true);
				m_eState = eState.PRESENTS;
				break;

			// Same four choices and the same post types as in receive-all, but each path ends at
			// RECEIVE_CHARACTER_END, which sends PRESENT_CHARA.
			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN:
				if(PlayerGlobalInterface.ResultReturn.IsClickGrowPowerButton() == true)
				{
					AddPostCharacter(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);

					PlayerGlobalInterface.ResultReturn.SelectPower();
					PlayerGlobalInterface.ResultReturn.SetOut( false );

					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_END;
				}
				else if(PlayerGlobalInterface.ResultReturn.IsClickLevelupButton() == true)
				{
					AddPostCharacter(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);

					PlayerGlobalInterface.ResultReturn.SetOut( false );

					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP_START;
				}
				else if(PlayerGlobalInterface.ResultReturn.IsClickBerryButton() == true)
				{
					AddPostCharacter(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);

					PlayerGlobalInterface.ResultReturn.SelectBerry();
					PlayerGlobalInterface.ResultReturn.SetOut( false );
					
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_END;
				}
				else if(PlayerGlobalInterface.ResultReturn.IsClickSkillupButton() == true)
				{
					AddPostCharacter(m_PresentSelected.m_Present.m_lUniqueID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);

					PlayerGlobalInterface.ResultReturn.SetOut( false );

					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP_START;
				}
				break;

			// All return choices join here, so a single PRESENT_CHARA is sent after the panels
			// close.
			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_END:
				m_eState = eState.PRESENTS_RECEIVE_CHARACTER_END;
				break;

			// Captures the old level, attack and HP before SelectExprience, as in receive-all, to
			// feed the level-up panel.
			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP_START:
				if(PlayerGlobalInterface.ResultReturn.IsLevelup() == true)
				{
					UserDataStructures.Character LevelupChara = UserDataManager.GetCharacter( m_PresentSelected.m_Present.m_iValue );
					
					UIResultLevelup.OldValue oldvalue = new UIResultLevelup.OldValue();
					oldvalue.m_iLevel = LevelupChara.GetLevel();
					oldvalue.m_iAttack = LevelupChara.m_iAttack.Value;
					oldvalue.m_iHitPoint = LevelupChara.m_iHitPoint.Value;

					PlayerGlobalInterface.ResultReturn.SelectExprience();

					yield return StartCoroutine( PlayerGlobalInterface.Instance.CreateResultLevelup( LevelupChara, oldvalue ) );
				
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP;
				}
				else
				{
					PlayerGlobalInterface.ResultReturn.SelectExprience();
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP:
				if(PlayerGlobalInterface.ResultLevelup.IsClickOKButton() == true)
				{
					PlayerGlobalInterface.ResultLevelup.SetOut( false );
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_LEVELUP_END:
				m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_END;
				break;

			// Skill-up captures only the old level, then waits for the skill result panel's OK
			// before joining the return end.
			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP_START:
				if(PlayerGlobalInterface.ResultReturn.IsLevelup() == true)
				{
					UserDataStructures.Character SkillupChara = UserDataManager.GetCharacter( m_PresentSelected.m_Present.m_iValue );
					
					UIResultSkillLevelup.OldValue oldValue = new UIResultSkillLevelup.OldValue();
					oldValue.m_iLevel = SkillupChara.GetLevel();

					PlayerGlobalInterface.ResultReturn.SelectExprience();

					yield return StartCoroutine( PlayerGlobalInterface.Instance.CreateResultSkillLevelup( SkillupChara, oldValue ) );
				
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP;
				}
				else
				{
					PlayerGlobalInterface.ResultReturn.SelectExprience();
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP:
				if(PlayerGlobalInterface.ResultSkillLevelup.IsClickOKButton() == true)
				{
					PlayerGlobalInterface.ResultSkillLevelup.SetOut( false );
					m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP_END;
				}
				break;

			case eState.PRESENTS_RECEIVE_CHARACTER_RETURN_SKILLUP_END:
				m_eState = eState.PRESENTS_RECEIVE_CHARACTER_RETURN_END;
				break;

			// Log entries have already been received, so the detail view hides its receive button.
			case eState.PRESENTS_LOG_DETAIL_START:
				yield return StartCoroutine (PlayerGlobalInterface.Instance.CreatePresentDetails ( m_PresentSelected.m_Present ) );
				PlayerGlobalInterface.PresentDetails.ReceiveButtonSetActive ( false );

				m_eState = eState.PRESENTS_LOG_DETAIL;
				break;

			case eState.PRESENTS_LOG_DETAIL:

				if ( PlayerGlobalInterface.PresentDetails.IsClickCloseButton() == true)
				{
					m_eState = eState.PRESENTS_LOG_DETAIL_END;
				}
				break;

			// Slides the detail panel out and unlocks the tabs locked when the log row was picked.
			case eState.PRESENTS_LOG_DETAIL_END:
				PlayerGlobalInterface.PresentDetails.SetOut ( false );
				PlayerGlobalInterface.Presents.SetEnableTabs(true);
				m_eState = eState.PRESENTS;
				break;

			// シリアルコード入力 ==============================================

			case eState.PRESENTS_SERIAL_CODE_START:
				// OK refetches the present list so the new gift appears. A warning there goes to
				// SERIAL_CODE_ERROR, which reports it with the NG message.
				if(UserDataManager.GetTemp().m_eSerialCodeResult == Constant.eSerialCodeResult.OK)
				{
					// プレゼントリスト取得
					SetNetworkState(NetworkManager.eAPI.PRESENT_LIST, eState.PRESENTS_SERIAL_CODE_ERROR,
						/*    =>    */								  eState.PRESENTS_SERIAL_CODE_SUCCESS);	// 送信の完了を待つ
				}
				else
				{
					// シリアルコード入力結果メッセージ表示
					int message_id = 419;

					// Maps each failure result to its message id. 419 is also the fallback for any
					// result not listed.
					switch(UserDataManager.GetTemp().m_eSerialCodeResult)
					{
					case Constant.eSerialCodeResult.NG:			message_id = 419;	break;
					case Constant.eSerialCodeResult.INVALID:	message_id = 420;	break;
					case Constant.eSerialCodeResult.SPENT:		message_id = 421;	break;
					case Constant.eSerialCodeResult.ENTERED:	message_id = 422;	break;
					case Constant.eSerialCodeResult.LIMIT:		message_id = 423;	break;
					case Constant.eSerialCodeResult.MAINTENANCE:message_id = 424;	break;
					}
					GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(message_id));
					GlobalInterface.UIDialogNotice.SetIn(false);

					// Close clicks are ignored for 0.5 s after the notice appears, as
					// PRESENTS_SERIAL_CODE skips while the wait runs.
					Utility.WaitForTime(0.5f);

					m_eState = eState.PRESENTS_SERIAL_CODE;
				}
				break;

			// Shared close-wait for both the success and the failure notices; closing returns to
			// the present list through SERIAL_CODE_END.
			case eState.PRESENTS_SERIAL_CODE:
				// ウェイト中はスキップ
				if(Utility.IsWaitForTime() == true)
				{
					break;
				}
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
				{
					GlobalInterface.UIDialogNotice.SetOut(false);

					m_eState = eState.PRESENTS_SERIAL_CODE_END;
				}
				break;

			// Rebuilds the list panel from the refetched presents and empties the code field
			// before showing the success notice.
			case eState.PRESENTS_SERIAL_CODE_SUCCESS:
				// プレゼントリストを再生成
				yield return StartCoroutine(PlayerGlobalInterface.Presents.SetPresentList(UserDataManager.GetPresentList(false)));
				// シリアルコード入力ボックスを空に
				PlayerGlobalInterface.Presents.ClearSerialCode();

				// 入力結果メッセージ表示
				GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(405));
				GlobalInterface.UIDialogNotice.SetIn(false);
				// No timer is started on this path, so the close check waits only on a timer still
				// running from before.
				m_eState = eState.PRESENTS_SERIAL_CODE;
				break;

			// Turns a failed refetch into NG, so the next pass shows message 419 through the
			// normal failure path.
			case eState.PRESENTS_SERIAL_CODE_ERROR:
				// コードを不明に設定して先頭に戻る
				UserDataManager.GetTemp().m_eSerialCodeResult = Constant.eSerialCodeResult.NG;

				m_eState = eState.PRESENTS_SERIAL_CODE_START;
				break;

			// Pass-through back to the present list; the serial tab stays selected.
			case eState.PRESENTS_SERIAL_CODE_END:
				m_eState = eState.PRESENTS;
				break;


			// Slides the present box out and returns to the top menu.
			case eState.PRESENTS_END:
				PlayerGlobalInterface.Presents.SetOut(false);
				m_eState = eState.TOP_START;
				break;


			// ネットワーク ====================================================

			case eState.NETWORK:
				// The request is created on the first frame in NETWORK from the m_eAPI stored by
				// SetNetworkState, then polled on later frames.
				if(m_NetworkRequest == null)
				{
					m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(m_eAPI);
				}

				if(m_NetworkRequest.IsEnd() == true)
				{
					// WARNING_PREV resumes at the stored previous state; RETURN_TITLE leaves for
					// the title scene at once; every other result resumes at the stored next
					// state.
					switch(m_NetworkRequest.GetResult())
					{
					case NetworkRequest.eResult.WARNING_PREV:
						m_eState = m_ePrevState;
						break;

					case NetworkRequest.eResult.RETURN_TITLE:
						SceneManager.Instance.RequestTransition(SceneManager.eScene.Title);
						yield break;

					default:
						m_eState = m_eNextState;
						break;
					}

					// Destroying and clearing the request lets the next SetNetworkState start a
					// fresh one. The RETURN_TITLE branch leaves before this point.
					Destroy(m_NetworkRequest);
					m_NetworkRequest = null;
				}
				break;
			}

			// One state per frame: even states that only assign m_eState wait a frame before the
			// next state runs.
			yield return null;
		}
	}

	/// <summary>
	/// Appends one post entry, pairing a present id with how it was obtained, to the temp list that
	/// the PRESENT_CHARA request follows. Both the single and receive-all flows clear that list
	/// before filling it.
	/// </summary>
	private void AddPostCharacter(long lPresentId, UserDataStructures.Present.PostCharacterInfo.eGetType eGetType)
	{
		UserDataStructures.Present.PostCharacterInfo	tmp = new UserDataStructures.Present.PostCharacterInfo();

		tmp.m_eGetType		= eGetType;
		tmp.m_lPresentID	= lPresentId;

		UserDataManager.GetTemp().m_aPostCharacterList.Add(tmp);
	}

	/// <summary>
	/// The accessory counterpart of AddPostCharacter: it fills the temp accessory post list sent
	/// with PRESENT_ACCESSORY.
	/// </summary>
	private void AddPostAccessory(long lPresentId, UserDataStructures.Present.PostAccessoryInfo.eGetType eGetType)
	{
		UserDataStructures.Present.PostAccessoryInfo	tmp = new UserDataStructures.Present.PostAccessoryInfo();

		tmp.m_eGetType		= eGetType;
		tmp.m_lPresentID	= lPresentId;

		UserDataManager.GetTemp().m_aPostAccessoryList.Add(tmp);
	}

	/// <summary>
	/// Only records the call. The request itself is created by the NETWORK case on the next frame.
	/// prev and next are overwritten by each call, so only one request can be pending at a time.
	/// </summary>
	private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next)
	{
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	/// <summary>
	/// Shows a first-visit help dialog for one screen and waits for its OK, then saves the flag so
	/// it is not shown again. It returns at once when the flag is already saved or a tutorial is
	/// running; in that case nothing is saved, so the dialog can still appear later.
	/// </summary>
	private IEnumerator FirstDialog(UserDataStructures.Save.eFirst first)
	{
		if(UserDataManager.GetSave().IsFirst(first) == false)
		{
			yield break;
		}

		// チュートリアル中は出さない
		if( TutorialManager.IsTutorial() == true )
		{
			yield break;
		}

		// Values outside the four cases leave both ids at 0.
		int subtitle_id = 0;
		int contents_id = 0;

		switch (first)
		{
		case UserDataStructures.Save.eFirst.PLAYER_INFORMATION:
			subtitle_id = 4;
			contents_id = 104;
			break;
		case UserDataStructures.Save.eFirst.MISSION:
			subtitle_id = 5;
			contents_id = 105;
			break;
		case UserDataStructures.Save.eFirst.FRIEND:
			subtitle_id = 6;
			contents_id = 106;
			break;
		case UserDataStructures.Save.eFirst.PRESENT:
			subtitle_id = 7;
			contents_id = 107;
			break;
		}
			
		// Each pair is a subtitle id and a content id passed to the dialog builder.
		yield return StartCoroutine (PlayerGlobalInterface.Instance.CreateDialogFirst (subtitle_id, contents_id) );
		
		// Polls the OK button once per frame; the caller's state waits inside this loop meanwhile.
		while(true)
		{
			if ( PlayerGlobalInterface.DialogFirst.IsClickOKButton() == true )
			{
				PlayerGlobalInterface.DialogFirst.SetOut(false);
				break;
			}

			yield return null;
		}

		// Saves the flag only after OK, so leaving the dialog unanswered keeps it pending.
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveFirstDialogData(first);

		yield break;
	}

	/// <summary>
	/// Shows the dance-hall notice and returns once it is closed. Execute then carries on in the
	/// same state without changing scene.
	/// </summary>
	private IEnumerator DanceHallClose()
	{
		GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(125));
		GlobalInterface.UIDialogNotice.SetIn(false);

		while(true)
		{
			if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
			{
				GlobalInterface.UIDialogNotice.SetOut(false);
				break;
			}
			yield return null;
		}

		yield break;
	}

	/// <summary>
	/// Runs the base teardown first, then stops all sound effects and releases the player UI that
	/// Callback_Setup created and initialized.
	/// </summary>
	public override IEnumerator OnDestroyCB()
	{
		yield return StartCoroutine(base.OnDestroyCB());

		SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();

		PlayerGlobalInterface.Instance.UnInitialize();
		yield break;
	}
}
