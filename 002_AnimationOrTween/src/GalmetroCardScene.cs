/*
 * Runs the card-draw screen as a state machine that advances once per frame. Each pass of Execute
 * first checks for scene transitions and the system button, then moves m_eState through these
 * stages: top menu, draw confirmation, tap direction, result reveal, duplicate and return
 * handling, and a final sync. Server calls go through SetNetworkState, which parks the machine in
 * NETWORK and records which state to take on warning or on success. In a tutorial no request is
 * made and characters are drawn locally from a script table, with scripted messages shown through
 * the TUTORIAL_* states. Drawn characters flow from the server list or local tables into
 * m_aGetCharacterInfo, then into m_aResult together with their add outcome. Returns and new
 * characters queue entries in the temp post list, which RESULT_END sends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Ionic.Zip;

/// <summary>
/// ビブルカードシーン.
/// </summary>
public class GalmetroCardScene : UISceneBase
{
	/// <summary>
	/// 状態.
	/// </summary>
	public enum eState
	{
		/// <summary>
		/// The declaration order matters: Execute compares states with &lt;= TOP to decide whether
		/// the card menu button is enabled, so every state before TOP must keep a lower value than
		/// the states after it. NONE is the default value of m_eState, and no case handles it, so
		/// Execute does nothing until Callback_Setup sets START.
		/// </summary>
		NONE = 0,
		START,
		TOP_START,
		TOP,
		TOP_END,
		RARE_LIST_START,
		RARE_LIST,
		RARE_LIST_END,
		EVENT_LIST_START,
		EVENT_LIST,
		EVENT_LIST_END,
		CONFIRM_START,
		CONFIRM,
		CONFIRM_END,
		DIRECTION_START,
		DIRECTION_TAP_START,
		DIRECTION_TAP,
		DIRECTION_TAP_END,
		DIRECTION_RESULT_START,
		DIRECTION_RESULT,
		DIRECTION_RESULT_END,
		DIRECTION_END,
		RESULT_START,
		RESULT,
		RESULT_END,
		RESULT_CHARACTER_INFORMATION_START,
		RESULT_CHARACTER_INFORMATION,
		RESULT_CHARACTER_INFORMATION_END,
		RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_START,
		RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST,
		RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_END,
		RESULT_CHARACTER_OVERLAP_CHECK,
		RESULT_CHARACTER_RETURN_START,
		RESULT_CHARACTER_RETURN,
		RESULT_CHARACTER_RETURN_MESSAGE_START,
		RESULT_CHARACTER_RETURN_MESSAGE,
		RESULT_CHARACTER_RETURN_MESSAGE_END,
		RESULT_CHARACTER_RETURN_LEVELUP_START,
		RESULT_CHARACTER_RETURN_LEVELUP,
		RESULT_CHARACTER_RETURN_LEVELUP_END,
		RESULT_CHARACTER_RETURN_SKILLLEVELUP_START,
		RESULT_CHARACTER_RETURN_SKILLLEVELUP,
		RESULT_CHARACTER_RETURN_SKILLLEVELUP_END,
		RESULT_CHARACTER_RETURN_END,
		RESULT_CHARACTER_LIMIT_CHECK,
		RESULT_CHARACTER_LIMIT_MESSAGE_START,
		RESULT_CHARACTER_LIMIT_MESSAGE,
		RESULT_CHARACTER_LIMIT_MESSAGE_END,
		RESULT_CHARACTER_RETURN_ERROR_MESSAGE_START,
		RESULT_CHARACTER_RETURN_ERROR_MESSAGE,
		RESULT_CHARACTER_RETURN_ERROR_MESSAGE_END,
		TUTORIAL_SCRIPT_CHECK_START,
		TUTORIAL_SCRIPT_CHECK,
		TUTORIAL_SCRIPT_CHECK_END,
		TUTORIAL_MESSAGE_START,
		TUTORIAL_MESSAGE,
		TUTORIAL_MESSAGE_END,
		SHOP_CONFIRM_START,
		SHOP_CONFIRM,
		SHOP_CONFIRM_END,
		SHOP_START,
		SHOP,
		SHOP_END,
		NETWORK,
	}

	/// <summary>
	/// Which currency pool the current draw uses (berry, coin or event coin). This value selects
	/// the temporary and result APIs, the local fallback tables and which draw counter is
	/// incremented.
	/// </summary>
	private Constant.eGalmetroCard m_eGalmetroCard;
	/// <summary>
	/// The exact draw variant (free, once or several, per pool). It is copied into the shared card
	/// data at CONFIRM_END and later decides the tap count, the background type and how many
	/// characters are drawn locally.
	/// </summary>
	private Constant.eGalmetroCardLeaves m_eGalmetroCardLeaves;
	/// <summary>
	/// Characters obtained by the current draw, filled at DIRECTION_RESULT_START either from the
	/// server list or from local tables. It stays alive after the draw because the tutorial script
	/// check reads its first entry.
	/// </summary>
	private List<UserDataStructures.Present.GetCharacterInfo> m_aGetCharacterInfo = new List<UserDataStructures.Present.GetCharacterInfo>();
	/// <summary>
	/// One entry per drawn character, pairing it with the outcome of UserDataManager.AddCharacter.
	/// It is rebuilt at RESULT_START and walked by both the overlap check and the limit check.
	/// </summary>
	private List<GalmetroCardUIGalmetroCardResult.ResultInfo> m_aResult = new List<GalmetroCardUIGalmetroCardResult.ResultInfo>();
	/// <summary>
	/// The result currently being shown or processed. The information panel, the skill combo list
	/// and the return screens all read the character from this field, so it must be set before any
	/// of those states is entered.
	/// </summary>
	private GalmetroCardUIGalmetroCardResult.ResultInfo m_Active;
	/// <summary>
	/// The position in m_aResult where the next overlap scan resumes. Each ERROR_SAME entry
	/// therefore starts the return flow only once, even though the flow loops back to
	/// RESULT_CHARACTER_OVERLAP_CHECK after every return.
	/// </summary>
	private int m_iOverlapCheckIndex;
	private CoinShopProcess m_CoinShopProcess;
	/// <summary>
	/// Whether this draw uses the rare presentation. In a tutorial it is forced to true; otherwise
	/// it is copied from the shared card data at DIRECTION_START.
	/// </summary>
	private bool m_bRare;
	/// <summary>
	/// IDs of limit-error characters whose information panel has already been shown during this
	/// result pass, so that a repeated ID in one batch is not announced twice. It is cleared at
	/// RESULT_START.
	/// </summary>
	private List<int> m_aLimitCharaId = new List<int>();
	private eState m_eState;
	/// <summary>
	/// Target state for a WARNING_PREV network result; m_eNextState is the target for every other
	/// non-title result. Both are set only through SetNetworkState.
	/// </summary>
	private eState m_ePrevState;
	private eState m_eNextState;
	/// <summary>
	/// The state to resume after the coin shop closes: TOP when the shop was opened from the coins
	/// plus button, CONFIRM_START when it was reached after a coin shortage.
	/// </summary>
	private eState m_eShopPrevState;

	// チュートリアル用.
	private TutorialScriptParser.CommandList m_CommandList;
	/// <summary>
	/// The message command taken from m_CommandList at TUTORIAL_SCRIPT_CHECK. It is read again at
	/// TUTORIAL_MESSAGE_END to decide whether the speech bubble stays open.
	/// </summary>
	private TutorialScriptParser.CommandMessage m_CommandMessage;



	/// <summary>
	/// セットアップコールバック.
	/// </summary>
	/// <returns>The setup.</returns>
	/// <param name="args">引数.</param>
	protected override IEnumerator Callback_Setup(Hashtable args)
	{
		////////////////////////////////////////////////////////////////////////////
		// BGM再生.
		////////////////////////////////////////////////////////////////////////////
		SoundManager.Instance.PlayBGM("JINGLE", "jingle008");

		// The interface instance has to exist before Initialize is started, and every later state
		// reads its panels through the static accessors of GalmetroCardGlobalInterface.
		GalmetroCardGlobalInterface.CreateInstance(this);
		yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.Initialize(this));

		// 初回ヘルプ表示.
		GlobalInterface.UIMenus.SetOneWordHelp(300);

		// This moves the machine off NONE; the first pass of Execute after this point shows the
		// top-left header and heads for TOP_START.
		m_eState = eState.START;
	}

	/// <summary>
	/// 実行.
	/// </summary>
	/// <returns>The execute.</returns>
	/// <param name="args">引数.</param>
	public override IEnumerator Execute(Hashtable args)
	{
		// One iteration is one frame, because the loop ends with yield return null. A break exits
		// the loop, and this happens only when a scene transition is under way or has just been
		// requested.
		while (true)
		{
			////////////////////////////////////////////////////////////////////////////
			// トランジション中は何もしない, じゃなきゃダンスホールから戻ってきた時に前のシーンで処理してしまう.
			////////////////////////////////////////////////////////////////////////////
			if ( SceneManager.Instance.IsTransitioning() == true )	{	break;	}

			if ( TutorialManager.IsTutorial() == false )
			{
				// The card button is enabled only in states after TOP in the enum order, so it
				// stays off before and on the top screen.
				GlobalInterface.UIMenus.SetEnableButton( (int)UIMenus.eButton.GALMETRO_CARD, (m_eState <= eState.TOP) ? false : true  );
			}

			////////////////////////////////////////////////////////////////////////////
			// トランジションチェック.
			////////////////////////////////////////////////////////////////////////////
			SceneManager.eScene transitionScene = GetTransitionScene();
			// GetTransitionScene returns Invalid when no menu target is pending, so a normal frame
			// skips this whole block.
			if (transitionScene != SceneManager.eScene.Invalid )
			{
				// A request for the current scene is ignored while on TOP. From any other state,
				// such a request still leaves and re-enters the scene, which drops an in-progress
				// list, confirmation or result view.
				if ((transitionScene != SceneManager.Instance.CurrentScene) || (m_eState != eState.TOP) )
				{
					// ダンスホールから他のシーンに移動するときにダンスホールを閉じる確認.
					if (transitionScene == SceneManager.eScene.DanceHall &&	GlobalInterface.UIMenus.IsDanceHallClose() == true)
					{
						// The close notice is awaited, and then the loop carries on in this scene
						// without requesting the transition. The state switch below still runs in
						// this frame.
						yield return StartCoroutine(DanceHallClose());
					}
					else // 次のシーンへ移動.
					{
						// Every target except SelectStage first slides the menu bar out.
						if (transitionScene != SceneManager.eScene.SelectStage)
						{
							GlobalInterface.UIMenus.SetOut(false);
						}
						SceneManager.Instance.RequestTransition( transitionScene );     
						break;
					}
				}
			}

			////////////////////////////////////////////////////////////////////////////
			// システムボタンが押されたのでシステムへ遷移.
			////////////////////////////////////////////////////////////////////////////
			if ( GlobalInterface.UICommonTop.IsClickSystemButton() == true )
			{
				// The system button wins over every state, so it can interrupt a draw presentation
				// partway through.
				GlobalInterface.UIMenus.SetOut(false);
				SceneManager.Instance.RequestTransition(SceneManager.eScene.System);
				break;
			}

			switch (m_eState)
			{
				case eState.START:
				{
					// Only the top-left header is brought in here; the card menu itself comes in
					// at TOP_START so that it is refreshed every time the top screen is
					// re-entered.
					GalmetroCardGlobalInterface.CommonTopLeft.SetIn(false);
					m_eState = eState.TOP_START;
					break;
				}
				case eState.TOP_START:
				{
					// TOP_START is re-entered after each draw, after a cancelled confirmation,
					// after a failed temporary request and from the tutorial, so missions are
					// re-checked in all of those cases.
					UserDataManager.CheckMission(); // ミッションの確認 // ダンスホールから戻ってきた時もあるのでここに置いておく。
					////////////////////////////////////////////////////////////////////////////
					// BGM再生.
					////////////////////////////////////////////////////////////////////////////
					SoundManager.Instance.PlayBGM("JINGLE", "jingle008");

					GalmetroCardGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.GALMETRO_CARD);
					GalmetroCardGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);
					GalmetroCardGlobalInterface.GalmetroCard.SetIn(false);
					// This shows the first-visit dialog only once per save and never during a
					// tutorial; the coroutine blocks until OK is pressed.
					yield return StartCoroutine(FirstDialog(UserDataStructures.Save.eFirst.GALMETRO_CARD));
					
					// The top screen is refreshed after every return here, so button states such
					// as the once-free draw reflect the latest card data.
					GalmetroCardGlobalInterface.GalmetroCard.Renewal();
					m_eState = eState.TOP;

					// The first tutorial entry has no script yet, so it is diverted to load the
					// script. Later entries come from TUTORIAL_MESSAGE_START with m_CommandList
					// already set, and they stay on TOP to wait for the scripted button press.
					if ( TutorialManager.IsTutorial() == true )
					{
						if ( m_CommandList == null )
						{
							m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
						}
					}
					break;
				}
				case eState.TOP:
				{
					// At most one button is handled per frame, in this priority order: free
					// normal, normal, rare, event, rare list, event list, coins plus.
					if (GalmetroCardGlobalInterface.GalmetroCard.IsClickNormalOnceFreeButton() == true)
					{
						// In a tutorial both normal buttons are forced to a single coin draw that
						// skips the confirmation dialog. The script table then drives the outcome
						// instead of the berry pool.
						if ( TutorialManager.IsTutorial() == true )
						{
							m_eGalmetroCard = Constant.eGalmetroCard.COIN;
							m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.COIN_ONCE;
							m_eState = eState.CONFIRM_END;
						}
						else
						{
							// The confirmation type sets which buttons the dialog offers. CONFIRM
							// then reads the draw variant from whichever button is pressed, so
							// m_eGalmetroCardLeaves is not set here.
							GalmetroCardGlobalInterface.GalmetroCardConfirm.SetType(GalmetroCardUIGalmetroCardConfirm.eType.BERRY_FREE);
							m_eGalmetroCard = Constant.eGalmetroCard.BERRY;
							m_eState = eState.CONFIRM_START;
						}
					}
					else if (GalmetroCardGlobalInterface.GalmetroCard.IsClickNormalButton() == true)
					{
						if ( TutorialManager.IsTutorial() == true )
						{
							m_eGalmetroCard = Constant.eGalmetroCard.COIN;
							m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.COIN_ONCE;
							m_eState = eState.CONFIRM_END;
						}
						else
						{
							GalmetroCardGlobalInterface.GalmetroCardConfirm.SetType(GalmetroCardUIGalmetroCardConfirm.eType.BERRY);
							m_eGalmetroCard = Constant.eGalmetroCard.BERRY;
							m_eState = eState.CONFIRM_START;
						}
					}
					else if (GalmetroCardGlobalInterface.GalmetroCard.IsClickRareButton() == true)
					{
						// The rare and event buttons only choose the pool. The once or several
						// variant and the coin balance check come later, in CONFIRM.
						GalmetroCardGlobalInterface.GalmetroCardConfirm.SetType(GalmetroCardUIGalmetroCardConfirm.eType.COIN);
						m_eGalmetroCard = Constant.eGalmetroCard.COIN;
						m_eState = eState.CONFIRM_START;
					}
					else if (GalmetroCardGlobalInterface.GalmetroCard.IsClickEventButton() == true)
					{
						GalmetroCardGlobalInterface.GalmetroCardConfirm.SetType(GalmetroCardUIGalmetroCardConfirm.eType.EVENT_COIN);
						m_eGalmetroCard = Constant.eGalmetroCard.EVENT_COIN;
						m_eState = eState.CONFIRM_START;
					}
					else if (GalmetroCardGlobalInterface.GalmetroCard.IsClickRareListButton() == true)
					{
						// Both list views share one list panel and differ only in which rare and
						// normal lists from the card data are passed to it.
						m_eState = eState.RARE_LIST_START;
					}
					else if (GalmetroCardGlobalInterface.GalmetroCard.IsClickEventListButton() == true)
					{
						m_eState = eState.EVENT_LIST_START;
					}
					else if ( GlobalInterface.UICommonTop.IsClickCoinsPlusButton() == true )
					{
						// The shop returns to TOP when it closes, because m_eShopPrevState records
						// the state to resume.
						m_eShopPrevState = eState.TOP;
						m_eState = eState.SHOP_START;
					}
					break;
				}
				case eState.RARE_LIST_START:
				{
					GalmetroCardGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER_GET);
					GalmetroCardGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
					// The rare list and normal list of the coin pool are handed over as they are.
					// The coroutine is awaited so that the list panel exists before RARE_LIST
					// polls its buttons.
					yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateGalmetroCardList
					(	UserDataManager.GetGalmetroCard().m_Coin.m_aRareList,
						UserDataManager.GetGalmetroCard().m_Coin.m_aNormalList ));
					m_eState = eState.RARE_LIST;
					break;
				}
				case eState.RARE_LIST:
				{
					// Either the header back button or the list's own close button ends the view.
					if (GalmetroCardGlobalInterface.CommonTopLeft.IsClickBackButton() == true ||
						GalmetroCardGlobalInterface.GalmetroCardList.IsClickCloseButton() == true )
					{
						GalmetroCardGlobalInterface.GalmetroCardList.SetOut(false);
						m_eState = eState.RARE_LIST_END;
					}
					break;
				}
				case eState.RARE_LIST_END:
				{
					GalmetroCardGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.GALMETRO_CARD);
					GalmetroCardGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);
					// RARE_LIST_END returns straight to TOP, skipping TOP_START, so the menu is
					// not re-shown or refreshed.
					m_eState = eState.TOP;
					break;
				}
				case eState.EVENT_LIST_START:
				{
					GalmetroCardGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER_GET);
					GalmetroCardGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
					// This is the same list panel filled from the event pool.
					yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateGalmetroCardList
					(UserDataManager.GetGalmetroCard().m_Event.m_aRareList,
						UserDataManager.GetGalmetroCard().m_Event.m_aNormalList));
					m_eState = eState.EVENT_LIST;
					break;
				}
				case eState.EVENT_LIST:
				{
					if (GalmetroCardGlobalInterface.CommonTopLeft.IsClickBackButton() == true ||
						GalmetroCardGlobalInterface.GalmetroCardList.IsClickCloseButton() == true )
					{
						GalmetroCardGlobalInterface.GalmetroCardList.SetOut(false);
						m_eState = eState.EVENT_LIST_END;
					}
					break;
				}
				case eState.EVENT_LIST_END:
				{
					GalmetroCardGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.GALMETRO_CARD);
					GalmetroCardGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);
					// Like the rare list, this restores the card subtitle and hides the back
					// button, then returns directly to TOP.
					m_eState = eState.TOP;
					break;
				}
				case eState.CONFIRM_START:
				{
					GalmetroCardGlobalInterface.GalmetroCardConfirm.SetIn(false);
					m_eState = eState.CONFIRM;
					break;
				}
				case eState.CONFIRM:
				{
					// Closing goes back through TOP_START, which runs the first-dialog check again
					// and refreshes the menu, so the menu slid in by TOP_START is shown again.
					if (GalmetroCardGlobalInterface.GalmetroCardConfirm.IsClickCloseButton() == true)
					{
						GalmetroCardGlobalInterface.GalmetroCardConfirm.SetOut(false);
						m_eState = eState.TOP_START;
					}
					else if (GalmetroCardGlobalInterface.GalmetroCardConfirm.IsClickBerryFreeButton() == true)
					{
						m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.BERRY_FREE;
						m_eState = eState.CONFIRM_END;
					}
					else if (GalmetroCardGlobalInterface.GalmetroCardConfirm.IsClickBerryOnceButton() == true)
					{
						m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.BERRY_ONCE;
						m_eState = eState.CONFIRM_END;
					}
					else if (GalmetroCardGlobalInterface.GalmetroCardConfirm.IsClickBerrySeveralButton() == true)
					{
						m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.BERRY_SEVERAL;
						m_eState = eState.CONFIRM_END;
					}
					else if (GalmetroCardGlobalInterface.GalmetroCardConfirm.IsClickCoinOnceButton() == true)
					{
						// The once and several coin buttons compare the pool's price with the
						// user's pirate coins. A price strictly above the balance opens the
						// shortage dialog. For example, a price of 5 with 3 coins goes to the shop
						// confirm, while a price of 5 with 5 coins proceeds.
						switch (m_eGalmetroCard)
						{
							// A BERRY pool has no branch here, so pressing a coin button with a
							// berry confirmation changes nothing, and the dialog stays open.
							case Constant.eGalmetroCard.COIN:
							{
								if (UserDataManager.GetGalmetroCard().m_Coin.m_iCoin1 > UserDataManager.GetUser().m_iPirateCoin)
								{
									m_eState = eState.SHOP_CONFIRM_START;
								}
								else
								{
									m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.COIN_ONCE;
									m_eState = eState.CONFIRM_END;
								}
								break;
							}

							case Constant.eGalmetroCard.EVENT_COIN:
							{
								if (UserDataManager.GetGalmetroCard().m_Event.m_iCoin1 > UserDataManager.GetUser().m_iPirateCoin)
								{
									m_eState = eState.SHOP_CONFIRM_START;
								}
								else
								{
									m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.EVENT_ONCE;
									m_eState = eState.CONFIRM_END;
								}
								break;
							}
						}
					}
					else if (GalmetroCardGlobalInterface.GalmetroCardConfirm.IsClickCoinSeveralButton() == true)
					{
						switch (m_eGalmetroCard)
						{
							case Constant.eGalmetroCard.COIN:
							{
								// The several-draw price is read from m_iCoin11 and checked the
								// same way as the single price.
								if (UserDataManager.GetGalmetroCard().m_Coin.m_iCoin11 > UserDataManager.GetUser().m_iPirateCoin)
								{
									m_eState = eState.SHOP_CONFIRM_START;
								}
								else
								{
									m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.COIN_SEVERAL;
									m_eState = eState.CONFIRM_END;
								}
								break;
							}

							case Constant.eGalmetroCard.EVENT_COIN:
							{
								if (UserDataManager.GetGalmetroCard().m_Event.m_iCoin11 > UserDataManager.GetUser().m_iPirateCoin)
								{
									m_eState = eState.SHOP_CONFIRM_START;
								}
								else
								{
									m_eGalmetroCardLeaves = Constant.eGalmetroCardLeaves.EVENT_SEVERAL;
									m_eState = eState.CONFIRM_END;
								}
								break;
							}
						}
					}
					break;
				}
				case eState.CONFIRM_END:
				{
					GalmetroCardGlobalInterface.GalmetroCardConfirm.SetOut(false);
					GalmetroCardGlobalInterface.GalmetroCard.SetOut(false);
					// The chosen variant is stored in the shared card data before the temporary
					// request. From there the request, or the later local draw, can see whether
					// this is a single or a several draw.
					UserDataManager.GetGalmetroCard().m_eGalmetroCardLeaves = m_eGalmetroCardLeaves;

					if ( TutorialManager.IsTutorial() == true )
					{
						// チュートリアルでは通信をしない.
						m_eState = eState.DIRECTION_START;
					}
					else
					{
						// Each pool has its own temporary API. If the request is rejected the
						// machine goes back to TOP_START; on success it starts the presentation.
						switch (m_eGalmetroCard)
						{
							case Constant.eGalmetroCard.BERRY:
								SetNetworkState(NetworkManager.eAPI.GALMETRO_BERRY_TEMPORARY, eState.TOP_START, eState.DIRECTION_START);
								break;

							case Constant.eGalmetroCard.COIN:
								SetNetworkState(NetworkManager.eAPI.GALMETRO_COIN_TEMPORARY, eState.TOP_START, eState.DIRECTION_START);
								break;

							case Constant.eGalmetroCard.EVENT_COIN:
								SetNetworkState(NetworkManager.eAPI.GALMETRO_EVENT_TEMPORARY, eState.TOP_START, eState.DIRECTION_START);
								break;
						}
					}
					break;
				}
				case eState.DIRECTION_START:
				{
					////////////////////////////////////////////////////////////////////////////
					// BGM再生.
					////////////////////////////////////////////////////////////////////////////
					SoundManager.Instance.PlayBGM("bgmGalmetroCard", "bgm_vivrecard");

					// The global menu, the top bar and the header are hidden for the whole
					// presentation; RESULT_END shows them again.
					GlobalInterface.UIMenus.SetVisible(false);
					GlobalInterface.UICommonTop.SetVisible(false);
					GalmetroCardGlobalInterface.CommonTopLeft.SetOut(false);
					GalmetroCardGlobalInterface.GalmetroBGbase.SetIn(false);
					GalmetroCardGlobalInterface.GalmetroBGbase.SetVisible(true);

					// チュートリアルの場合は確率を操作できるようにするため、レアのビブル演出にする.
					if ( TutorialManager.IsTutorial() == true )
					{
						TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE, false );	// チュートリアルの演出中は隠しておく.
						m_bRare = true;
					}
					else
					{
						m_bRare = UserDataManager.GetGalmetroCard().m_bRare;
					}

					// This maps the variant and the rare flag to a background type, with NORMAL as
					// the default. For example, COIN_SEVERAL with m_bRare true gives
					// COIN_RARE_SEVERAL, and BERRY_FREE with m_bRare false gives NORMAL.
					GalmetroCardUIGalmetroBGbase.eType type = GalmetroCardUIGalmetroBGbase.eType.NORMAL;
					switch (m_eGalmetroCardLeaves)
					{
						case Constant.eGalmetroCardLeaves.BERRY_FREE:
						case Constant.eGalmetroCardLeaves.BERRY_ONCE:
						{
							type = m_bRare ? GalmetroCardUIGalmetroBGbase.eType.RARE : GalmetroCardUIGalmetroBGbase.eType.NORMAL;
							break;
						}
						case Constant.eGalmetroCardLeaves.COIN_ONCE:
						case Constant.eGalmetroCardLeaves.EVENT_ONCE:
						{
							type = m_bRare ? GalmetroCardUIGalmetroBGbase.eType.COIN_RARE : GalmetroCardUIGalmetroBGbase.eType.COIN_NORMAL;
							break;
						}
						case Constant.eGalmetroCardLeaves.BERRY_SEVERAL:
						{
							type = m_bRare ? GalmetroCardUIGalmetroBGbase.eType.RARE_SEVERAL : GalmetroCardUIGalmetroBGbase.eType.NORMAL_SEVERAL;
							break;
						}
						case Constant.eGalmetroCardLeaves.COIN_SEVERAL:
						case Constant.eGalmetroCardLeaves.EVENT_SEVERAL:
						{
							type = m_bRare ? GalmetroCardUIGalmetroBGbase.eType.COIN_RARE_SEVERAL : GalmetroCardUIGalmetroBGbase.eType.COIN_NORMAL_SEVERAL;
							break;
						}
					}
					GalmetroCardGlobalInterface.GalmetroBGbase.SetType(type);
					m_eState = eState.DIRECTION_TAP_START;
					break;
				}
				case eState.DIRECTION_TAP_START:
				{
					List<Phrase.ButtonType> buttonList = new List<Phrase.ButtonType>();
					// A single draw uses one tap; the several variants use GALMETRO_CARD_SEVERAL_NUM
					// taps, matching the number of characters drawn.
					int count = 1;
					switch (m_eGalmetroCardLeaves)
					{
						case Constant.eGalmetroCardLeaves.BERRY_SEVERAL:
						case Constant.eGalmetroCardLeaves.COIN_SEVERAL:
						case Constant.eGalmetroCardLeaves.EVENT_SEVERAL:
						{
							count = Constant.GALMETRO_CARD_SEVERAL_NUM;
							break;
						}
					}

					// Unity's integer Random.Range excludes its upper bound, so a rare
					// presentation gives each tap a random button type from values 0 to 2. A
					// normal presentation always uses Button1.
					if(m_bRare == true)
					{
						for(int i=0; i<count; i++)
						{
							buttonList.Add((Phrase.ButtonType)UnityEngine.Random.Range(0, 3));
						}
					}
					else
					{
						for(int i=0; i<count; i++)
						{
							buttonList.Add((Phrase.ButtonType.Button1));
						}
					}

					// The tap sequence begins, and DIRECTION_TAP then polls the background until
					// it reports the end.
					GalmetroCardGlobalInterface.GalmetroBGbase.SetTapStart(buttonList);
					m_eState = eState.DIRECTION_TAP;
					break;
				}
				case eState.DIRECTION_TAP:
				{
					if (GalmetroCardGlobalInterface.GalmetroBGbase.IsEnd() == true)
					{
						m_eState = eState.DIRECTION_TAP_END;
					}
					break;
				}
				case eState.DIRECTION_TAP_END:
				{
					// The shared post list is cleared and refilled with one entry per tap judge,
					// stored as the judge's integer value. Because of this, a retry after a failed
					// result request rebuilds the same list from the same tap results.
					List<UserDataStructures.GalmetroCard.PostInfo> postList = UserDataManager.GetGalmetroCard().m_aPostList;
					postList.Clear();

					List<GalmetroCardUIGalmetroBGbase.TapResultInfo> resultList = GalmetroCardGlobalInterface.GalmetroBGbase.GetTapResult();
					for (int i = 0; i < resultList.Count; i++)
					{
						UserDataStructures.GalmetroCard.PostInfo post = new UserDataStructures.GalmetroCard.PostInfo();
						post.m_iRate = (int)resultList[i].m_eJudge;
						postList.Add(post);
					}

					if ( TutorialManager.IsTutorial() == true )
					{
						// チュートリアルの場合はキャラクターはローカルで取得する.
						m_eState = eState.DIRECTION_RESULT_START;
					}
					else
					{
						// The result request for the pool fetches the drawn characters. If it
						// fails, the machine returns to this same state, which rebuilds the post
						// list and sends it again.
						switch (m_eGalmetroCard)
						{
							case Constant.eGalmetroCard.BERRY:
								SetNetworkState(NetworkManager.eAPI.GALMETRO_BERRY_RESULT, eState.DIRECTION_TAP_END, eState.DIRECTION_RESULT_START);
								break;

							case Constant.eGalmetroCard.COIN:
								SetNetworkState(NetworkManager.eAPI.GALMETRO_COIN_RESULT, eState.DIRECTION_TAP_END, eState.DIRECTION_RESULT_START);
								break;

							case Constant.eGalmetroCard.EVENT_COIN:
								SetNetworkState(NetworkManager.eAPI.GALMETRO_EVENT_RESULT, eState.DIRECTION_TAP_END, eState.DIRECTION_RESULT_START);
								break;
						}
					}
					break;
				}
				case eState.DIRECTION_RESULT_START:
				{
					// This clears the queue of characters to post to the server, so only outcomes
					// of this draw are sent at RESULT_END.
					UserDataManager.GetTemp().m_aPostCharacterList.Clear();

					m_aGetCharacterInfo.Clear();
					List<UserDataStructures.Present.GetCharacterInfo> getList = UserDataManager.GetGalmetroCard().m_aGetList;

					int count = getList.Count;
					// An empty server list means the characters are chosen locally. This always
					// happens in a tutorial, because no request was made there, and otherwise it
					// falls back to the pool tables picked by m_bRare.
					if (count <= 0)
					{
						if (TutorialManager.IsTutorial() == true)
						{
							//=============================================================
							// チュートリアル時のサーバでの排出確率抽選機能代用処理
							//=============================================================
							
							// 確率.
							ResourceCSV csv = m_CommandList.GetGalmetroCardDrawing().m_DrawingCSV;
							// The tutorial drawing table gives the character ID in column 0, a
							// weight class in column 1 and a filter marker in column 2. Only the
							// first tap's judge is used to filter the rows.
							int row = csv.GetRowNumber();
							float[] probs = new float[row];
							int[] rows = new int[row];
							Constant.eGalmetroCardJudge judge = GalmetroCardGlobalInterface.GalmetroBGbase.GetTapResult()[0].m_eJudge;//指定の確率に含まれるか(PERFECT,GREAT)
							int num = 0;//指定確率の数
							for (int i = 0; i < row; i++)
							{
								// BAD, GOOD and SKIP judges keep only the rows whose third
								// column holds the first marker; PERFECT keeps only rows with the
								// second marker; any other judge keeps every row.
								if (judge == Constant.eGalmetroCardJudge.BAD || judge == Constant.eGalmetroCardJudge.GOOD
									|| judge == Constant.eGalmetroCardJudge.SKIP)//スキップの場合も含まれない
								{
									string change = csv.GetString(2,i);
									if (change != "○")
									{
										continue;
									}
								}
								else if (judge == Constant.eGalmetroCardJudge.PERFECT)
								{
									string change = csv.GetString(2,i);
									if (change != "↑")
									{
										continue;
									}
								}

								string probability = csv.GetString(1,i);

								// The weight classes map to 10, 30 and 60. Any other value leaves
								// that slot at the array's default 0 but still keeps the row.
								if (probability == "S")
								{
									probs[num] = 10.0f;
								}
								else if (probability == "R")
								{
									probs[num] = 30.0f;
								}
								else if (probability == "N")
								{
									probs[num] = 60.0f;
								}
								// rows[] maps each compacted slot in probs back to its CSV row.
								// For example, if only rows 1 and 4 pass the filter, probs has two
								// slots, and choosing slot 1 reads row 4.
								rows[num] = i;
								num++;
							}
							// The weight array is trimmed to the rows that passed, so RandomChoose
							// only sees the kept rows. When no row passes, the array becomes
							// empty.
							System.Array.Resize(ref probs, num);//サイズ変更

							// 抽選.
							int index = Utility.RandomChoose(probs);
							// A negative index from RandomChoose counts as a failure. In that case
							// any row of the whole table is picked uniformly, ignoring the filter,
							// and a warning is logged.
							if (index >= 0)
							{
								index = rows[index];
							}
							if (index < 0)
							{
								index = UnityEngine.Random.Range(0, row);
								Debug.LogWarning("random choose error.");
							}
							int character_id = csv.GetInteger(0,index);

							UserDataStructures.Character character = new UserDataStructures.Character();
							character.m_Character = ParameterManager.Instance.GetCharacter(character_id);
							UserDataStructures.Present.GetCharacterInfo Info = new UserDataStructures.Present.GetCharacterInfo();
							Info.m_Character   = character;
							// Locally drawn characters use present ID 0, and that ID is the one
							// later queued by AddPostCharacter.
							Info.m_lPresentID = 0;

							m_aGetCharacterInfo.Add(Info);

							//=============================================================
						}
						else
						{
							ResourceCSV csv = null;
							switch (m_eGalmetroCard)
							{
								case Constant.eGalmetroCard.BERRY:
									// Without server results, the rare flag picks which local
									// table of the pool is used.
									csv = ParameterManager.Instance.GetCSV( m_bRare ? ParameterManager.eTable.BERRY_RARE : ParameterManager.eTable.BERRY_NORMAL );
									break;
								case Constant.eGalmetroCard.COIN:
									csv = ParameterManager.Instance.GetCSV( m_bRare ? ParameterManager.eTable.COIN_RARE : ParameterManager.eTable.COIN_NORMAL );
									break;
								case Constant.eGalmetroCard.EVENT_COIN:
									csv = ParameterManager.Instance.GetCSV( m_bRare ? ParameterManager.eTable.EVENT_RARE : ParameterManager.eTable.EVENT_NORMAL );
									break;
							}

							// The local draw count follows the variant: GALMETRO_CARD_SEVERAL_NUM
							// for the several variants and 1 otherwise. This overwrites the count
							// of 0 taken from the empty server list.
							switch (m_eGalmetroCardLeaves)
							{
								case Constant.eGalmetroCardLeaves.BERRY_SEVERAL:
								case Constant.eGalmetroCardLeaves.COIN_SEVERAL:
								case Constant.eGalmetroCardLeaves.EVENT_SEVERAL:
								{
									count = Constant.GALMETRO_CARD_SEVERAL_NUM;
									break;
								}
								default:
								{
									count = 1;
									break;
								}
							}

							for (int i = 0; i < count; i++)
							{
								// 抽選.
								int index = UnityEngine.Random.Range(0, csv.GetRowNumber());
								int id = csv.GetInteger(0,index);

								UserDataStructures.Character character = new UserDataStructures.Character();
								character.m_Character = ParameterManager.Instance.GetCharacter( id );
								UserDataStructures.Present.GetCharacterInfo Info = new UserDataStructures.Present.GetCharacterInfo();
								Info.m_Character   = character;
								Info.m_lPresentID = 0;
								
								m_aGetCharacterInfo.Add(Info);
							}
						}
					}
					else
					{
						m_aGetCharacterInfo.Clear();
						// Server results are copied in their order, and that order is the order of
						// the reveal and of the duplicate processing.
						for (int i = 0; i < count; i++)
						{
							m_aGetCharacterInfo.Add(getList[i]);
						}
					}

					switch (m_eGalmetroCardLeaves)
					{
						// A free berry draw uses up the free flag locally, so the next TOP_START
						// refresh sees it as spent.
						case Constant.eGalmetroCardLeaves.BERRY_FREE:
						{
							UserDataManager.GetGalmetroCard().m_bOnceFree = false;
							break;
						}
					}

					// This hands the drawn characters to the background for the reveal animation;
					// DIRECTION_RESULT waits for it to end.
					GalmetroCardGlobalInterface.GalmetroBGbase.SetResultStart(m_aGetCharacterInfo);
					m_eState = eState.DIRECTION_RESULT;
					break;
				}
				case eState.DIRECTION_RESULT:
				{
					if (GalmetroCardGlobalInterface.GalmetroBGbase.IsEnd() == true)
					{
						m_eState = eState.DIRECTION_RESULT_END;
					}
					break;
				}
				case eState.DIRECTION_RESULT_END:
				{
					// DIRECTION_RESULT_END and DIRECTION_END only pass through, so the step from
					// reveal to result screen takes two extra frames.
					m_eState = eState.DIRECTION_END;
					break;
				}
				case eState.DIRECTION_END:
				{
					m_eState = eState.RESULT_START;
					break;
				}
				case eState.RESULT_START:
				{
					m_aLimitCharaId.Clear();
					m_aResult.Clear();

					// AddCharacter runs once per drawn character here, before anything is shown,
					// and its outcome is kept in each ResultInfo. All later branching reads those
					// stored outcomes instead of calling it again.
					for (int i = 0; i < m_aGetCharacterInfo.Count; i++)
					{
						GalmetroCardUIGalmetroCardResult.ResultInfo result = new GalmetroCardUIGalmetroCardResult.ResultInfo();
						result.m_CharacterInfo = m_aGetCharacterInfo[i];
						result.m_eAddCharacterResult = UserDataManager.AddCharacter(result.m_CharacterInfo.m_Character);
						m_aResult.Add(result);
					}

					// The overlap scan will start from the first result.
					m_iOverlapCheckIndex = 0;
					yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateGalmetroCardResult(m_aResult));
					switch (m_eGalmetroCard)
					{
						case Constant.eGalmetroCard.BERRY:
							// The draw counters grow by the number of characters actually shown,
							// for example by GALMETRO_CARD_SEVERAL_NUM on a several-draw.
							UserDataManager.GetUser().m_iBerryGalmetroCount += m_aGetCharacterInfo.Count;
							break;
						case Constant.eGalmetroCard.COIN:
							UserDataManager.GetUser().m_iCoinGalmetroCount += m_aGetCharacterInfo.Count;
							break;
						case Constant.eGalmetroCard.EVENT_COIN:
							UserDataManager.GetUser().m_iEventGalmetroCount += m_aGetCharacterInfo.Count;
							break;
					}
					m_eState = eState.RESULT;
					break;
				}
				case eState.RESULT:
				{
					// GetActive returns an entry when the result panel stops on a character.
					// SUCCESS or ERROR_LIMIT entries that are not yet owned open the information
					// panel, and anything else makes the panel carry on.
					GalmetroCardUIGalmetroCardResult.ResultInfo active = GalmetroCardGlobalInterface.GalmetroCardResult.GetActive();
					if (active != null)
					{
						m_Active = active;

						switch (active.m_eAddCharacterResult)
						{
							case UserDataManager.eAddCharacterResult.SUCCESS:
							{
								// 一度手に入れているかチェック.
								if (UserDataManager.IsCharacterAlreadyGet(m_Active.m_CharacterInfo.m_Character.m_Character.charaID) == true)
								{
									// A character that was already owned is not announced again;
									// the panel simply resumes.
									GalmetroCardGlobalInterface.GalmetroCardResult.Resume();
								}
								else
								{
									// 祝福メッセージ.
									m_eState = eState.RESULT_CHARACTER_INFORMATION_START;
									UserDataManager.AddCharacterLog(m_Active.m_CharacterInfo.m_Character.m_Character.charaID);
									// This starts a 0.5 second timer without waiting for it.
									// RESULT_CHARACTER_INFORMATION_START polls IsWaitForTime and
									// opens the panel only after the timer has run out.
									Utility.WaitForTime(0.5f);
								}

								break;
							}
							case UserDataManager.eAddCharacterResult.ERROR_LIMIT:
							{
								// 一度手に入れているかチェック or リミットメッセージ表示キャラクターかチェック.
								if (UserDataManager.IsCharacterAlreadyGet(m_Active.m_CharacterInfo.m_Character.m_Character.charaID) == true ||
								    m_aLimitCharaId.Contains(active.m_CharacterInfo.m_Character.m_Character.charaID) == true )
								{
									GalmetroCardGlobalInterface.GalmetroCardResult.Resume();
								}
								else
								{
									// リミットメッセージ表示キャラクターリストへ追加
									m_aLimitCharaId.Add(active.m_CharacterInfo.m_Character.m_Character.charaID);
									// 祝福メッセージ.
									m_eState = eState.RESULT_CHARACTER_INFORMATION_START;
									UserDataManager.AddCharacterLog(m_Active.m_CharacterInfo.m_Character.m_Character.charaID);
									Utility.WaitForTime(0.5f);
								}
								
								break;
							}
							default:
							{
								GalmetroCardGlobalInterface.GalmetroCardResult.Resume();
								break;
							}
						}
					}

					// 祝福メッセージへ進む場合はOKボタンを見ない.
					if (m_eState != eState.RESULT)
					{
						break;
					}

					// When OK is pressed with results still remaining, the results are skipped
					// forward with Next until one holds a character not yet owned, which is then
					// announced. If none is left, the loop ends and the panel keeps its current
					// position.
					if (GalmetroCardGlobalInterface.GalmetroCardResult.IsClickOKButton() == true)
					{
						if (GalmetroCardGlobalInterface.GalmetroCardResult.IsEnd())
						{
							GalmetroCardGlobalInterface.GalmetroCardResult.SetOut(false);
							// All results have been shown, so the panel leaves and duplicate
							// handling begins.
							m_eState = eState.RESULT_CHARACTER_OVERLAP_CHECK;
						}
						else
						{
							while (true)
							{
								GalmetroCardUIGalmetroCardResult.ResultInfo next = GalmetroCardGlobalInterface.GalmetroCardResult.Next();
								if (next == null)
								{
									break;
								}

								m_Active = next;
								// 一度手に入れているかチェック.
								if (UserDataManager.IsCharacterAlreadyGet(next.m_CharacterInfo.m_Character.m_Character.charaID) == false)
								{
									// 祝福メッセージ.
									UserDataManager.AddCharacterLog(next.m_CharacterInfo.m_Character.m_Character.charaID);
									m_eState = eState.RESULT_CHARACTER_INFORMATION_START;
									Utility.WaitForTime(0.5f);
									break;
								}
							}
						}
					}
					break;
				}
				case eState.RESULT_CHARACTER_INFORMATION_START:
				{
					// 祝福メッセージ表示待ち.
					if (Utility.IsWaitForTime() == true)
					{
						break;
					}
					// The result panel is hidden by alpha instead of being removed, so its
					// position in the sequence is kept; RESULT_CHARACTER_INFORMATION_END restores
					// alpha 1 and resumes it.
					GalmetroCardGlobalInterface.GalmetroCardResult.SetAlpha(0.0f);
					
					// Only ERROR_SAME entries are shown as not new. SUCCESS and ERROR_LIMIT
					// entries are both shown as new, although only SUCCESS gets the skill combo
					// button.
					bool bNew = true;
					if (m_Active.m_eAddCharacterResult == UserDataManager.eAddCharacterResult.ERROR_SAME)
					{
						bNew = false;
					}
					yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateCharacterInformation(m_Active.m_CharacterInfo.m_Character, bNew));
					
					// スキルコンボ一覧ボタンの表示非表示を決める.
					switch (m_Active.m_eAddCharacterResult)
					{
						case UserDataManager.eAddCharacterResult.SUCCESS:
							GalmetroCardGlobalInterface.CharacterInformation.SkillListButtonSetActive(true);
							break;
						default:
							GalmetroCardGlobalInterface.CharacterInformation.SkillListButtonSetActive(false);
							break;
					}
					
					m_eState = eState.RESULT_CHARACTER_INFORMATION;
					break;
				}
				case eState.RESULT_CHARACTER_INFORMATION:
				{
					if (GalmetroCardGlobalInterface.CharacterInformation.IsClickCloseButton() == true)
					{
						m_eState = eState.RESULT_CHARACTER_INFORMATION_END;
					}
					else if (GalmetroCardGlobalInterface.CharacterInformation.IsClickSkillComboButton() == true)
					{
						// The information panel leaves before the combo list is built. The list's
						// end state re-enters INFORMATION_START, which builds the panel again for
						// the same m_Active, and the 0.5 second timer has already expired by then.
						GalmetroCardGlobalInterface.CharacterInformation.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_START;
					}
					break;
				}
				case eState.RESULT_CHARACTER_INFORMATION_END:
				{
					GalmetroCardGlobalInterface.CharacterInformation.SetOut(false);
					GalmetroCardGlobalInterface.GalmetroCardResult.SetAlpha(1.0f);
					GalmetroCardGlobalInterface.GalmetroCardResult.Resume();
					m_eState = eState.RESULT;
					break;
				}
				case eState.RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_START:
				{
					GalmetroCardGlobalInterface.CommonTopLeft.SetIn(false);
					GalmetroCardGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
					GalmetroCardGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.SKILL_COMBO);
					// The list is built for the character held in m_Active and awaited before its
					// back button is polled.
					yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateCharaInfoSkillComboList( m_Active.m_CharacterInfo.m_Character ));
					m_eState = eState.RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST;
					break;
				}
				case eState.RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST:
				{
					if (GalmetroCardGlobalInterface.CommonTopLeft.IsClickBackButton() == true)
					{
						GalmetroCardGlobalInterface.CharaInfoSkillComboList.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_END:
				{
					GalmetroCardGlobalInterface.CommonTopLeft.SetOut(false);
					GalmetroCardGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);
					GalmetroCardGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.GALMETRO_CARD);
					m_eState = eState.RESULT_CHARACTER_INFORMATION_START;
					break;
				}
				case eState.RESULT_CHARACTER_OVERLAP_CHECK:
				{
					bool bOverlap = false;
					// The scan resumes at m_iOverlapCheckIndex and stops at the first ERROR_SAME
					// entry, recording the next index. Entries passed over on the way are handled
					// inline: SUCCESS queues a NEW post and ERROR_LIMIT appends an empty Present.
					// For example, with [SUCCESS, SAME, SUCCESS] the first scan queues index 0 and
					// stops at 1 with an index of 2; after the return flow, the second scan queues
					// index 2 and moves on to the limit check.
					for (int i = m_iOverlapCheckIndex; i < m_aResult.Count; i++)
					{
						switch (m_aResult[i].m_eAddCharacterResult)
						{
							case UserDataManager.eAddCharacterResult.ERROR_SAME:
							{
								m_Active = m_aResult[i];
								bOverlap = true;
								m_iOverlapCheckIndex = i + 1;
								break;
							}
							case UserDataManager.eAddCharacterResult.ERROR_LIMIT:
							{
								UserDataManager.GetPresentList().Add(new UserDataStructures.Present());
								break;
							}
							case UserDataManager.eAddCharacterResult.SUCCESS:
							{
								AddPostCharacter(m_aResult[i].m_CharacterInfo.m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.NEW);
								break;
							}
						}
						if (bOverlap == true)
						{
							break;
						}
					}
					if (bOverlap == true)
					{
						m_eState = eState.RESULT_CHARACTER_RETURN_START;
					}
					else
					{
						// Once no ERROR_SAME entries are left, every result has been scanned
						// exactly once.
						m_eState = eState.RESULT_CHARACTER_LIMIT_CHECK;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_START:
				{
					// 返却にふさわしいキャラクターかチェック.
					if (UserDataManager.IsCharacterReturnEnable(m_Active.m_CharacterInfo.m_Character.m_Character.charaID) == false)
					{
						m_eState = eState.RESULT_CHARACTER_OVERLAP_CHECK;
						break;
					}

					// The return screen is built from the owned copy of the character, looked up
					// by ID, and not from the drawn instance.
					UserDataStructures.Character ReturnChara = UserDataManager.GetCharacter( m_Active.m_CharacterInfo.m_Character.m_Character.charaID );
					yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateResultReturn(ReturnChara));
					m_eState = eState.RESULT_CHARACTER_RETURN;
					break;
				}
				case eState.RESULT_CHARACTER_RETURN:
				{
					// Each return choice queues the entry with a get type: RETURN for the power
					// and berry choices, LEVEL_UP for the level and skill choices. Each choice
					// then routes to its own follow-up dialog.
					if (GalmetroCardGlobalInterface.ResultReturn.IsClickGrowPowerButton() == true)
					{
						AddPostCharacter(m_Active.m_CharacterInfo.m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);
						GalmetroCardGlobalInterface.ResultReturn.SelectPower();
						GalmetroCardGlobalInterface.ResultReturn.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_RETURN_MESSAGE_START;
					}
					else if (GalmetroCardGlobalInterface.ResultReturn.IsClickLevelupButton() == true)
					{
						AddPostCharacter(m_Active.m_CharacterInfo.m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);
						GalmetroCardGlobalInterface.ResultReturn.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_RETURN_LEVELUP_START;
					}
					else if (GalmetroCardGlobalInterface.ResultReturn.IsClickBerryButton() == true)
					{
						AddPostCharacter(m_Active.m_CharacterInfo.m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);
						GalmetroCardGlobalInterface.ResultReturn.SelectBerry();
						GalmetroCardGlobalInterface.ResultReturn.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_RETURN_MESSAGE_START;
					}
					else if (GalmetroCardGlobalInterface.ResultReturn.IsClickSkillupButton() == true)
					{
						AddPostCharacter(m_Active.m_CharacterInfo.m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);
						GalmetroCardGlobalInterface.ResultReturn.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_RETURN_SKILLLEVELUP_START;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_MESSAGE_START:
				{
					// The message ID is passed as it is to UIManager.GetDialogMessage.
					GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(701), false);
					m_eState = eState.RESULT_CHARACTER_RETURN_MESSAGE;
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_MESSAGE:
				{
					if (GlobalInterface.UIDialogNotice.IsClickCloseButton() == true)
					{
						m_eState = eState.RESULT_CHARACTER_RETURN_MESSAGE_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_MESSAGE_END:
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					// After the notice, the overlap scan continues from the saved index.
					m_eState = eState.RESULT_CHARACTER_OVERLAP_CHECK;
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_LEVELUP_START:
				{
					// 経験値が増えているか.
					if (GalmetroCardGlobalInterface.ResultReturn.IsLevelup() == true)
					{
						// The attack, hit points and level are read before SelectExprience is
						// called, so the level-up screen receives the values from before that call
						// and can compare them.
						UserDataStructures.Character LevelupChara = UserDataManager.GetCharacter(m_Active.m_CharacterInfo.m_Character.m_Character.charaID);
						UIResultLevelup.OldValue oldvalue = new UIResultLevelup.OldValue();
						oldvalue.m_iAttack			= LevelupChara.m_iAttack.Value;
						oldvalue.m_iHitPoint		= LevelupChara.m_iHitPoint.Value;
						oldvalue.m_iLevel			= LevelupChara.GetLevel();
						GalmetroCardGlobalInterface.ResultReturn.SelectExprience();
						yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateResultLevelup(LevelupChara, oldvalue));
						m_eState = eState.RESULT_CHARACTER_RETURN_LEVELUP;
					}
					else
					{
						GalmetroCardGlobalInterface.ResultReturn.SelectExprience();
						m_eState = eState.RESULT_CHARACTER_RETURN_LEVELUP_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_LEVELUP:
				{
					if (GalmetroCardGlobalInterface.ResultLevelup.IsClickOKButton() == true)
					{
						GalmetroCardGlobalInterface.ResultLevelup.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_RETURN_LEVELUP_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_LEVELUP_END:
				{
					m_eState = eState.RESULT_CHARACTER_OVERLAP_CHECK;
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_SKILLLEVELUP_START:
				{
					// スキルレベルが増えているか.
					if (GalmetroCardGlobalInterface.ResultReturn.IsLevelup() == true)
					{
						// Only the level is captured as the old value for the skill level-up
						// screen, and it is read before SelectExprience.
						UserDataStructures.Character SkillupChara = UserDataManager.GetCharacter(m_Active.m_CharacterInfo.m_Character.m_Character.charaID);
						UIResultSkillLevelup.OldValue oldValue = new UIResultSkillLevelup.OldValue();
						oldValue.m_iLevel = SkillupChara.GetLevel();
						GalmetroCardGlobalInterface.ResultReturn.SelectExprience();
						yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateResultSkillLevelup(SkillupChara, oldValue));
						m_eState = eState.RESULT_CHARACTER_RETURN_SKILLLEVELUP;
					}
					else
					{
						GalmetroCardGlobalInterface.ResultReturn.SelectExprience();
						m_eState = eState.RESULT_CHARACTER_RETURN_SKILLLEVELUP_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_SKILLLEVELUP:
				{
					if (GalmetroCardGlobalInterface.ResultSkillLevelup.IsClickOKButton() == true)
					{
						GalmetroCardGlobalInterface.ResultSkillLevelup.SetOut(false);
						m_eState = eState.RESULT_CHARACTER_RETURN_SKILLLEVELUP_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_SKILLLEVELUP_END:
				{
					m_eState = eState.RESULT_CHARACTER_OVERLAP_CHECK;
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_END:
				{
					break;
				}
				case eState.RESULT_CHARACTER_LIMIT_CHECK:
				{
					bool bLimit = false;
					bool bReturnError = false;
					// The loop stops at the first result that is either a limit error or a
					// character that cannot be returned, so at most one of the two flags is set.
					// For example, [SUCCESS, LIMIT] ends with the limit message, while a
					// non-returnable entry ahead of a limit entry ends with the return error.
					for (int i = 0; i < m_aResult.Count; i++)
					{
						if (m_aResult[i].m_eAddCharacterResult == UserDataManager.eAddCharacterResult.ERROR_LIMIT)
						{
							bLimit = true;
							break;
						}
						else if (UserDataManager.IsCharacterReturnEnable(m_aResult[i].m_CharacterInfo.m_Character.m_Character.charaID) == false)
						{
							bReturnError = true;
							break;
						}
					}

					if (bReturnError == true)
					{
						m_eState = eState.RESULT_CHARACTER_RETURN_ERROR_MESSAGE_START;
					}
					else if (bLimit == true)
					{
						m_eState = eState.RESULT_CHARACTER_LIMIT_MESSAGE_START;
					}
					else
					{
						// No limit error and every character returnable means no dialog is shown.
						m_eState = eState.RESULT_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_LIMIT_MESSAGE_START:
				{
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
					// Both message dialogs use the same OK-type confirm dialog and differ only in
					// the message ID.
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(806));
					GlobalInterface.UIDialogConfirm.SetIn(false);
					m_eState = eState.RESULT_CHARACTER_LIMIT_MESSAGE;
					break;
				}
				case eState.RESULT_CHARACTER_LIMIT_MESSAGE:
				{
					if (GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
					{
						m_eState = eState.RESULT_CHARACTER_LIMIT_MESSAGE_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_LIMIT_MESSAGE_END:
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.RESULT_END;
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_ERROR_MESSAGE_START:
				{
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(407));
					GlobalInterface.UIDialogConfirm.SetIn(false);
					m_eState = eState.RESULT_CHARACTER_RETURN_ERROR_MESSAGE;
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_ERROR_MESSAGE:
				{
					if (GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
					{
						m_eState = eState.RESULT_CHARACTER_RETURN_ERROR_MESSAGE_END;
					}
					break;
				}
				case eState.RESULT_CHARACTER_RETURN_ERROR_MESSAGE_END:
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.RESULT_END;
					break;
				}
				case eState.RESULT_END:
				{
					// A tutorial script that asks for another draw loops back into the script
					// check before the menus are restored. In that case the post list is neither
					// sent nor cleared in this pass.
					if ( TutorialManager.IsTutorial() == true )
					{
						// チュートリアルはビブル以降の演出がある場合もあるので、確認する.
						if ( m_CommandList.IsNextDrawGalmetroCard() == true )
						{
							m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
							break;
						}
					}

					GlobalInterface.UIMenus.SetVisible(true);
					GlobalInterface.UICommonTop.SetVisible(true);
					GalmetroCardGlobalInterface.CommonTopLeft.SetIn(false);
					GalmetroCardGlobalInterface.GalmetroBGbase.SetVisible(false);
					
					////////////////////////////////////////////////////////////////////////////
					// 返却したキャラクターが一体でもいた場合にサーバへ送る.
					////////////////////////////////////////////////////////////////////////////
					if (UserDataManager.GetTemp().m_aPostCharacterList.Count > 0)
					{
						SetNetworkState(NetworkManager.eAPI.PRESENT_CHARA, eState.RESULT_END, eState.TOP_START);
					}
					else
					{
						m_eState = eState.TOP_START;
					}
					break;
				}
				
				//=============================================================
				// チュートリアル
				//=============================================================
				case eState.TUTORIAL_SCRIPT_CHECK_START:
				{
					// The script parser's current command list drives every tutorial step, and it
					// is read again on each entry here.
					m_CommandList = TutorialManager.ScriptParser.GetCommandList();

					// このセットの終了確認.
					if ( m_CommandList.IsNextFinishGalmetroCard() == true )
					{
						// The first drawn character is recorded under the flag's value, which
						// assumes this entry follows a tutorial draw that filled
						// m_aGetCharacterInfo.
						TutorialScriptParser.CommandTutorialFlag flag = m_CommandList.GetTutorialFlag();	// 必ずあるはず.
						if(flag != null)
						{
							// 手に入ったキャラクター情報を記録.
							TutorialManager.Instance.AddDrawingCharacter(flag.m_iValue, m_aGetCharacterInfo[0].m_Character);
						}
						else
						{
							Debug.LogError("flag is null.");
						}

						// 次がリクエストしたものじゃないので、次へ送る.
						TutorialManager.ScriptParser.Next();
						m_CommandList = TutorialManager.ScriptParser.GetCommandList();					
					}

					// このコマンドリストがこのシーンの最初始まりの物かチェック.
					SceneManager.eScene changeScene = m_CommandList.GetScene();
					// A command list that names another scene replaces the rest of the flow.
					// Execute ends here without the usual final yield, and the transition takes
					// over.
					if ( changeScene != SceneManager.eScene.Invalid && changeScene != SceneManager.eScene.GalmetroCard)
					{
						// 遷移に置き換わっている場合は遷移へ.
						SceneManager.Instance.RequestTransition( changeScene );
						yield break;
					}

					// メッセージがある場合はメッセージへ.
					TutorialManager.ScriptParser.Next();
					m_eState = eState.TUTORIAL_SCRIPT_CHECK;
					break;
				}

				case eState.TUTORIAL_SCRIPT_CHECK:
				{
					// If no message is present, this state is polled again each frame and does not
					// advance the parser.
					m_CommandMessage = m_CommandList.GetMessage();
					if ( m_CommandMessage != null)
					{
						m_eState = eState.TUTORIAL_MESSAGE_START;
						break;
					}

					break;
				}

				case eState.TUTORIAL_SCRIPT_CHECK_END:
				{
					break;
				}

				case eState.TUTORIAL_MESSAGE_START:
				{
					// メッセージ有り.
					TutorialManager.UITutorials.SetMessageType(m_CommandMessage.m_eMessageType, m_CommandList.IsCommandSkip());
					TutorialManager.UITutorials.SetMessage( m_CommandMessage.GetMessage() );

					// メッセージチェンジチェック.
					if(m_CommandList.IsNextDrawGalmetroCard() == true)
					{
						// 次の処理へ行く.
						TutorialManager.UITutorials.SetEnableButton(0, false);
						m_eState = eState.TOP_START;
						break;
					}

					// スキップ以外のメッセージ.
					else
					{
						// メッセージ表示待ちへ.
						m_eState = eState.TUTORIAL_MESSAGE;
						break;
					}
				}

				case eState.TUTORIAL_MESSAGE:
				{
					// スキップチェック.
					if (TutorialManager.UITutorials.IsClickSkipButton() == true)
					{
						// Skipping advances the parser one command at a time until it reaches a
						// command that cannot be skipped or one that names a scene. That command
						// is left current for TUTORIAL_SCRIPT_CHECK_START to handle.
						for(;;)
						{
							// 現在のスキップが可能かチェック.
							m_CommandList = TutorialManager.ScriptParser.GetCommandList();
							if(m_CommandList.IsCommandSkip() == false || m_CommandList.GetScene() != SceneManager.eScene.Invalid)
							{
								// スキップ可能メッセージは表示しない.
								TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE, false);

								// メッセージ消去へ.
								m_eState = eState.TUTORIAL_MESSAGE_END;
								break;
							}

							// スクリプトを一個進めてチェック.
							TutorialManager.ScriptParser.Next();
						}
					}

					// BG除去.
					if (TutorialManager.UITutorials.IsClickBGFadeButton() == true)
					{
						// メッセージ消去へ.
						m_eState = eState.TUTORIAL_MESSAGE_END;
						break;
					}

					break;
				}

				case eState.TUTORIAL_MESSAGE_END:
				{
					// 吹き出しを閉じる.
					if ( m_CommandMessage.m_bContinue == false )
					{
						TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE, false);
					}

					// スクリプトチェックへ.
					m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
					break;
				}
				//=============================================================

				//=============================================================
				// コイン不足確認へ
				//=============================================================
				case eState.SHOP_CONFIRM_START:
				{
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
					// The dialog is built from two message IDs, passed in the order the dialog
					// expects.
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9906), UIManager.GetDialogMessage(802) );
					GlobalInterface.UIDialogConfirm.SetIn(false);
					m_eState = eState.SHOP_CONFIRM;
					break;
				}
				case eState.SHOP_CONFIRM:
				{
					if (GlobalInterface.UIDialogConfirm.IsClickYesButton() == true)
					{
						GlobalInterface.UIDialogConfirm.SetOut(false);
						// Yes opens the shop and comes back to the draw confirmation afterwards.
						// No goes through SHOP_CONFIRM_END, which also reopens the confirmation.
						m_eShopPrevState = eState.CONFIRM_START;
						m_eState = eState.SHOP_START;
					}
					else if (GlobalInterface.UIDialogConfirm.IsClickNoButton() == true)
					{
						GlobalInterface.UIDialogConfirm.SetOut(false);
						m_eState = eState.SHOP_CONFIRM_END;
					}
					break;
				}
				case eState.SHOP_CONFIRM_END:
				{
					// The confirmation type set before the shortage dialog is still in place, so
					// reopening it restores the same choices.
					m_eState = eState.CONFIRM_START;
					break;
				}
				//=============================================================

				//==============================================================
				// ショップ機能
				//==============================================================
				case eState.SHOP_START:
				{
					CoinShopProcess.InitializeInfo info = new CoinShopProcess.InitializeInfo();
					info.m_Scene = this;
					// The shop runs as a separate component added to this scene object. Its IsEnd
					// flag is polled each frame and the component is destroyed when the shop
					// finishes.
					m_CoinShopProcess = gameObject.AddComponent<CoinShopProcess>();
					m_CoinShopProcess.Initialize(info);
					m_eState = eState.SHOP;
					break;
				}
				case eState.SHOP:
				{
					if (m_CoinShopProcess.IsEnd() == true)
					{
						m_eState = eState.SHOP_END;
					}
					break;
				}
				case eState.SHOP_END:
				{
					Destroy(m_CoinShopProcess);
					// The state saved before opening the shop is resumed.
					m_eState = m_eShopPrevState;
					break;
				}
				//==============================================================
				
					
					
				//=========================================================
				// 通信
				//=========================================================
				case eState.NETWORK:
				{
					// The request is created the first time this state runs after SetNetworkState
					// and is then polled every frame.
					if (m_NetworkRequest == null)
					{
						m_NetworkRequest = NetworkManager.Instance.CreateNetworkRequest(m_eAPI);
					}

					// 通信終了待ち.
					if (m_NetworkRequest.IsEnd() == true)
					{
						switch (m_NetworkRequest.GetResult())
						{
							// WARNING_PREV returns to the failure state recorded by
							// SetNetworkState; every other result except RETURN_TITLE continues to
							// the success state.
							case NetworkRequest.eResult.WARNING_PREV:
							{
								m_eState = m_ePrevState;
								break;
							}
							case NetworkRequest.eResult.RETURN_TITLE:
							{
								SceneManager.Instance.RequestTransition(SceneManager.eScene.Title);
								// A title return ends Execute at once, before the request is
								// destroyed below.
								yield break;
							}
							default:
							{
								m_eState = m_eNextState;
								break;
							}
						}
						Destroy(m_NetworkRequest);
						// Clearing the field lets the next SetNetworkState call create a fresh
						// request.
						m_NetworkRequest = null;
					}

					break;
				}
				//=========================================================
			}

			yield return null;
		}
		//==========================================================================
	}

	/// <summary>
	/// Queues one post entry in the temp list that RESULT_END sends with PRESENT_CHARA. The list is
	/// cleared at DIRECTION_RESULT_START, so it holds only the entries of one draw.
	/// </summary>
	private void AddPostCharacter(long lPresentId, UserDataStructures.Present.PostCharacterInfo.eGetType eGetType)
	{
		UserDataStructures.Present.PostCharacterInfo post = new UserDataStructures.Present.PostCharacterInfo();
		post.m_eGetType = eGetType;
		post.m_lPresentID = lPresentId;
		UserDataManager.GetTemp().m_aPostCharacterList.Add(post);
	}

	/// <summary>
	/// 通信ステート設定.
	/// </summary>
	/// <param name="api">API.</param>
	/// <param name="prev">通信が失敗した場合の時のステート.</param>
	/// <param name="next">成功した場合のステート.</param>
	private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next)
	{
		// This only switches the machine into NETWORK; the request is created on the next pass of
		// Execute. The caller should break out of its case right after calling this, so that
		// m_eState is not overwritten.
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	/// <summary>
	/// 初回起動時ダイアログ.
	/// </summary>
	/// <returns></returns>
	private IEnumerator FirstDialog(UserDataStructures.Save.eFirst first)
	{
		// The dialog appears only while the save still marks this screen as a first visit, and
		// never in a tutorial.
		if ( UserDataManager.GetSave().IsFirst(first) == false )	{	yield break; }

		// チュートリアルの場合は表示しない.
		if (TutorialManager.IsTutorial() == true)	{	yield break; }

		// ID設定.
		int subtitle_id = 0;
		// Only GALMETRO_CARD sets the IDs; any other value would pass 0 for both.
		int contents_id = 0;
		switch (first)
		{
			case UserDataStructures.Save.eFirst.GALMETRO_CARD:
			{
				subtitle_id = 3;
				contents_id = 103;
				break;
			}
		}

		yield return StartCoroutine(GalmetroCardGlobalInterface.Instance.CreateDialogFirst( subtitle_id, contents_id ));

		// OKボタンが押されるまで待機.
		for (; ; )
		{
			if (GalmetroCardGlobalInterface.DialogFirst.IsClickOKButton())
			{
				GalmetroCardGlobalInterface.DialogFirst.SetOut(false);
				break;
			}

			yield return null;
		}

		// The first-visit flag is saved only after OK is pressed, so leaving before that shows the
		// dialog again on the next visit.
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveFirstDialogData(first);
	}

	/// <summary>
	/// ダンスホール閉鎖コールバック.
	/// </summary>
	/// <returns></returns>
	private IEnumerator DanceHallClose()
	{
		// The notice is shown and the coroutine blocks until its close button is pressed; the
		// caller then carries on with its loop.
		GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(125));
		GlobalInterface.UIDialogNotice.SetIn(false);

		// ×ボタンが押されるまで待機.
		for (; ; )
		{
			if ( GlobalInterface.UIDialogNotice.IsClickCloseButton() == true )
			{
				GlobalInterface.UIDialogNotice.SetOut(false);
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// 破棄コールバック.
	/// </summary>
	/// <returns></returns>
	public override IEnumerator OnDestroyCB()
	{
		// セットアップ完了まで待機.
		for (; ; )
		{
			// Teardown waits until the card menu has finished its setup, so the interface is not
			// uninitialised partway through.
			if ( GalmetroCardGlobalInterface.GalmetroCard.IsSetupWait() == false )
			{
				break;
			}

			yield return null;
		}

		// The base teardown finishes first; then sound effects are stopped, the card interface is
		// released and any shop component left on this object is destroyed.
		yield return StartCoroutine(base.OnDestroyCB());

		SoundManager.Instance.StopAllSE();
		GalmetroCardGlobalInterface.Instance.UnInitialize();
		Destroy(m_CoinShopProcess);
	}
}
