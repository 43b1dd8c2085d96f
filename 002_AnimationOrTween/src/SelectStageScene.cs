/*
 * Runs the stage-selection scene as a state machine that advances one step per frame.
 * Callback_Setup loads player data, and login-bonus data when it is flagged, over the network. It
 * then prepares the shared SelectStageGlobalInterface UI and music and sets m_eState to START.
 * From there Execute works through the startup popups (buddy request, login bonus, notices, deal,
 * buddy, ranking results), the area, dance-hall and stage unlock sequences and the event-stage
 * appearance before reaching TOP, where map, banner and button input lead to stage start, team
 * editing, friend choice, stamina checks, item use, the shop or a scene change. Every server call
 * goes through SetNetworkState, which parks the machine in NETWORK with a state to return to on a
 * warning and a state to go to on success, while tutorials replace TOP with a script loop and
 * OnTransitionCB/OnDestroyCB send pending team edits, clear per-visit data and undo setup's UI
 * swap.
 */
using System.Collections;
using UnityEngine;

//====================================================================================================
/*!
	@brief	ステージ選択シーン
*/
//====================================================================================================
public class SelectStageScene : UISceneBase
{
	/// <summary>
	/// Each value is one step of the Execute switch, mostly in triples: X_START builds or shows
	/// something, X polls it every frame, and X_END tears it down and picks the next flow.
	/// Declaration order matters because Execute lets menu-chosen scene changes through only when
	/// m_eState &gt;= TOP. Every value declared from TOP onward, including the tutorial states and
	/// NETWORK, therefore counts as interactive, while everything before TOP (startup popups,
	/// unlock animations) cannot be interrupted by the shared menus.
	/// </summary>
	public enum eState
	{
		/// <summary>
		/// An eState field that was never assigned reads as NONE, and no case in Execute handles
		/// it, so the loop only yields each frame until Callback_Setup stores START.
		/// </summary>
		NONE = 0,

		START,				//!< 開始

		/// <summary>
		/// Buddy-request offer; it runs only when the user has a battle friend who is not in REGIST
		/// state and the friend count is below FRIEND_MAX.
		/// </summary>
		BUDDY_APPLY_START,			//!< バディ申請開始
		BUDDY_APPLY,				//!< バディ申請中
		BUDDY_APPLY_NOTICE_START,	//!< バディ申請お知らせ開始
		BUDDY_APPLY_NOTICE,			//!< バディ申請お知らせ中
		BUDDY_APPLY_NOTICE_END,		//!< バディ申請お知らせ終了
		BUDDY_APPLY_END,			//!< バディ申請終了

		/// <summary>
		/// Login bonus popup; it is shown only while the bonus item id is something other than
		/// INVALID.
		/// </summary>
		LOGIN_BONUS_START,			//!< ログインボーナス開始
		LOGIN_BONUS,				//!< ログインボーナス中
		LOGIN_BONUS_END,			//!< ログインボーナス終了

		/// <summary>
		/// News notices; they are fetched with the NEWS call only when the user's m_bNotice flag is
		/// set and no tutorial is running.
		/// </summary>
		NOTICE_START,				//!< お知らせ開始
		NOTICE_CREATE,				//!< お知らせ生成
		NOTICE,						//!< お知らせ中
		NOTICE_TRANSITION_PLAYER,	//!< お知らせ　プレイヤー画面遷移
		NOTICE_END,					//!< お知らせ終了

		/// <summary>
		/// Completed-trade popup; it is skipped when SelectStageGlobalInterface.Deal is null.
		/// </summary>
		DEAL_START,					//!< 取引成立開始
		DEAL,						//!< 取引成立中
		DEAL_END,					//!< 取引成立終了

		/// <summary>
		/// Buddy popup; it is skipped when SelectStageGlobalInterface.Buddy is null.
		/// </summary>
		BUDDY_START,						//!< バディ開始
		BUDDY,								//!< バディ中
		BUDDY_TRANSITION_PLAYER,			//!< バディ申請画面遷移
		BUDDY_END,							//!< バディ終了

		/// <summary>
		/// Ranking results loop; it repeats once per entry in the dance hall's m_aResultList.
		/// </summary>
		RANKING_RESULT_START,		//!< ランキング獲得開始
		RANKING_RESULT,				//!< ランキング獲得中
		RANKING_RESULT_END,			//!< ランキング獲得終了

		/// <summary>
		/// Area unlock sequence: the camera moves to the lock, the key opens, the next area's
		/// clouds clear, and a message is shown. The sequence runs only when a locked area's trophy
		/// requirement is met.
		/// </summary>
		AREA_RELEASE_START,			//!< エリア開放　開始

		AREA_RELEASE_KEY_START,		//!< エリア開放　鍵開放開始
		AREA_RELEASE_KEY,			//!< エリア開放　鍵開放中
		AREA_RELEASE_KEY_END,		//!< エリア開放　鍵開放終了

		AREA_RELEASE_CLOUD_START,	//!< エリア開放　雲開放開始
		AREA_RELEASE_CLOUD,			//!< エリア開放　雲開放中
		AREA_RELEASE_CLOUD_END,		//!< エリア開放　雲開放終了

		AREA_RELEASE_MESSAGE_START,	//!< エリア開放　メッセージ開始
		AREA_RELEASE_MESSAGE,		//!< エリア開放　メッセージ中
		AREA_RELEASE_MESSAGE_END,	//!< エリア開放　メッセージ終了

		AREA_RELEASE_END,			//!< エリア開放　終了


		/// <summary>
		/// Dance hall unlock; it is reached only from AREA_RELEASE_END and plays only when the
		/// released area has AreaID 1.
		/// </summary>
		DANCEHALL_OPEN_START,			//!< ダンスホール開放　開始
		DANCEHALL_OPEN_MENUS_IN,		//!< システムメニューをイン待機
		DANCEHALL_OPEN,					//!< ダンスホール開放
		DANCEHALL_OPEN_MESSAGE_START,	//!< メッセージ開始
		DANCEHALL_OPEN_MESSAGE,			//!< メッセージ開始をエリアマップ開放中
		DANCEHALL_OPEN_MESSAGE_END,		//!< メッセージ終了
		DANCEHALL_OPEN_END,				//!< ダンスホール開放　終了


		/// <summary>
		/// Stage unlock sequence for a single stage that GetStageRelease reports, ending with the
		/// STAGE_OPEN call.
		/// </summary>
		STAGE_RELEASE_START,			//!< ステージ開放　開始

		STAGE_RELEASE_LOCK_OPEN_START,	//!< ステージ開放　鍵開放開始
		STAGE_RELEASE_LOCK_OPEN,		//!< ステージ開放　鍵開放中
		STAGE_RELEASE_LOCK_OPEN_END,	//!< ステージ開放　鍵開放終了

		STAGE_RELEASE_OPEN_START,		//!< ステージ開放　開放開始
		STAGE_RELEASE_OPEN,				//!< ステージ開放　開放中
		STAGE_RELEASE_OPEN_END,			//!< ステージ開放　開放終了

		STAGE_RELEASE_END,				//!< ステージ開放　終了


		/// <summary>
		/// Event (guerrilla) stage appearance animation; it plays at most once per distinct
		/// guerrilla start time.
		/// </summary>
		GUERRILLA_APPEAR_START,			//!< イベントステージ出現　開始
		GUERRILLA_APPEAR,				//!< イベントステージ出現　中
		GUERRILLA_APPEAR_END,			//!< イベントステージ出現　終了


		/// <summary>
		/// TOP is the first state at which menu-driven scene changes are honoured, because of the
		/// &gt;= TOP test in Execute.
		/// </summary>
		TOP_START,					//!< トップ開始
		TOP,						//!< トップ中
		TOP_TRANSITION_PLAYER_START,//!< プレイヤー遷移開始
		TOP_TRANSITION_PLAYER_END,	//!< プレイヤー遷移終了
		TOP_END,					//!< トップ終了


		SELECT_STAGE_START,			//!< ステージ選択開始
		SELECT_STAGE,				//!< ステージ選択中
		SELECT_STAGE_END,			//!< ステージ選択終了


		TEAM_EDIT_START,			//!< チーム編成開始
		TEAM_EDIT,					//!< チーム編成中
		TEAM_EDIT_END,				//!< チーム編成終了


		SELECT_FRIEND_START,		//!< フレンド選択　開始
		SELECT_FRIEND,				//!< フレンド選択　中
		SELECT_FRIEND_END,			//!< フレンド選択　終了


		/// <summary>
		/// Stamina shortage handling before a stage starts. The player is offered either a recovery
		/// item or the shop, depending on what they own.
		/// </summary>
		STAMINA_CHECK_START,						//!< スタミナチェック　開始
		STAMINA_CHECK,								//!< スタミナチェック中

		STAMINA_CHECK_USE_ITEM_CONFIRM_START,		//!< スタミナチェック中　アイテム使用確認　開始
		STAMINA_CHECK_USE_ITEM_CONFIRM,				//!< スタミナチェック中　アイテム使用確認　中
		STAMINA_CHECK_USE_ITEM_CONFIRM_END,			//!< スタミナチェック中　アイテム使用確認　終了

		STAMINA_CHECK_SHOP_CONFIRM_START,		//!< スタミナチェック中　ショップ確認　開始
		STAMINA_CHECK_SHOP_CONFIRM,				//!< スタミナチェック中　ショップ確認　中
		STAMINA_CHECK_SHOP_CONFIRM_END,			//!< スタミナチェック中　ショップ確認　終了

		STAMINA_CHECK_END,			//!< スタミナチェック　終了

		/// <summary>
		/// Item use flow; it returns to whatever state m_eUseItemPrevState holds.
		/// </summary>
		USE_ITEM_START,				//!< アイテム使用　開始

		USE_ITEM,					//!< アイテム使用中
		USE_ITEM_CONFIRM_START,		//!< アイテム使用　確認　開始
		USE_ITEM_CONFIRM,			//!< アイテム使用　確認　中
		USE_ITEM_CONFIRM_END,		//!< アイテム使用　確認　終了

		USE_ITEM_NOTICE_START,		//!< アイテム使用　お知らせ　開始
		USE_ITEM_NOTICE,			//!< アイテム使用　お知らせ　中
		USE_ITEM_NOTICE_END,		//!< アイテム使用　お知らせ　終了

		USE_ITEM_END,				//!< アイテム使用　終了


		SHOP_START,					//!< ショップ開始
		SHOP,						//!< ショップ中
		SHOP_END,					//!< ショップ終了

		/// <summary>
		/// Final step: the scene hands over to Battle.
		/// </summary>
		END,						//!< 終了



		/// <summary>
		/// Tutorial script states. They run instead of TOP while TutorialManager.IsTutorial() is
		/// true.
		/// </summary>
		TUTORIAL_SCRIPT_CHECK_START,	//!< チュートリアルシステムコマンドチェック開始
		TUTORIAL_SCRIPT_CHECK,			//!< チュートリアルシステムコマンドチェック中
		TUTORIAL_SCRIPT_CHECK_END,		//!< チュートリアルシステムコマンドチェック終了

		TUTORIAL_MESSAGE_START,			//!< チュートリアルメッセージ開始
		TUTORIAL_MESSAGE,				//!< チュートリアルメッセージ中
		TUTORIAL_MESSAGE_END,			//!< チュートリアルメッセージ終了

		TUTORIAL_PUSH_START_WAIT,		//!< チュートリアルスタートボタン待


		/// <summary>
		/// Waiting on a server request set up by SetNetworkState.
		/// </summary>
		NETWORK,					//!< ネットワーク通信中
	};


	/// <summary>
	/// Stage chosen for play. It is set from the world map or event area in TOP, or rebuilt from
	/// the user's saved area and stage for the *_STAGE places. SELECT_STAGE_START,
	/// STAMINA_CHECK_START and STAMINA_CHECK_END read it.
	/// </summary>
	SelectStageGlobalInterface.SelectedInfo	m_SelectedStage;

	/// <summary>
	/// Locked area found in AREA_RELEASE_START (may be null). The whole area unlock sequence and
	/// DANCEHALL_OPEN_START read its AreaID.
	/// </summary>
	SelectStageUIWorldMap.AreaInfo m_ReleaseArea;
	/// <summary>
	/// Stage found in STAGE_RELEASE_START. Its StageID becomes the argument of the STAGE_OPEN call.
	/// </summary>
	SelectStageUIWorldMap.StageReleaseInfo m_ReleaseStage;
	int m_iReleaseAreaID;

	/// <summary>
	/// Component added in TEAM_EDIT_START and destroyed in TEAM_EDIT once it reports IsEnd.
	/// OnTransitionCB only finds it non-null when the scene is left mid-edit.
	/// </summary>
	TeamEditor			m_TeamEditor;

	/// <summary>
	/// Component added in SHOP_START and destroyed in SHOP_END. OnDestroyCB destroys it too.
	/// </summary>
	CoinShopProcess	m_CoinShopProcess;

	/// <summary>
	/// Current step. It is written by the switch cases and by SetNetworkState, and read once per
	/// frame in Execute.
	/// </summary>
	eState	m_eState;
	/// <summary>
	/// Restored by the NETWORK case when the request result is WARNING_PREV.
	/// </summary>
	eState	m_ePrevState;		//!< ネットワーク時のWARNING用
	/// <summary>
	/// Taken by the NETWORK case for every result other than WARNING_PREV, RETURN_TITLE and
	/// RETURN_SELECT_STAGE.
	/// </summary>
	eState	m_eNextState;

	/// <summary>
	/// Kept from the USE_ITEM pick through confirmation; its m_iNumber is decremented when the
	/// player confirms.
	/// </summary>
	UIItemForm.SelectedInfo m_SelectedUseItem;	//!< 使用対象選択アイテム
	/// <summary>
	/// Set to TOP when item use starts from the time-plus button and to SELECT_STAGE when it starts
	/// from the stamina check. USE_ITEM_END jumps to this value.
	/// </summary>
	eState m_eUseItemPrevState;					//!< 使用後遷移先

	/// <summary>
	/// Refreshed at every TUTORIAL_SCRIPT_CHECK_START and repeatedly inside the skip loop of
	/// TUTORIAL_MESSAGE.
	/// </summary>
	TutorialScriptParser.CommandList m_CommandList;		//!< コマンドリスト
	/// <summary>
	/// Message fetched in TUTORIAL_SCRIPT_CHECK. TUTORIAL_MESSAGE_START and TUTORIAL_MESSAGE_END
	/// read it.
	/// </summary>
	TutorialScriptParser.CommandMessage m_CommandMessage;	//!< コマンドメッセージデータ



	//----------------------------------------------------------------------------------------------------
	/*!
		@brief	開始
		@param	args
		@retval	none
	*/
	//----------------------------------------------------------------------------------------------------
	protected override IEnumerator Callback_Setup( Hashtable args )
	{
		// 本番なら
		if( !TutorialManager.IsTutorial() )
		{
			// プレイヤー情報取得
			m_NetworkRequest = NetworkManager.Instance.CreateNetworkRequest( NetworkManager.eAPI.PLAYER_INFO );
			// Polls the PLAYER_INFO request once per frame. Any result other than SUCCESS
			// overrides the next scene with Title, destroys the request and leaves setup early, so
			// m_eState never reaches START on that path.
			for( ; ; )
			{
				if( m_NetworkRequest.IsEnd() )
				{
					NetworkRequest.eResult result = m_NetworkRequest.GetResult();
					if( result != NetworkRequest.eResult.SUCCESS ){ SetOverrideNextScene( SceneManager.eScene.Title ); Destroy( m_NetworkRequest ); yield break; }
					break;
				}
				yield return null;
			}
			// Destroyed only after its result has been read and found successful.
			Destroy( m_NetworkRequest );

			// ログインボーナスを取得していたら
			UserDataStructures.LoginBonus login_bonus = UserDataManager.GetLoginBonus();
			// m_bUpdate marks bonus data that still needs a LOGINBONUS call. The flag is cleared
			// only after that call succeeds, so a failed call leaves it set.
			if( login_bonus.m_bUpdate )
			{
				m_NetworkRequest = NetworkManager.Instance.CreateNetworkRequest( NetworkManager.eAPI.LOGINBONUS );
				// Same polling pattern as PLAYER_INFO above: a failure sends the player to Title
				// and stops setup.
				for( ; ; )
				{
					if( m_NetworkRequest.IsEnd() )
					{
						NetworkRequest.eResult result = m_NetworkRequest.GetResult();
						if( result != NetworkRequest.eResult.SUCCESS ){ SetOverrideNextScene( SceneManager.eScene.Title ); Destroy( m_NetworkRequest ); yield break; }
						break;
					}
					yield return null;
				}
				Destroy( m_NetworkRequest );

				// Clearing the flag means a later setup skips the LOGINBONUS call until something
				// sets it again.
				login_bonus.m_bUpdate = false;
			}
		}

		// ポーズ解除
		AndPauseFlag( ~BaseMonoBehaviour.PAUSE_NORMAL );

		// サウンドを再開
		SoundManager.Instance.Resume();

		// UIを３D本体からビューポート側に戻す
		GlobalInterface.ViewUI.SetActive( true );
		// OnDestroyCB reverses these two SetActive calls, so the two places must stay paired.
		GlobalInterface.UIRoot3D.SetActive( false );

		// ステージ選択一時初期化
		SelectStageGlobalInterface.CreateInstance( this );
		// Awaited because the lines below and every Execute state read members built here, such as
		// StageGuerrilla, GotoEventMap and WorldMap.
		yield return StartCoroutine( SelectStageGlobalInterface.Instance.Initialize( this ) );

		// 共通メニューイン
		GlobalInterface.UIMenus.SetIn( true );
		GlobalInterface.UIMenus.SetOneWordHelp( 1 );

		// ゲリラ出現しているなら
		if( SelectStageGlobalInterface.StageGuerrilla != null )
		{
			// イベントマップ用のBGM
			SoundManager.Instance.PlayBGM( "bgmEventArea", "bgm_eventarea" );

			// ゲリラ開始時間が違うなら
			if( UserDataManager.GetUser().m_dtGuerrillaStart != UserDataManager.GetStageGuerrillaStartTime() &&
				!TutorialManager.IsTutorial() )
			{
				// ゲリラ非表示
				SelectStageGlobalInterface.GotoEventMap.HideGuerrilla();
			}
		}
		else
		{
			// エリアマップ用のBGM
			SoundManager.Instance.PlayBGM( "bgmShop", "bgm_shop" );
		}

		// ミッションのチェック
		UserDataManager.CheckMission( -1 );

		// メニューの持ち物ボタンを使用不可
		GlobalInterface.UIMenus.SetEnableButton( 1, false );

		// チュートリアル管理が機能していたら
		if( TutorialManager.IsTutorial() )
		{
			// ピンチ不可
			SelectStageGlobalInterface.WorldMap.SetPinchEnable( false );
		}
		else
		{
			// ピンチ可
			SelectStageGlobalInterface.WorldMap.SetPinchEnable( true );
		}

		// Set only after all setup steps have run. Until then Execute finds NONE and just yields.
		m_eState = eState.START;

		// Ends the coroutine. Control then passes to Execute through the scene base class.
		yield break;
	}

	//----------------------------------------------------------------------------------------------------
	/*!
		@brief	実行
		@param	args
		@retval	none
	*/
	//----------------------------------------------------------------------------------------------------
	public override IEnumerator Execute( Hashtable args )
	{
		// Each pass handles the global exits, runs one switch case, and then reaches the yield at
		// the bottom. A state assigned in a case is therefore acted on in the next frame, unless
		// the case itself awaits a coroutine.
		for( ; ; )
		{
			// シーン切り替え中止
			if( SceneManager.Instance.IsTransitioning() ){ yield break; }


			// GetTransitionScene reports a scene picked from the shared menus. The pick is ignored
			// when it is Invalid, when it is the current scene, or while m_eState is still before
			// TOP. For example, a menu tap during the login bonus popup does nothing.
			SceneManager.eScene scene = GetTransitionScene();
			if( scene != SceneManager.eScene.Invalid && scene != SceneManager.Instance.CurrentScene && m_eState >= eState.TOP )
			{
				// A closed dance hall shows a blocking notice instead of leaving. The loop then
				// carries on in the current state.
				if( scene == SceneManager.eScene.DanceHall && GlobalInterface.UIMenus.IsDanceHallClose() )
				{
					yield return StartCoroutine( DanceHallClose() );
				}
				else
				{
					// Menus are taken out before the transition request, and Execute stops for
					// good.
					GlobalInterface.UIMenus.SetOut();
					SceneManager.Instance.RequestTransition( scene );
					yield break;
				}
			}

			// システムシーン遷移
			if( GlobalInterface.UICommonTop.IsClickSystemButton() )
			{
				// The system button is checked in every state, including startup popups and
				// NETWORK, so it can leave the scene from anywhere.
				GlobalInterface.UIMenus.SetOut();
				SceneManager.Instance.RequestTransition( SceneManager.eScene.System );
				yield break;
			}


			// Exactly one case runs per frame. Cases that leave the scene end the coroutine with
			// yield break instead of break.
			switch( m_eState )
			{
				//----------------------------------------------------------------------------------------------------
				//	開始
				//----------------------------------------------------------------------------------------------------
				case eState.START:

					// START only brings in the world map and moves straight on to the buddy
					// request check.
					SelectStageGlobalInterface.WorldMap.SetIn( false );
					
					m_eState = eState.BUDDY_APPLY_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	バディ申請開始
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_APPLY_START:
					// バディが無いか申請状態ならば
					if( UserDataManager.GetUser().m_BattleFriend == null ||
						UserDataManager.GetUser().m_BattleFriend.m_eFriendState == Constant.eFriendState.REGIST ||
						UserDataManager.GetFriendCount() >= Constant.FRIEND_MAX )
					{
						// The offer is skipped when there is no battle friend, when the friend's
						// state is REGIST, or when the friend list is already at FRIEND_MAX.
						// m_BattleFriend is cleared here and in BUDDY_APPLY_END, so the candidate
						// never outlives the offer.
						UserDataManager.GetUser().m_BattleFriend = null;
						m_eState = eState.LOGIN_BONUS_START;
					}
					else
					{
						// Awaited so that BuddyApply exists before the BUDDY_APPLY case polls its
						// buttons.
						yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateBuddyApply() );

						m_eState = eState.BUDDY_APPLY;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	バディ申請中
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_APPLY:
					// 閉じるボタンが押されたら
					if( SelectStageGlobalInterface.BuddyApply.IsClickCloseButton() )
					{
						// Close dismisses the offer without any server call.
						SelectStageGlobalInterface.BuddyApply.SetOut();

						m_eState = eState.BUDDY_APPLY_END;
					}
					else
					// 申請するボタンが押されたら
					if( SelectStageGlobalInterface.BuddyApply.IsClickApplyButton() )
					{
						// The candidate's unique id reaches the FRIEND_REQUEST call through the
						// shared temp slot. A warning returns to BUDDY_APPLY with the dialog still
						// showing; success starts the notice.
						UserDataManager.GetTemp().m_lUniqueID = UserDataManager.GetUser().m_BattleFriend.m_lUniqueID;
						SetNetworkState( NetworkManager.eAPI.FRIEND_REQUEST, eState.BUDDY_APPLY, eState.BUDDY_APPLY_NOTICE_START );
					}

					break;

				//----------------------------------------------------------------------------------------------------
				// バディ開始お知らせ開始
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_APPLY_NOTICE_START:
					// The apply dialog is taken out only after the request succeeded, which keeps
					// it on screen for a WARNING_PREV retry.
					SelectStageGlobalInterface.BuddyApply.SetOut();

					GlobalInterface.UIDialogNotice.SetIn( UIManager.GetDialogMessage( 311 ) );

					m_eState = eState.BUDDY_APPLY_NOTICE;
					break;
				//----------------------------------------------------------------------------------------------------
				// バディ開始お知らせ中
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_APPLY_NOTICE:
					// 閉じるボタンが押されたら
					if( GlobalInterface.UIDialogNotice.IsClickCloseButton() )
					{
						GlobalInterface.UIDialogNotice.SetOut();
						// The notice stays up until its close button is pressed.
						m_eState = eState.BUDDY_APPLY_NOTICE_END;
					}
					break;
				//----------------------------------------------------------------------------------------------------
				// バディ開始お知らせ終了
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_APPLY_NOTICE_END:
					m_eState = eState.BUDDY_APPLY_END;
					break;

				//----------------------------------------------------------------------------------------------------
				//	バディ申請終了
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_APPLY_END:
					// Reached both after closing the offer and after a successful request.
					UserDataManager.GetUser().m_BattleFriend = null;
					m_eState = eState.LOGIN_BONUS_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ログインボーナス開始
				//----------------------------------------------------------------------------------------------------
				case eState.LOGIN_BONUS_START:
					// アイテムがセットされていなければ
					if( UserDataManager.GetLoginBonus().m_eItemID == Constant.eItemID.INVALID )
					{
						// INVALID means there is nothing to show. LOGIN_BONUS writes INVALID back
						// after OK, so the popup appears only once per bonus.
						m_eState = eState.LOGIN_BONUS_END;
					}
					else
					{
						// Awaited so that LoginBonus exists before the LOGIN_BONUS case polls it.
						yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateLoginBonus() );

						m_eState = eState.LOGIN_BONUS;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	ログインボーナス中
				//----------------------------------------------------------------------------------------------------
				case eState.LOGIN_BONUS:
					// OKボタンが押されたら
					if( SelectStageGlobalInterface.LoginBonus.IsClickOKButton() )
					{
						SelectStageGlobalInterface.LoginBonus.SetOut();

						// ログインボーナスを初期化
						UserDataManager.GetLoginBonus().m_eItemID = Constant.eItemID.INVALID;

						m_eState = eState.LOGIN_BONUS_END;
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	ログインボーナス終了
				//----------------------------------------------------------------------------------------------------
				case eState.LOGIN_BONUS_END:
					// The login mission check runs whether or not a bonus popup was shown.
					UserDataManager.CheckMissionLogIn();
					m_eState = eState.NOTICE_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	お知らせ開始
				//----------------------------------------------------------------------------------------------------
				case eState.NOTICE_START:
					// ショップ、ふれんど、強敵出現、好敵手出現のお知らせがあれば
					if( UserDataManager.GetUser().m_bNotice	&& !TutorialManager.IsTutorial() )
					{
						// A warning from NEWS skips straight to NOTICE_END; only success builds
						// the notices. OnTransitionCB clears m_bNotice outside tutorials, so the
						// news is fetched once per flagged visit.
						SetNetworkState( NetworkManager.eAPI.NEWS, eState.NOTICE_END, eState.NOTICE_CREATE );
					}
					else
					{
						m_eState = eState.NOTICE_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	お知らせ生成
				//----------------------------------------------------------------------------------------------------
				case eState.NOTICE_CREATE:
					// Awaited so that Notices exists before the NOTICE case reads it.
					yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateNotices() );

					m_eState = eState.NOTICE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	お知らせ中
				//----------------------------------------------------------------------------------------------------
				case eState.NOTICE:
					// OKボタンが押されたら
					if( SelectStageGlobalInterface.Notices.IsClickOKButton() )
					{
						// OK closes the whole notice list.
						SelectStageGlobalInterface.Notices.SetOut();

						m_eState = eState.NOTICE_END;
					}
					else
					{
						// While OK isn't pressed, a tapped notice may route elsewhere. Each target
						// either leaves the scene, starts a FRIEND_LIST call, or, when its
						// precondition fails, leaves the list open in NOTICE.
						UINoticeForm.SelectedInfo selected = SelectStageGlobalInterface.Notices.GetSelected();
						if( selected != null )
						{
							switch( selected.m_eTransition )
							{
								case UINoticeForm.eTransition.VIVRECARD_EVENT:
									// Goes to GalmetroCard only while GetEvent returns an event;
									// otherwise the tap is ignored.
									if( UserDataManager.GetGalmetroCard().GetEvent() != null )
									{
										GlobalInterface.UIMenus.SetOut();
										SceneManager.Instance.RequestTransition( SceneManager.eScene.GalmetroCard );
										yield break;
									}
									break;
								case UINoticeForm.eTransition.SELECTSTAGE:
									// Requests SelectStage, the scene this class drives, and ends
									// Execute.
									SceneManager.Instance.RequestTransition( SceneManager.eScene.SelectStage );
									yield break;
								case UINoticeForm.eTransition.DANCEHALL:
									// The dance hall is entered only when an event dance hall
									// exists and the menus don't report it closed.
									if( UserDataManager.GetDanceHall().GetEventDanceHall() != null && !GlobalInterface.UIMenus.IsDanceHallClose() )
									{
										GlobalInterface.UIMenus.SetOut();
										SceneManager.Instance.RequestTransition( SceneManager.eScene.DanceHall );
										yield break;
									}
									break;
								case UINoticeForm.eTransition.PLAYER_INVITE:
									// The friend list is fetched first. A warning returns to
									// NOTICE; success goes to NOTICE_TRANSITION_PLAYER.
									SetNetworkState( NetworkManager.eAPI.FRIEND_LIST, eState.NOTICE, eState.NOTICE_TRANSITION_PLAYER );
									break;
								case UINoticeForm.eTransition.SHOP_COIN:
									GlobalInterface.UIMenus.SetOut();
									SceneManager.Instance.RequestTransition( SceneManager.eScene.Shop );
									yield break;
								case UINoticeForm.eTransition.SHOP_ITEM:
									GlobalInterface.UIMenus.SetOut();
									// Setting m_bShopItemTab is the only difference from the
									// SHOP_COIN branch above.
									UserDataManager.GetTransition().m_bShopItemTab = true;
									SceneManager.Instance.RequestTransition( SceneManager.eScene.Shop );
									yield break;
							}
						}
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	お知らせプレイヤー画面遷移開始
				//----------------------------------------------------------------------------------------------------
				case eState.NOTICE_TRANSITION_PLAYER:
					// The friend-invite transition flag is set before the Player scene is
					// requested.
					UserDataManager.GetTransition().m_bPlayerFriendInvite = true;
					GlobalInterface.UIMenus.SetOut();
					SceneManager.Instance.RequestTransition( SceneManager.eScene.Player );
					break;

				//----------------------------------------------------------------------------------------------------
				//	お知らせ終了
				//----------------------------------------------------------------------------------------------------
				case eState.NOTICE_END:
					m_eState = eState.DEAL_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	取引成立開始
				//----------------------------------------------------------------------------------------------------
				case eState.DEAL_START:
					// 取引成立が発生しているなら
					if( SelectStageGlobalInterface.Deal != null )
					{
						// A non-null Deal is shown. Otherwise the state moves straight to
						// DEAL_END.
						SelectStageGlobalInterface.Deal.SetIn();
						m_eState = eState.DEAL;
					}
					else
					{
						m_eState = eState.DEAL_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	取引成立中
				//----------------------------------------------------------------------------------------------------
				case eState.DEAL:
					// OKボタンが押されたら
					if( SelectStageGlobalInterface.Deal.IsClickOKButton() )
					{
						SelectStageGlobalInterface.Deal.SetOut();

						m_eState = eState.DEAL_END;
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	取引成立終了
				//----------------------------------------------------------------------------------------------------
				case eState.DEAL_END:
					// The next popup in the fixed startup order is the buddy popup.
					m_eState = eState.BUDDY_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	バディ開始
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_START:
					// バディが発生しているなら
					if( SelectStageGlobalInterface.Buddy != null )
					{
						// A null Buddy skips straight to BUDDY_END.
						SelectStageGlobalInterface.Buddy.SetIn();
						m_eState = eState.BUDDY;
					}
					else
					{
						m_eState = eState.BUDDY_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	バディ中
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY:
					// OKボタンが押されたら
					if( SelectStageGlobalInterface.Buddy.IsClickOKButton() )
					{
						SelectStageGlobalInterface.Buddy.SetOut();

						// チェックしておいたものを初期化
						UserDataManager.GetUser().m_iFriendRequestCountTemp = 0;

						// Both buttons reset m_iFriendRequestCountTemp to 0 before leaving, so the
						// same pending count is not offered again.
						m_eState = eState.BUDDY_END;
					}
					else
					// 確認して画面遷移ボタンが押されたら
					if( SelectStageGlobalInterface.Buddy.IsClickConfirmButton() )
					{
						SelectStageGlobalInterface.Buddy.SetOut();

						// チェックしておいたものを初期化
						UserDataManager.GetUser().m_iFriendRequestCountTemp = 0;

						// Confirm fetches the friend list. On success it opens Player with the
						// pending-friend flag set; a warning returns to BUDDY.
						SetNetworkState( NetworkManager.eAPI.FRIEND_LIST, eState.BUDDY, eState.BUDDY_TRANSITION_PLAYER );
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	バディ画面遷移開始
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_TRANSITION_PLAYER:
					// Leaves for Player with m_bPlayerFriendPending set.
					UserDataManager.GetTransition().m_bPlayerFriendPending = true;
					GlobalInterface.UIMenus.SetOut();
					SceneManager.Instance.RequestTransition( SceneManager.eScene.Player );
					yield break;

				//----------------------------------------------------------------------------------------------------
				//	バディ終了
				//----------------------------------------------------------------------------------------------------
				case eState.BUDDY_END:
					// Ranking results come next in the startup order.
					m_eState = eState.RANKING_RESULT_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ランキング獲得開始
				//----------------------------------------------------------------------------------------------------
				case eState.RANKING_RESULT_START:
					// 情報がなかったら
					if( UserDataManager.GetDanceHall().m_aResultList.Count <= 0 )
					{
						// Results are shown one at a time from index 0. OK removes the entry,
						// RANKING_RESULT_END waits 0.5 s, and this state runs again until the list
						// is empty. With two results: show [0], remove it, wait, show the new [0],
						// remove it, wait, then Count is 0 and the area unlock begins.
						m_eState = eState.AREA_RELEASE_START;
					}
					else
					{
						// Holds here without changing state while the wait started by
						// RANKING_RESULT_END is still running.
						if( Utility.IsWaitForTime() ){ break; }
						// Awaited so that RankingResult exists before the RANKING_RESULT case
						// polls its OK button.
						yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateRankingResult( UserDataManager.GetDanceHall().m_aResultList[ 0 ] ) );
						m_eState = eState.RANKING_RESULT;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	ランキング獲得中
				//----------------------------------------------------------------------------------------------------
				case eState.RANKING_RESULT:
					// OKボタンが押されたら
					if( SelectStageGlobalInterface.RankingResult.IsClickOKButton() )
					{
						SelectStageGlobalInterface.RankingResult.SetOut();
						// 消費しておく
						UserDataManager.GetDanceHall().m_aResultList.RemoveAt( 0 );
						// The RemoveAt(0) above consumes the shown entry, so a result is never
						// shown twice.
						m_eState = eState.RANKING_RESULT_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	ランキング獲得終了
				//----------------------------------------------------------------------------------------------------
				case eState.RANKING_RESULT_END:
					// Starts the short pause between consecutive result popups.
					Utility.WaitForTime( 0.5f );
					m_eState = eState.RANKING_RESULT_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア解放開始
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_START:

					// GetAreaFromStageLock(true) returns an area still behind its stage lock, or
					// null. The unlock plays only when the user's trophy count is at least that
					// area's trophy value: 30 against a requirement of 30 unlocks, while 29 goes
					// straight to stage release and skips the dance hall check.
					m_ReleaseArea = SelectStageGlobalInterface.WorldMap.GetAreaFromStageLock( true );
					if( m_ReleaseArea != null && UserDataManager.GetUser().GetTrophy() >= m_ReleaseArea.m_Area.m_Area.trophy )
					{
						m_eState = eState.AREA_RELEASE_KEY_START;
					}
					else
					{
						m_eState = eState.STAGE_RELEASE_START;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　鍵開放開始
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_KEY_START:
					// The camera moves to the area's stage lock, and a 0.2 s wait is started.
					// AREA_RELEASE_KEY needs both to finish before acting.
					SelectStageGlobalInterface.CameraManager.Switch( m_ReleaseArea.m_StageLock, 4.0f );
					m_eState = eState.AREA_RELEASE_KEY;
					Utility.WaitForTime( 0.2f );
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　鍵開放中
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_KEY:
					// Both guards break without changing state, so this case repeats each frame
					// until the camera stops and the wait ends.
					if( SelectStageGlobalInterface.CameraManager.IsMove() ) break;
					if( Utility.IsWaitForTime() ){ break; }

					// The key unlock animation for the released area and its jingle start
					// together, followed by a 1 s wait.
					SelectStageGlobalInterface.WorldMap.SetAreaKeyUnlock( m_ReleaseArea.m_Area.m_Area.AreaID );

					// サウンド
					SoundManager.Instance.PlaySE( "jingle004" );

					Utility.WaitForTime( 1.0f );
					m_eState = eState.AREA_RELEASE_KEY_END;
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　鍵開放終了
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_KEY_END:
					if( Utility.IsWaitForTime() ){ break; }
					// Moves on only after the 1 s wait ends.
					m_eState = eState.AREA_RELEASE_CLOUD_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　雲開放開始
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_CLOUD_START:
					// The camera targets the center of the next area, the one being uncovered, not
					// the area whose key just opened.
					SelectStageGlobalInterface.CameraManager.Switch(
						SelectStageGlobalInterface.WorldMap.GetAreaCenter( SelectStageGlobalInterface.WorldMap.GetNextAreaID( m_ReleaseArea.m_Area.m_Area.AreaID ) ),
						4.0f );
					Utility.WaitForTime( 0.5f );
					m_eState = eState.AREA_RELEASE_CLOUD;
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　雲開放中
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_CLOUD:
					if( SelectStageGlobalInterface.CameraManager.IsMove() ) break;
					if( Utility.IsWaitForTime() ){ break; }

					// The next area's clouds are cleared, and a 2 s wait lets the animation play.
					SelectStageGlobalInterface.WorldMap.SetAreaUnlock( SelectStageGlobalInterface.WorldMap.GetNextAreaID( m_ReleaseArea.m_Area.m_Area.AreaID ) );

					Utility.WaitForTime( 2.0f );
					m_eState = eState.AREA_RELEASE_CLOUD_END;
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　雲開放終了
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_CLOUD_END:
					if( Utility.IsWaitForTime() ){ break; }

					// next is the newly opened area's id. It is marked for its stage get chance
					// and passed to AREA_OPEN through m_lUniqueID. Both the warning and success
					// targets are AREA_RELEASE_MESSAGE_START, so the message follows either way.
					int next = SelectStageGlobalInterface.WorldMap.GetNextAreaID( m_ReleaseArea.m_Area.m_Area.AreaID );
					SelectStageGlobalInterface.WorldMap.SetStageGetChanceOpen( next );
					UserDataManager.GetTemp().m_lUniqueID = next;

					SetNetworkState( NetworkManager.eAPI.AREA_OPEN, eState.AREA_RELEASE_MESSAGE_START, eState.AREA_RELEASE_MESSAGE_START );
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　メッセージ開始
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_MESSAGE_START:
					// サウンド
					SoundManager.Instance.PlaySE( "jingle003" );

					// Looks two areas ahead of the released one. If GetNextAreaID for the newly
					// opened area returns 0 or more, message 122 is used; a negative id selects
					// message 124.
					next = SelectStageGlobalInterface.WorldMap.GetNextAreaID( m_ReleaseArea.m_Area.m_Area.AreaID );
					next = SelectStageGlobalInterface.WorldMap.GetNextAreaID( next );
					GlobalInterface.UIDialogNotice.SetIn(
						next >= 0 ? UIManager.GetDialogMessage( 122 ) : UIManager.GetDialogMessage( 124 ) );

					m_eState = eState.AREA_RELEASE_MESSAGE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア開放　メッセージ中
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_MESSAGE:
					if( GlobalInterface.UIDialogNotice.IsClickCloseButton() )
					{
						GlobalInterface.UIDialogNotice.SetOut();
						// The message stays until its close button is pressed.
						m_eState = eState.AREA_RELEASE_MESSAGE_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア解放　メッセージ終了
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_MESSAGE_END:
					m_eState = eState.AREA_RELEASE_END;
					break;

				//----------------------------------------------------------------------------------------------------
				//	エリア解放　終了
				//----------------------------------------------------------------------------------------------------
				case eState.AREA_RELEASE_END:
					// The user's current stage becomes the first stage of the opened area. This
					// test requires next > 0, while the message test above allowed 0, so an id of
					// 0 changes no stage here.
					next = SelectStageGlobalInterface.WorldMap.GetNextAreaID( m_ReleaseArea.m_Area.m_Area.AreaID );
					if( next > 0 )
					{
						UserDataStructures.Area nextArea = UserDataManager.GetAreaFromAreaID( next );
						if( nextArea != null )
						{
							UserDataManager.GetUser().m_Stage = UserDataManager.GetStageFromStageID( nextArea.m_Area.stage_ID[ 0 ] );
						}
					}

					// Always continues to the dance hall check, which decides for itself whether
					// to play.
					m_eState = eState.DANCEHALL_OPEN_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ダンスホール開放　開始
				//----------------------------------------------------------------------------------------------------
				case eState.DANCEHALL_OPEN_START:
					// The dance hall unlock plays only when the area just released has AreaID 1.
					// Any other area moves straight on to stage release.
					if( m_ReleaseArea == null || m_ReleaseArea.m_Area.m_Area.AreaID != 1 )
					{
						m_eState = eState.DANCEHALL_OPEN_END;
					}
					else
					{
						// Menus are brought in and given 0.2 s before SetDanceHallOpen animates on
						// them.
						GlobalInterface.UIMenus.SetIn( false );
						m_eState = eState.DANCEHALL_OPEN_MENUS_IN;
						Utility.WaitForTime( 0.2f );
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	システムメニューをイン待機
				//----------------------------------------------------------------------------------------------------
				case eState.DANCEHALL_OPEN_MENUS_IN:
					if( Utility.IsWaitForTime() ){ break; }
					// Starts the dance hall open effect in the menus and gives it 0.5 s before the
					// message.
					GlobalInterface.UIMenus.SetDanceHallOpen();
					m_eState = eState.DANCEHALL_OPEN;
					Utility.WaitForTime( 0.5f );
					break;

				//----------------------------------------------------------------------------------------------------
				//	ダンスホール開放
				//----------------------------------------------------------------------------------------------------
				case eState.DANCEHALL_OPEN:
					if( Utility.IsWaitForTime() ){ break; }
					m_eState = eState.DANCEHALL_OPEN_MESSAGE_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ダンスホール開放　メッセージ開始
				//----------------------------------------------------------------------------------------------------
				case eState.DANCEHALL_OPEN_MESSAGE_START:
					// サウンド
					SoundManager.Instance.PlaySE( "jingle003" );

					// The jingle and notice appear together. The flow continues only once the
					// notice is closed.
					GlobalInterface.UIDialogNotice.SetIn( UIManager.GetDialogMessage( 126 ) );

					m_eState = eState.DANCEHALL_OPEN_MESSAGE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ダンスホール開放　メッセージ中
				//----------------------------------------------------------------------------------------------------
				case eState.DANCEHALL_OPEN_MESSAGE:
					if( GlobalInterface.UIDialogNotice.IsClickCloseButton() )
					{
						GlobalInterface.UIDialogNotice.SetOut();
						m_eState = eState.DANCEHALL_OPEN_MESSAGE_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	ダンスホール開放　メッセージ終了
				//----------------------------------------------------------------------------------------------------
				case eState.DANCEHALL_OPEN_MESSAGE_END:
					m_eState = eState.DANCEHALL_OPEN_END;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ダンスホール開放　終了
				//----------------------------------------------------------------------------------------------------
				case eState.DANCEHALL_OPEN_END:
					// Rejoins the normal path at stage release, the same target used when no area
					// was released.
					m_eState = eState.STAGE_RELEASE_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ解放開始
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_START:

					// GetStageRelease reports a stage waiting to open, or null. The sequence is
					// also skipped while that stage's area is still CLOSE.
					m_ReleaseStage = SelectStageGlobalInterface.WorldMap.GetStageRelease();
					if( m_ReleaseStage == null || m_ReleaseStage.m_Area.m_eState == Constant.eAreaState.CLOSE )
					{
						m_eState = eState.STAGE_RELEASE_END;
					}
					else
					{
						// The camera moves to GetStageMin, and STAGE_RELEASE_LOCK_OPEN_START waits
						// for the move to finish.
						SelectStageGlobalInterface.CameraManager.Switch( SelectStageGlobalInterface.WorldMap.GetStageMin(), 4.0f );

						m_eState = eState.STAGE_RELEASE_LOCK_OPEN_START;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ開放　鍵開放開始
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_LOCK_OPEN_START:
					// Waits only for the camera. The lock-open animation then gets 0.3 s.
					if( SelectStageGlobalInterface.CameraManager.IsMove() ) break;

					SelectStageGlobalInterface.WorldMap.SetStageLockOpen();

					m_eState = eState.STAGE_RELEASE_LOCK_OPEN;
					Utility.WaitForTime( 0.3f );
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ開放　鍵開放中
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_LOCK_OPEN:
					if( Utility.IsWaitForTime() ){ break; }

					m_eState = eState.STAGE_RELEASE_LOCK_OPEN_END;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ開放　鍵開放終了
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_LOCK_OPEN_END:
					m_eState = eState.STAGE_RELEASE_OPEN_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ開放　開放開始
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_OPEN_START:

					// The open animation gets 0.2 s before the server call.
					SelectStageGlobalInterface.WorldMap.SetStageOpen();

					m_eState = eState.STAGE_RELEASE_OPEN;
					Utility.WaitForTime( 0.2f );
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ開放　開放中
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_OPEN:
					if( Utility.IsWaitForTime() ){ break; }

					m_eState = eState.STAGE_RELEASE_OPEN_END;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ開放　開放終了
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_OPEN_END:
					// The opened stage's StageID is the STAGE_OPEN argument. WARNING_PREV returns
					// to this same state, which issues the call again.
					UserDataManager.GetTemp().m_lUniqueID = m_ReleaseStage.m_Stage.m_Stage.m_Stage.StageID;
					SetNetworkState( NetworkManager.eAPI.STAGE_OPEN, eState.STAGE_RELEASE_OPEN_END, eState.STAGE_RELEASE_END );
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ開放　終了
				//----------------------------------------------------------------------------------------------------
				case eState.STAGE_RELEASE_END:
					// Continues to the event-stage appearance check.
					m_eState = eState.GUERRILLA_APPEAR_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ゲリラ出現開始
				//----------------------------------------------------------------------------------------------------
				case eState.GUERRILLA_APPEAR_START:
					// イベントステージがなく、ゲリラが出現していたら
					if( SelectStageGlobalInterface.StageGuerrilla != null )
					{
						// The animation plays when the stored start time differs from the current
						// guerrilla start time, and never in tutorials. The stored time is updated
						// first, so later visits see equal times and skip the animation.
						if( UserDataManager.GetUser().m_dtGuerrillaStart != UserDataManager.GetStageGuerrillaStartTime() &&
							!TutorialManager.IsTutorial() )
						{
							UserDataManager.GetUser().m_dtGuerrillaStart = UserDataManager.GetStageGuerrillaStartTime();
							yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateGuerrillaAppear() );
							m_eState = eState.GUERRILLA_APPEAR;
						}
						else
						{
							m_eState = eState.GUERRILLA_APPEAR_END;
						}
					}
					else
					{
						// With no guerrilla the stored time is reset to the default DateTime. Any
						// later guerrilla whose start time isn't that default will then count as
						// new.
						UserDataManager.GetUser().m_dtGuerrillaStart = new System.DateTime();
						m_eState = eState.GUERRILLA_APPEAR_END;
					}
					break;
				//----------------------------------------------------------------------------------------------------
				//	ゲリラ出現中
				//----------------------------------------------------------------------------------------------------
				case eState.GUERRILLA_APPEAR:
					// Waits for the appear tween to end on its own; there is no button to press.
					if( SelectStageGlobalInterface.GuerrillaAppear.IsTweenEnd() )
					{
						SelectStageGlobalInterface.GuerrillaAppear.SetOut();
						// Reveals the event-map guerrilla that Callback_Setup hid under the same
						// time-mismatch condition.
						SelectStageGlobalInterface.GotoEventMap.PlayGuerrillaAppear();
						m_eState = eState.GUERRILLA_APPEAR_END;
					}
					break;
				//----------------------------------------------------------------------------------------------------
				//	ゲリラ出現終了
				//----------------------------------------------------------------------------------------------------
				case eState.GUERRILLA_APPEAR_END:
					// All startup sequences are done, and the machine enters TOP_START.
					m_eState = eState.TOP_START;
					break;


				//----------------------------------------------------------------------------------------------------
				//	トップ開始
				//----------------------------------------------------------------------------------------------------
				case eState.TOP_START:

					// チュートリアルなら
					if( TutorialManager.IsTutorial() )
					{
						// In tutorial mode TOP_START always branches to the script loop, so TOP's
						// free input handling is not used.
						m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
					}
					else
					{
						// ドラッグ力有効
						SelectStageGlobalInterface.WorldMap.SetEnableDragForce( true );

						// Drag force on the map is switched on before input is read, and TOP_START
						// re-enables it each time it is entered.
						m_eState = eState.TOP;
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	トップ中
				//----------------------------------------------------------------------------------------------------
				case eState.TOP:
					// 終了
					if( Input.GetKeyDown( KeyCode.Escape ) )
					{
						// The Escape key leaves for Title from the top screen only.
						SceneManager.Instance.RequestTransition( SceneManager.eScene.Title );
						yield break;
					}

					// Read once per frame so that every place branch below sees the same click.
					bool bClickBanner = SelectStageGlobalInterface.EventsBanner.IsClickBannerButton();

					// m_ePlace selects which map's input is read. The *_STAGE places are resolved
					// immediately by reopening the user's saved stage and switching to the
					// matching *_TOP place.
					switch( UserDataManager.GetUser().m_ePlace )
					{
						//----- -----
						case Constant.ePlace.AREA_MAP_TOP:
							// The event map opens from its button, or from a banner tap whose
							// banner is NULL or STAGE_GUERRILLA.
							if( SelectStageGlobalInterface.GotoEventMap.IsClickGotoEventMapButton() ||
								( bClickBanner &&
								( SelectStageGlobalInterface.EventsBanner.GetBanner() == SelectStageUIEventsBanner.eBanner.NULL ||
								SelectStageGlobalInterface.EventsBanner.GetBanner() == SelectStageUIEventsBanner.eBanner.STAGE_GUERRILLA ) ) )
							{
								// 各要素をアウト
								SelectStageGlobalInterface.EventArea.SetIn( false );
								SelectStageGlobalInterface.GotoWorldMap.SetIn( false );
								SelectStageGlobalInterface.EventTitle.SetIn( false );

								SelectStageGlobalInterface.GotoEventMap.SetOut();

								// Switching places re-enters TOP_START. The first-visit dialog
								// below is awaited before the next frame runs it.
								UserDataManager.GetUser().m_ePlace = Constant.ePlace.EVENT_MAP_TOP;
								m_eState = eState.TOP_START;

								// イベントマップ初回ダイアログ
								yield return StartCoroutine( FirstDialog( UserDataStructures.Save.eFirst.EVENT_STAGE ) );
							}
							else
							if( GlobalInterface.UICommonTop.IsClickTimePlusButton() )
							{
								// The time-plus button opens item use, which returns to TOP.
								m_eUseItemPrevState = eState.TOP;
								m_eState = eState.USE_ITEM_START;
							}
							else
							if( GlobalInterface.UICommonTop.IsClickCoinsPlusButton() )
							{
								// The coins-plus button opens the coin shop, which returns to TOP
								// in SHOP_END.
								m_eState = eState.SHOP_START;
							}
							else
							{
								// A stage picked on the world map takes priority over any banner
								// tap in the same frame.
								SelectStageGlobalInterface.SelectedInfo	selected = SelectStageGlobalInterface.WorldMap.GetSelected();
								if( selected != null )
								{
									m_SelectedStage = selected;
									m_eState = eState.SELECT_STAGE_START;
								}
								else
								if( bClickBanner )
								{
									// The GALMETRO_CARD banner leaves for that scene.
									if( SelectStageGlobalInterface.EventsBanner.GetBanner() == SelectStageUIEventsBanner.eBanner.EVENT_GALMETRO_CARD )
									{
										GlobalInterface.UIMenus.SetOut();
										SceneManager.Instance.RequestTransition( SceneManager.eScene.GalmetroCard );
										yield break;
									}
									else
									if( SelectStageGlobalInterface.EventsBanner.GetBanner() == SelectStageUIEventsBanner.eBanner.SERIAL )
									{
										// The SERIAL banner fetches PRESENT_LIST and then
										// PRESENT_LOG, then opens Player with the serial flag set.
										// A warning at either step returns to TOP.
										SetNetworkState( NetworkManager.eAPI.PRESENT_LIST, eState.TOP, eState.TOP_TRANSITION_PLAYER_START );
									}
								}
							}
							break;

						//----- -----
						case Constant.ePlace.AREA_MAP_STAGE:

							// Rebuilds a selection from the area and stage saved in User, then
							// continues as if that stage had just been picked.
							m_SelectedStage = new SelectStageGlobalInterface.SelectedInfo();
							m_SelectedStage.m_Area = UserDataManager.GetUser().m_Area;
							m_SelectedStage.m_Stage = UserDataManager.GetUser().m_Stage;

							// Going back to the top place means backing out of the stage screen
							// lands on the map.
							UserDataManager.GetUser().m_ePlace = Constant.ePlace.AREA_MAP_TOP;
							m_eState = eState.SELECT_STAGE_START;
							break;

						//----- -----
						case Constant.ePlace.EVENT_MAP_TOP:

							// The world map button undoes the event-map layout and re-enters
							// TOP_START.
							if( SelectStageGlobalInterface.GotoWorldMap.IsClickGotoWorldMapButton() )
							{
								SelectStageGlobalInterface.GotoEventMap.SetIn( false );
								SelectStageGlobalInterface.GotoWorldMap.SetOut();
								SelectStageGlobalInterface.EventArea.SetOut();
								SelectStageGlobalInterface.EventTitle.SetOut();

								UserDataManager.GetUser().m_ePlace = Constant.ePlace.AREA_MAP_TOP;
								m_eState = eState.TOP_START;
							}
							else
							if( GlobalInterface.UICommonTop.IsClickTimePlusButton() )
							{
								m_eUseItemPrevState = eState.TOP;
								m_eState = eState.USE_ITEM_START;
							}
							else
							if( GlobalInterface.UICommonTop.IsClickCoinsPlusButton() )
							{
								m_eState = eState.SHOP_START;
							}
							else
							{
								// On the event map, selection comes from EventArea instead of
								// WorldMap. The rest mirrors the AREA_MAP_TOP branch.
								SelectStageGlobalInterface.SelectedInfo	selected = SelectStageGlobalInterface.EventArea.GetSelected();
								if( selected != null )
								{
									m_SelectedStage = selected;
									m_eState = eState.SELECT_STAGE_START;
								}
								else
								if( bClickBanner )
								{
									if( SelectStageGlobalInterface.EventsBanner.GetBanner() == SelectStageUIEventsBanner.eBanner.EVENT_GALMETRO_CARD )
									{
										GlobalInterface.UIMenus.SetOut();
										SceneManager.Instance.RequestTransition( SceneManager.eScene.GalmetroCard );
										yield break;
									}
									else
									if( SelectStageGlobalInterface.EventsBanner.GetBanner() == SelectStageUIEventsBanner.eBanner.SERIAL )
									{
										SetNetworkState( NetworkManager.eAPI.PRESENT_LIST, eState.TOP, eState.TOP_TRANSITION_PLAYER_START );
									}
								}
							}
							break;

						//----- -----
						case Constant.ePlace.EVENT_MAP_STAGE:

							// Same rebuild as AREA_MAP_STAGE, but it returns to the event map.
							m_SelectedStage = new SelectStageGlobalInterface.SelectedInfo();
							m_SelectedStage.m_Area = UserDataManager.GetUser().m_Area;
							m_SelectedStage.m_Stage = UserDataManager.GetUser().m_Stage;

							UserDataManager.GetUser().m_ePlace = Constant.ePlace.EVENT_MAP_TOP;
							m_eState = eState.SELECT_STAGE_START;
							break;
					}

					break;

				//----------------------------------------------------------------------------------------------------
				// プレイヤー画面遷移開始
				//----------------------------------------------------------------------------------------------------
				case eState.TOP_TRANSITION_PLAYER_START:
					// The second request of the serial-banner path. Its success leads to
					// TOP_TRANSITION_PLAYER_END.
					SetNetworkState( NetworkManager.eAPI.PRESENT_LOG, eState.TOP, eState.TOP_TRANSITION_PLAYER_END );
					break;

				//----------------------------------------------------------------------------------------------------
				// プレイヤー画面遷移終了
				//----------------------------------------------------------------------------------------------------
				case eState.TOP_TRANSITION_PLAYER_END:
					// The serial transition flag is set before the Player scene is requested.
					UserDataManager.GetTransition().m_bPlayerPresentSerial = true;
					GlobalInterface.UIMenus.SetOut();
					SceneManager.Instance.RequestTransition( SceneManager.eScene.Player );
					break;


				//----------------------------------------------------------------------------------------------------
				//	ステージ選択開始
				//----------------------------------------------------------------------------------------------------
				case eState.SELECT_STAGE_START:

					// サブタイトル
					SelectStageGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.SELECT_STAGE );
					SelectStageGlobalInterface.CommonTopLeft.SetIn( false );

					{
						// StageInfo carries the stage and its consume_strength as the stamina to
						// display. CreateStart is awaited so that Start exists before SELECT_STAGE
						// polls it.
						SelectStageUIStart.StageInfo sinfo = new SelectStageUIStart.StageInfo();
						sinfo.m_Stage = m_SelectedStage.m_Stage;
						sinfo.m_iStamina = m_SelectedStage.m_Stage.m_Stage.consume_strength;
						yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateStart( sinfo ) );
					}
					m_eState = eState.SELECT_STAGE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ選択中
				//----------------------------------------------------------------------------------------------------
				case eState.SELECT_STAGE:


					// Scrolling is enabled every frame while in this state and switched off again
					// in SELECT_STAGE_END.
					SelectStageGlobalInterface.Start.SetScrollActive( true );


					// 戻るボタンが押されたら
					if( SelectStageGlobalInterface.CommonTopLeft.IsClickBackButton() )
					{
						SelectStageGlobalInterface.CommonTopLeft.SetOut();
						SelectStageGlobalInterface.Start.SetOut();

						// Back goes to TOP_START, which re-enables map dragging.
						m_eState = eState.TOP_START;
					}
					else
					// スタートボタンが押されたら
					if( SelectStageGlobalInterface.Start.IsClickStartButton() )
					{
						// Start only moves on to the stamina check. The stage is entered only
						// after STAMINA_CHECK_END's request succeeds.
						m_eState = eState.SELECT_STAGE_END;
					}
					else
					// チーム編成ボタンが押されたら
					if( SelectStageGlobalInterface.Start.IsClickTeamEditorButton() )
					{
						// Start is taken out here and brought back in by TEAM_EDIT_END.
						SelectStageGlobalInterface.Start.SetOut();

						m_eState = eState.TEAM_EDIT_START;
					}
					else
					// フレンド選択ボタンが押されたら
					if( SelectStageGlobalInterface.Start.IsClickSelectFriendButton() )
					{
						// STAGE_COOPERATOR fetches the helper candidates. Both outcomes continue
						// to SELECT_FRIEND_START.
						SetNetworkState( NetworkManager.eAPI.STAGE_COOPERATOR, eState.SELECT_FRIEND_START, eState.SELECT_FRIEND_START );
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	ステージ選択終了
				//----------------------------------------------------------------------------------------------------
				case eState.SELECT_STAGE_END:
					// Stops the stage screen's scrolling before the stamina check.
					SelectStageGlobalInterface.Start.SetScrollActive( false );
					m_eState = eState.STAMINA_CHECK_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	チーム編成開始
				//----------------------------------------------------------------------------------------------------
				case eState.TEAM_EDIT_START:

					// システムメニューをアウト
					GlobalInterface.UIMenus.SetOut();

					// イベントバナーをアウト
					SelectStageGlobalInterface.EventsBanner.SetOut();

					// エリアマップゲリラの場合の
					switch( UserDataManager.GetUser().m_ePlace )
					{
						// Hides the map layers for the current place. TEAM_EDIT_END restores the
						// same layers with a matching switch.
						case Constant.ePlace.AREA_MAP_TOP:
						case Constant.ePlace.AREA_MAP_STAGE:
							// ワールドマップをアウト
							SelectStageGlobalInterface.WorldMap.SetAlpha( 0.0f );
							// 移行ボタンをアウト
							SelectStageGlobalInterface.GotoEventMap.SetOut();
							break;

						case Constant.ePlace.EVENT_MAP_TOP:
						case Constant.ePlace.EVENT_MAP_STAGE:
							// ワールドマップをアウト
							SelectStageGlobalInterface.WorldMap.SetAlpha( 0.0f );
							// エリア情報をインビジブル
							SelectStageGlobalInterface.EventArea.SetVisible( false );
							// 移行ボタンをアウト
							SelectStageGlobalInterface.GotoWorldMap.SetOut();
							SelectStageGlobalInterface.EventTitle.SetOut();
							break;
					}

					// 背景ベースを表示
					SelectStageGlobalInterface.BGbase.SetVisible( true );

					// InitializeInfo gives TeamEditor this scene and the shared UI parts it
					// drives.
					TeamEditor.InitializeInfo initialize = new TeamEditor.InitializeInfo();
					initialize.m_Scene = this;
					initialize.m_CommonTopLeft = SelectStageGlobalInterface.CommonTopLeft;
					initialize.m_TeamEdit = SelectStageGlobalInterface.TeamEdit;
					initialize.m_CharacterList = SelectStageGlobalInterface.CharacterList;
					initialize.m_CharacterInformation = SelectStageGlobalInterface.CharacterInformation;

					// The editor lives as a component on this scene's GameObject until TEAM_EDIT
					// destroys it.
					m_TeamEditor = gameObject.AddComponent<TeamEditor>();
					m_TeamEditor.Initialize( initialize );

					m_eState = eState.TEAM_EDIT;
					break;

				//----------------------------------------------------------------------------------------------------
				//	チーム編成中
				//----------------------------------------------------------------------------------------------------
				case eState.TEAM_EDIT:
					// Changes are sent with CHARA_TEAM. A warning reruns TEAM_EDIT_START, building
					// a new editor; success restores the stage screen.
					if( m_TeamEditor.IsEnd() )
					{
						if( m_TeamEditor.IsChange() )
						{
							SetNetworkState( NetworkManager.eAPI.CHARA_TEAM, eState.TEAM_EDIT_START, eState.TEAM_EDIT_END );
						}
						else
						{
							m_eState = eState.TEAM_EDIT_END;
						}

						// Destroyed in the same frame, so OnTransitionCB only sees an editor when
						// the scene is left mid-edit.
						Destroy( m_TeamEditor );
						m_TeamEditor = null;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	チーム編成終了
				//----------------------------------------------------------------------------------------------------
				case eState.TEAM_EDIT_END:

					// The stage screen shows the newly selected team and comes back in, and the
					// map is made opaque again.
					SelectStageGlobalInterface.Start.SetSelectedTeam();
					SelectStageGlobalInterface.Start.SetIn( false );
					SelectStageGlobalInterface.TeamEdit.SetOut();
					SelectStageGlobalInterface.WorldMap.SetAlpha( 1.0f );
					GlobalInterface.UIMenus.SetEnableButton( 0, true );

					// イベントバナーをイン
					SelectStageGlobalInterface.EventsBanner.SetIn( false );

					// エリアマップゲリラの場合の
					switch( UserDataManager.GetUser().m_ePlace )
					{
						case Constant.ePlace.AREA_MAP_TOP:
						case Constant.ePlace.AREA_MAP_STAGE:
							// 移行ボタンをイン
							SelectStageGlobalInterface.GotoEventMap.SetIn( false );
							break;

						case Constant.ePlace.EVENT_MAP_TOP:
						case Constant.ePlace.EVENT_MAP_STAGE:
							// エリア情報を表示
							SelectStageGlobalInterface.EventArea.SetVisible( true );

							// 移行ボタンをイン
							SelectStageGlobalInterface.GotoWorldMap.SetIn( false );
							SelectStageGlobalInterface.EventTitle.SetIn( false );
							break;
					}

					// 背景ベースをインビジブル
					SelectStageGlobalInterface.BGbase.SetVisible( false );

					SelectStageGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.SELECT_STAGE );
					SelectStageGlobalInterface.CommonTopLeft.SetIn( false );

					// Start is refreshed and brought in, and editing returns to SELECT_STAGE.
					SelectStageGlobalInterface.Start.Renewal();
					SelectStageGlobalInterface.Start.SetIn( false );

					m_eState = eState.SELECT_STAGE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	フレンド選択　開始
				//----------------------------------------------------------------------------------------------------
				case eState.SELECT_FRIEND_START:
					SelectStageGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.FRIENDS_LIST );

					// The subtitle is switched first, and the friend list is awaited before
					// SELECT_FRIEND polls it.
					yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateSelectFriend() );

					m_eState = eState.SELECT_FRIEND;
					break;

				//----------------------------------------------------------------------------------------------------
				//	フレンド選択　中
				//----------------------------------------------------------------------------------------------------
				case eState.SELECT_FRIEND:
					// 戻るボタンが押されたら
					if( SelectStageGlobalInterface.CommonTopLeft.IsClickBackButton() )
					{
						// Back restores the stage subtitle and returns without changing the battle
						// friend.
						SelectStageGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.SELECT_STAGE );
						SelectStageGlobalInterface.CommonTopLeft.SetIn( false );

						SelectStageGlobalInterface.SelectFriend.SetOut();

						m_eState = eState.SELECT_STAGE;
					}
					else
					{
						// フレンドが決まったら
						UIFriendForm.SelectedInfo selected = SelectStageGlobalInterface.SelectFriend.GetSelected();
						if( selected != null )
						{
							SelectStageGlobalInterface.SelectFriend.SetOut();

							// ステージのフレンドを設定
							UserDataStructures.User user = UserDataManager.GetUser();
							// The chosen friend becomes the user's battle friend. OnTransitionCB
							// clears it unless the next scene is Battle.
							user.m_BattleFriend = selected.m_Friend;
							SelectStageGlobalInterface.Start.SetFriend( selected.m_Friend );

							m_eState = eState.SELECT_FRIEND_END;
						}
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	フレンド選択　終了
				//----------------------------------------------------------------------------------------------------
				case eState.SELECT_FRIEND_END:
					// Restores the subtitle after a friend is picked.
					SelectStageGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.SELECT_STAGE );
					SelectStageGlobalInterface.CommonTopLeft.SetIn( false );

					m_eState = eState.SELECT_STAGE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　開始
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_START:

					// Stamina is compared with the stage's consume_strength. For example, 8
					// against 10 is a shortage, while 10 against 10 passes to STAMINA_CHECK_END.
					if( UserDataManager.GetUser().m_iStamina < m_SelectedStage.m_Stage.m_Stage.consume_strength )
					{
						m_eState = eState.STAMINA_CHECK;
					}
					else
					{
						m_eState = eState.STAMINA_CHECK_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　中
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK:

					// スタミナ回復アイテムを持っていたら
					if( UserDataManager.IsHaveStaminaRecoverItem() )
					{
						// Owning a recovery item leads to the item-use offer; otherwise the player
						// is offered the shop.
						m_eState = eState.STAMINA_CHECK_USE_ITEM_CONFIRM_START;
					}
					else
					{
						m_eState = eState.STAMINA_CHECK_SHOP_CONFIRM_START;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　中アイテム使用確認　開始
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_USE_ITEM_CONFIRM_START:
					// Both stamina dialogs share title message 9900 and differ only in the body
					// message.
					GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
					GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9900 ), UIManager.GetDialogMessage( 154 ) );
					GlobalInterface.UIDialogConfirm.SetIn( false );

					m_eState = eState.STAMINA_CHECK_USE_ITEM_CONFIRM;

					break;
				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　中アイテム使用確認　中
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_USE_ITEM_CONFIRM:

					// YESボタンが押されたら
					if( GlobalInterface.UIDialogConfirm.IsClickYesButton() )
					{
						GlobalInterface.UIDialogConfirm.SetOut();

						// Item use returns to SELECT_STAGE, so the player must press start again
						// to repeat the stamina check.
						m_eUseItemPrevState =  eState.SELECT_STAGE;
						m_eState = eState.USE_ITEM_START;
					}
					else
					// NOボタンが押されたら
					if( GlobalInterface.UIDialogConfirm.IsClickNoButton() )
					{
						GlobalInterface.UIDialogConfirm.SetOut();

						// Declining returns to the stage screen without starting.
						m_eState = eState.SELECT_STAGE;
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　中アイテム使用確認　終了
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_USE_ITEM_CONFIRM_END:
					m_eState = eState.SELECT_STAGE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　中ショップ確認　開始
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_SHOP_CONFIRM_START:
					GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
					GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9900 ), UIManager.GetDialogMessage( 155 ) );
					GlobalInterface.UIDialogConfirm.SetIn( false );

					// The shop offer waits for YES or NO.
					m_eState = eState.STAMINA_CHECK_SHOP_CONFIRM;

					break;
				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　中ショップ確認　中
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_SHOP_CONFIRM:

					// YESボタンが押されたら
					if( GlobalInterface.UIDialogConfirm.IsClickYesButton() )
					{
						GlobalInterface.UIDialogConfirm.SetOut();

						UserDataManager.GetTransition().m_bShopItemTab = true;
						// YES leaves for the shop on its item tab.
						SceneManager.Instance.RequestTransition( SceneManager.eScene.Shop );
						yield break;
					}
					else
					// NOボタンが押されたら
					if( GlobalInterface.UIDialogConfirm.IsClickNoButton() )
					{
						GlobalInterface.UIDialogConfirm.SetOut();

						m_eState = eState.SELECT_STAGE;
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　中ショップ確認　終了
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_SHOP_CONFIRM_END:
					break;

				//----------------------------------------------------------------------------------------------------
				//	スタミナチェック　終了
				//----------------------------------------------------------------------------------------------------
				case eState.STAMINA_CHECK_END:
					if( m_SelectedStage != null )
					{
						// The chosen area and stage are stored on the user before the start
						// request.
						UserDataManager.GetUser().m_Area = m_SelectedStage.m_Area;
						UserDataManager.GetUser().m_Stage = m_SelectedStage.m_Stage;
					}

					// STAGE_START is the default. DAYS and GUERRILLA stage types use their own
					// start calls and also record the current week or guerrilla stage on the user.
					NetworkManager.eAPI api = NetworkManager.eAPI.STAGE_START;
					// デイリーならば
					switch( m_SelectedStage.m_Stage.m_Stage.type )
					{
						case ParameterStructures.Stage.eType.DAYS:
							api = NetworkManager.eAPI.STAGE_WEEK_START;
							UserDataManager.GetUser().m_StageWeek = SelectStageGlobalInterface.StageWeek;
							break;

						case ParameterStructures.Stage.eType.GUERRILLA:
							api = NetworkManager.eAPI.STAGE_GUERRILLA_START;
							UserDataManager.GetUser().m_StageGuerrilla = SelectStageGlobalInterface.StageGuerrilla;
							break;
					}
					// A warning returns to SELECT_STAGE; success reaches END, which enters the
					// battle.
					SetNetworkState( api, eState.SELECT_STAGE, eState.END );
					break;

				//----------------------------------------------------------------------------------------------------
				//	アイテム使用　開始
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_START:
					// Awaited so that UseItem exists before the USE_ITEM case polls it.
					yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateUseItem() );
					m_eState = eState.USE_ITEM;
					break;

				//----------------------------------------------------------------------------------------------------
				//	アイテム使用　中
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM:
					{
						// A picked item moves on to confirmation. The close button is still
						// checked afterwards in the same frame.
						UIItemForm.SelectedInfo selected = SelectStageGlobalInterface.UseItem.GetSelected();
						if( selected != null )
						{
							m_SelectedUseItem = selected;

							m_eState = eState.USE_ITEM_CONFIRM_START;
						}
					}

					if( SelectStageGlobalInterface.UseItem.IsClickCloseButton() )
					{
						SelectStageGlobalInterface.UseItem.SetOut();

						// Closing ends item use and returns to whichever state opened it.
						m_eState = eState.USE_ITEM_END;
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	確認開始
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_CONFIRM_START:

					//アイテムがスタミナ100に決定している場合は、文章を変える
					if( m_SelectedUseItem.m_Item.m_Item.ItemID == Constant.eItemID.STAMINA_100 )
					{
						// STAMINA_100 gets a fixed message. Other items show their name and the
						// amount CalcStaminaRecover returns for the user's max stamina, filled
						// into message 913.
						GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9907 ), UIManager.GetDialogMessage( 917 ) );
					}
					else
					{
						//回復値計算し文言を含めて設定
						object[] obj = { m_SelectedUseItem.m_Item.m_Item.name_msg.GetMessage(), m_SelectedUseItem.m_Item.m_Item.CalcStaminaRecover( UserDataManager.GetUser().m_iStaminaMax ) };
						GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9907 ), UIManager.GetDialogMessage( 913, obj ) );
					}

					GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
					GlobalInterface.UIDialogConfirm.SetIn( false );

					m_eState = eState.USE_ITEM_CONFIRM;
					break;

				//----------------------------------------------------------------------------------------------------
				//	確認中
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_CONFIRM:
					// NOボタンが押されたら
					if( GlobalInterface.UIDialogConfirm.IsClickNoButton() )
					{
						GlobalInterface.UIDialogConfirm.SetOut();

						// NO goes back to the item list.
						m_eState = eState.USE_ITEM;
					}
					else
					// YESボタンが押されたら
					if( GlobalInterface.UIDialogConfirm.IsClickYesButton() )
					{
						GlobalInterface.UIDialogConfirm.SetOut();

						// The count is lowered locally, and the item id, cast to int, is sent via
						// m_lUniqueID to SHOP_RECOVERY. A warning returns to the item list.
						m_SelectedUseItem.m_Item.m_iNumber --;

						UserDataManager.GetTemp().m_lUniqueID = (int)m_SelectedUseItem.m_Item.m_Item.ItemID;

						SetNetworkState( NetworkManager.eAPI.SHOP_RECOVERY, eState.USE_ITEM, eState.USE_ITEM_CONFIRM_END );
					}

					break;

				//----------------------------------------------------------------------------------------------------
				//	確認終了
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_CONFIRM_END:
					m_eState = eState.USE_ITEM_NOTICE_START;
					break;

				//----------------------------------------------------------------------------------------------------
				//	通知開始
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_NOTICE_START:
					// The item list is renewed before the result notice appears over it.
					SelectStageGlobalInterface.UseItem.Renewal();

					GlobalInterface.UIDialogNotice.SetIn( UIManager.GetDialogMessage( 102 ) );

					m_eState = eState.USE_ITEM_NOTICE;
					break;

				//----------------------------------------------------------------------------------------------------
				//	通知中
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_NOTICE:
					// 閉じるボタンが押されたら
					if( GlobalInterface.UIDialogNotice.IsClickCloseButton() )
					{
						GlobalInterface.UIDialogNotice.SetOut();
						m_eState = eState.USE_ITEM_NOTICE_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	通知終了
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_NOTICE_END:
					// After the notice the item list stays open, so several items can be used
					// before closing.
					m_eState = eState.USE_ITEM;
					break;

				//----------------------------------------------------------------------------------------------------
				//	アイテム使用　終了
				//----------------------------------------------------------------------------------------------------
				case eState.USE_ITEM_END:
					// Returns to the state saved when item use began.
					m_eState = m_eUseItemPrevState;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ショップ開始
				//----------------------------------------------------------------------------------------------------
				case eState.SHOP_START:

					// Same pattern as TeamEditor: added as a component here, polled with IsEnd in
					// SHOP, and destroyed in SHOP_END.
					CoinShopProcess.InitializeInfo info = new CoinShopProcess.InitializeInfo();
					info.m_Scene = this;

					m_CoinShopProcess = gameObject.AddComponent<CoinShopProcess>();
					m_CoinShopProcess.Initialize( info );

					m_eState = eState.SHOP;
					break;

				//----------------------------------------------------------------------------------------------------
				//	ショップ中
				//----------------------------------------------------------------------------------------------------
				case eState.SHOP:
					if( m_CoinShopProcess.IsEnd() )
					{
						m_eState = eState.SHOP_END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	ショップ終了
				//----------------------------------------------------------------------------------------------------
				case eState.SHOP_END:
					Destroy( m_CoinShopProcess );
					m_CoinShopProcess = null;

					// The shop is only reached from TOP and returns there.
					m_eState = eState.TOP;
					break;

				//----------------------------------------------------------------------------------------------------
				//	終了
				//----------------------------------------------------------------------------------------------------
				case eState.END:
					// END removes the stage screen and sets the area camera to LAST_STAGE. It also
					// deletes the battle save data and sets the battle type to NORMAL before
					// requesting Battle.
					SelectStageGlobalInterface.Start.SetOut();

					UserDataManager.GetTransition().m_eAreaCamera = Constant.eAreaCamera.LAST_STAGE;

					BattleSaveData.Delete();
					UserDataManager.GetTransition().m_eBattleType = Constant.eBattleType.NORMAL;

					SceneManager.Instance.RequestTransition( SceneManager.eScene.Battle );
					yield break;

				//----------------------------------------------------------------------------------------------------
				//	チュートリアルシステムコマンド通信　開始
				//----------------------------------------------------------------------------------------------------
				case eState.TUTORIAL_SCRIPT_CHECK_START:
					// Reads the current script command. If it names another scene, this scene
					// leaves; otherwise the parser advances and the checks below run.
					m_CommandList = TutorialManager.ScriptParser.GetCommandList();
					SceneManager.eScene tscene = m_CommandList.GetScene();
					if( tscene != SceneManager.eScene.Invalid && tscene != SceneManager.eScene.SelectStage )
					{
						GlobalInterface.UIMenus.SetOut();
						SceneManager.Instance.RequestTransition( tscene );
						yield break;
					}
					else
					{
						TutorialManager.ScriptParser.Next();
						
						m_eState = eState.TUTORIAL_SCRIPT_CHECK;
					}
					break;
				//----------------------------------------------------------------------------------------------------
				//	チュートリアルシステムコマンド通信　中
				//----------------------------------------------------------------------------------------------------
				case eState.TUTORIAL_SCRIPT_CHECK:
					// スタートボタンならば
					if( m_CommandList.IsCommandStartDialog() &&
						SelectStageGlobalInterface.Start == null )
					{
						// サブタイトル
						SelectStageGlobalInterface.CommonTopLeft.SetSubtitle( UICommonTopLeft.eSubtitle.SELECT_STAGE );
						// When the script asks for the start dialog and none exists yet, one is
						// built for stage 1 with the back button disabled and button 0 disabled.
						// TUTORIAL_MESSAGE_START enables button 0 again before waiting for the
						// start button.
						SelectStageGlobalInterface.CommonTopLeft.SetBackButtonEnable( false );
						SelectStageGlobalInterface.CommonTopLeft.SetIn( false );

						SelectStageUIStart.StageInfo sinfo = new SelectStageUIStart.StageInfo();
						sinfo.m_Stage = UserDataManager.GetStageFromStageID( 1 );
						sinfo.m_iStamina = sinfo.m_Stage.m_Stage.consume_strength;
						yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateStart( sinfo ) );
						SelectStageGlobalInterface.Start.SetEnableButton( 0, false );
						SelectStageGlobalInterface.Start.SetTutorialMode();
					}

					// Without a message the state stays here and checks again next frame.
					m_CommandMessage = m_CommandList.GetMessage();
					if( m_CommandMessage != null )
					{
						m_eState = eState.TUTORIAL_MESSAGE_START;
					}
					break;
				//----------------------------------------------------------------------------------------------------
				//	チュートリアルシステムコマンド通信　終了
				//----------------------------------------------------------------------------------------------------
				case eState.TUTORIAL_SCRIPT_CHECK_END:
					break;

				//----------------------------------------------------------------------------------------------------
				//	チュートリアルメッセージ　開始
				//----------------------------------------------------------------------------------------------------
				case eState.TUTORIAL_MESSAGE_START:

					// The message box type, and whether skipping is allowed, come from the current
					// command.
					TutorialManager.UITutorials.SetMessageType( m_CommandMessage.m_eMessageType, m_CommandList.IsCommandSkip() );
					TutorialManager.UITutorials.SetMessage( m_CommandMessage.GetMessage() );

					// If the script's next step is pressing start, the start button is enabled and
					// the tutorial's own button 0 is disabled, and the machine waits for the
					// press.
					if( m_CommandList.IsNextPushStartButton() )
					{
						SelectStageGlobalInterface.Start.SetEnableButton( 0, true );
						TutorialManager.UITutorials.SetEnableButton( 0, false );
						m_eState = eState.TUTORIAL_PUSH_START_WAIT;
					}
					else
					{
						m_eState = eState.TUTORIAL_MESSAGE;
					}
					break;
				//----------------------------------------------------------------------------------------------------
				//	チュートリアルメッセージ　中
				//----------------------------------------------------------------------------------------------------
				case eState.TUTORIAL_MESSAGE:
					// Skip advances the parser past every skippable command. It stops at the first
					// command that isn't skippable or that names a scene, then ends the message.
					if( TutorialManager.UITutorials.IsClickSkipButton() )
					{
						for( ; ; )
						{
							m_CommandList = TutorialManager.ScriptParser.GetCommandList();
							if( !m_CommandList.IsCommandSkip() ||
								m_CommandList.GetScene() != SceneManager.eScene.Invalid )
							{
								TutorialManager.UITutorials.SetMessageType( UITutorials.eMessageType.NONE );
								m_eState = eState.TUTORIAL_MESSAGE_END;
								break;
							}
							else
							{
								TutorialManager.ScriptParser.Next();
							}
						}
					}
					// Tapping the background fade ends the current message.
					if( TutorialManager.UITutorials.IsClickBGFadeButton() )
					{
						m_eState = eState.TUTORIAL_MESSAGE_END;
					}
					break;
				//----------------------------------------------------------------------------------------------------
				//	チュートリアルメッセージ　終了
				//----------------------------------------------------------------------------------------------------
				case eState.TUTORIAL_MESSAGE_END:
					// m_bContinue keeps the message box up between consecutive messages. When it
					// is false the box is cleared.
					if( !m_CommandMessage.m_bContinue )
					{
						TutorialManager.UITutorials.SetMessageType( UITutorials.eMessageType.NONE );
					}
					m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
					break;
				//----------------------------------------------------------------------------------------------------
				//	チュートリアル押すはゲームスタート待機中
				//----------------------------------------------------------------------------------------------------
				case eState.TUTORIAL_PUSH_START_WAIT:
					// The start press advances the script once more and goes to END, which enters
					// the battle.
					if( SelectStageGlobalInterface.Start.IsClickStartButton() )
					{
						TutorialManager.UITutorials.SetMessageType( UITutorials.eMessageType.NONE );
						TutorialManager.ScriptParser.Next();
						m_eState = eState.END;
					}
					break;

				//----------------------------------------------------------------------------------------------------
				//	ネットワーク
				//----------------------------------------------------------------------------------------------------
				case eState.NETWORK:

					// The request is created on the first frame in this state, using the m_eAPI
					// stored by SetNetworkState, and then polled each frame. WARNING_PREV goes to
					// m_ePrevState, RETURN_TITLE and RETURN_SELECT_STAGE leave the scene, and
					// every other result goes to m_eNextState. For FRIEND_REQUEST from
					// BUDDY_APPLY, a warning returns to BUDDY_APPLY and success goes to
					// BUDDY_APPLY_NOTICE_START.
					if( m_NetworkRequest == null )
					{
						m_NetworkRequest = NetworkManager.Instance.CreateNetworkRequest( m_eAPI );
					}
					if( m_NetworkRequest.IsEnd() )
					{
						switch( m_NetworkRequest.GetResult() )
						{
							case NetworkRequest.eResult.WARNING_PREV:				m_eState = m_ePrevState;												break;
							case NetworkRequest.eResult.RETURN_TITLE:				SceneManager.Instance.RequestTransition( SceneManager.eScene.Title );					yield break;
							case NetworkRequest.eResult.RETURN_SELECT_STAGE:		SceneManager.Instance.RequestTransition( SceneManager.eScene.SelectStage );				yield break;
							default:												m_eState = m_eNextState;												break;
						}

						// Destroyed and nulled so that the next entry into NETWORK creates a fresh
						// request.
						Destroy( m_NetworkRequest );
						m_NetworkRequest = null;
					}
					break;
			}

			yield return null;
		}
	}


	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	ネットワークの状態設定
	@param	api			呼ぶAPI
	@param	prev		警告が出たときに戻る状態
	@param	next		次の状態
	@retval	none
	@note	none
	*/
	//----------------------------------------------------------------------------------------------------
	private void SetNetworkState( NetworkManager.eAPI api, eState prev, eState next )
	{
		// Only records the call and its two targets. The request itself is made by the NETWORK
		// case on the next frame.
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	/// <summary>
	/// Shows a one-time dialog for the given first-time flag. It returns at once if the flag was
	/// already seen or a tutorial is running; otherwise it waits for OK and saves the flag. Only
	/// EVENT_STAGE maps to subtitle 1 and contents 101; any other value keeps both ids at 0.
	/// </summary>
	private IEnumerator FirstDialog( UserDataStructures.Save.eFirst first )
	{
		// 初回じゃなかったら
		if( !UserDataManager.GetSave().IsFirst( first ) ){ yield break; }
		// チュートリアルなら
		if( TutorialManager.IsTutorial() ){ yield break; }

		int subtitle_id = 0;
		int contents_id = 0;

		switch( first )
		{
			// イベントマップ初回ダイアログ
			case UserDataStructures.Save.eFirst.EVENT_STAGE:
				subtitle_id = 1;
				contents_id = 101;
				break;
		}

		yield return StartCoroutine( SelectStageGlobalInterface.Instance.CreateDialogFirst( subtitle_id, contents_id ) );

		// Blocks the caller, here Execute, until OK is pressed.
		for( ; ; )
		{
			// OKボタンが押されたら
			if( SelectStageGlobalInterface.DialogFirst.IsClickOKButton() )
			{
				SelectStageGlobalInterface.DialogFirst.SetOut();
				break;
			}

			yield return null;
		}

		// セーブ
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveFirstDialogData( first );
	}

	/// <summary>
	/// Shows the dance-hall-closed notice and blocks Execute until it is closed. m_eState is left
	/// unchanged.
	/// </summary>
	private IEnumerator DanceHallClose()
	{
		// お知らせメッセージ生成
		GlobalInterface.UIDialogNotice.SetMessage( UIManager.GetDialogMessage( 125 ) );
		GlobalInterface.UIDialogNotice.SetIn( false );

		for( ; ; )
		{
			// 閉じるボタンが押されたら
			if( GlobalInterface.UIDialogNotice.IsClickCloseButton() )
			{
				GlobalInterface.UIDialogNotice.SetOut();
				break;
			}
			yield return null;
		}
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	遷移前CallBack
	@param	next
	@retval
	@note
	*/
	//----------------------------------------------------------------------------------------------------
	public override IEnumerator OnTransitionCB( SceneManager.eScene next )
	{
		// The base callback runs before this scene's own cleanup.
		yield return StartCoroutine( base.OnTransitionCB( next ) );

		// チーム編成で変更していたら
		if( m_TeamEditor != null && m_TeamEditor.IsChange() )
		{
			// チーム編成通信
			m_NetworkRequest = NetworkManager.Instance.CreateNetworkRequest( NetworkManager.eAPI.CHARA_TEAM );
			// Unsent team edits are pushed with CHARA_TEAM before leaving. Once the request ends
			// the coroutine returns, so the friend and notice cleanup below is skipped on this
			// path, and RETURN_TITLE overrides the next scene with Title.
			for( ; ; )
			{
				if( m_NetworkRequest.IsEnd() )
				{
					NetworkRequest.eResult result = m_NetworkRequest.GetResult();
					if( result == NetworkRequest.eResult.RETURN_TITLE ){ SetOverrideNextScene( SceneManager.eScene.Title ); }
					yield break;
				}

				yield return null;
			}
		}

		// The battle friend is kept only when heading to Battle.
		if( next != SceneManager.eScene.Battle )
		{
			// フレンドテンポラリ用を初期化
			UserDataManager.GetUser().m_BattleFriend = null;
		}

		// お知らせはないものに変更
		if( !TutorialManager.IsTutorial() )
		{
			// Outside tutorials the notice flag is cleared on leaving, so NOTICE_START doesn't
			// fetch the news again on the next visit.
			UserDataManager.GetUser().m_bNotice = false;
		}
	}

	//----------------------------------------------------------------------------------------------------
	/*!
	@brief	削除
	@param
	@retval
	@note
	*/
	//----------------------------------------------------------------------------------------------------
	public override IEnumerator OnDestroyCB()
	{
		// Base cleanup runs first, then the scene's shared interface is uninitialized.
		yield return StartCoroutine( base.OnDestroyCB() );

		// ステージ選択インスタンスを削除
		SelectStageGlobalInterface.Instance.UnInitialize();
		// Destroys the shop component created in SHOP_START, if any is still held.
		Destroy( m_CoinShopProcess );

		// UIをビューポートから３D本体側に戻す
		GlobalInterface.ViewUI.SetActive( false );
		// Reverses the UI swap made in Callback_Setup.
		GlobalInterface.UIRoot3D.SetActive( true );
	}


}
