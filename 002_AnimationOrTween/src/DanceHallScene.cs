/*
 * Runs the dance hall screen as a coroutine state machine. Callback_Setup starts the music and
 * builds the shared DanceHallGlobalInterface, then Execute polls once per frame and branches on
 * m_eState to show panels, read clicks and pick the next state. The normal and event rival flows,
 * the rankings, the pay lists, the DP gasya draw with its accessory follow-up, character
 * information and the coin shop each run as START, polling and END states that lead back to the
 * top screen. Server calls go through SetNetworkState, which parks the machine in NETWORK and
 * records where to resume on a warning or on success. TeamEditor, AccessoryEditor and
 * CoinShopProcess components are added to this GameObject while their flow runs and destroyed when
 * it ends or the scene is torn down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uses base-class members m_eAPI, m_NetworkRequest, m_eOverrideNextScene and GetTransitionScene,
/// which the network and transition code below reads and writes.
/// </summary>
public class DanceHallScene : UISceneBase
{
	/// <summary>
	/// Declaration order matters in one place: Execute enables menu button 6 only for states
	/// declared after TOP. Most flows use a _START state for one-time setup (often yielding while a
	/// panel is built), a polling state that waits for a click, and an _END state that slides the
	/// panel out.
	/// </summary>
	public enum eState
	{
		NONE = 0,
		START,
		TOP_START,
		TOP,
		TOP_END,
		NORMAL_RANKING_START,
		NORMAL_RANKING,
		NORMAL_RANKING_END,
		NORMAL_RANKING_PAY_START,
		NORMAL_RANKING_PAY,
		NORMAL_RANKING_PAY_END,
		NORMAL_SELECT_RIVAL_START,
		NORMAL_SELECT_RIVAL,
		NORMAL_SELECT_RIVAL_END,
		NORMAL_SELECT_BGM_START,
		NORMAL_SELECT_BGM,
		NORMAL_SELECT_BGM_END,
		NORMAL_TEAM_EDIT_START,
		NORMAL_TEAM_EDIT,
		NORMAL_TEAM_EDIT_END,
		EVENT_RANKING_START,
		EVENT_RANKING,
		EVENT_RANKING_END,
		EVENT_RANKING_PAY_START,
		EVENT_RANKING_PAY,
		EVENT_RANKING_PAY_END,
		EVENT_EXPLANATION_START,
		EVENT_EXPLANATION,
		EVENT_EXPLANATION_END,
		EVENT_SELECT_RIVAL_START,
		EVENT_SELECT_RIVAL,
		EVENT_SELECT_RIVAL_END,
		EVENT_SELECT_BGM_START,
		EVENT_SELECT_BGM,
		EVENT_SELECT_BGM_END,
		EVENT_TEAM_EDIT_START,
		EVENT_TEAM_EDIT,
		EVENT_TEAM_EDIT_END,
		DP_GASYA_START,
		DP_GASYA,
		DP_GASYA_DIRECTION_START,
		DP_GASYA_DIRECTION,
		DP_GASYA_DIRECTION_END,
		DP_GASYA_ACCESSORY_OVERLAP_CHECK,
		DP_GASYA_ACCESSORY_RETURN_START,
		DP_GASYA_ACCESSORY_RETURN,
		DP_GASYA_ACCESSORY_RETURN_LEVELUP_START,
		DP_GASYA_ACCESSORY_RETURN_LEVELUP,
		DP_GASYA_ACCESSORY_RETURN_LEVELUP_END,
		DP_GASYA_ACCESSORY_RETURN_END,
		DP_GASYA_ACCESSORY_LIMIT_CHECK,
		DP_GASYA_ACCESSORY_LIMIT_MESSAGE_START,
		DP_GASYA_ACCESSORY_LIMIT_MESSAGE,
		DP_GASYA_ACCESSORY_LIMIT_MESSAGE_END,
		DP_GASYA_ACCESSORY_EQUIP_CONFIRM_START,
		DP_GASYA_ACCESSORY_EQUIP_CONFIRM,
		DP_GASYA_ACCESSORY_EQUIP_CONFIRM_END,
		DP_GASYA_ACCESSORY_CHARACTER_LIST_START,
		DP_GASYA_ACCESSORY_CHARACTER_LIST,
		DP_GASYA_ACCESSORY_CHARACTER_LIST_END,
		DP_GASYA_ACCESSORY_EQUIP_START,
		DP_GASYA_ACCESSORY_EQUIP,
		DP_GASYA_ACCESSORY_EQUIP_END,
		DP_GASYA_END,
		CHARACTER_INFORMATION_START,
		CHARACTER_INFORMATION,
		CHARACTER_INFORMATION_END,
		SHOP_START,
		SHOP,
		SHOP_END,
		/// <summary>
		/// Shared waiting state for every server request; see SetNetworkState and the NETWORK case
		/// in Execute.
		/// </summary>
		NETWORK,
	}

	/// <summary>
	/// Set only while a team edit runs. It is created in a *_TEAM_EDIT_START state and destroyed
	/// once IsEnd reports true. OnTransitionCB checks it again, so a changed team is still sent if
	/// the scene is left mid-edit.
	/// </summary>
	private TeamEditor m_TeamEditor;
	/// <summary>
	/// Exists only from DP_GASYA_ACCESSORY_EQUIP_START until the frame its IsEnd returns true.
	/// </summary>
	private AccessoryEditor m_AccessoryEditor;
	/// <summary>
	/// Added in SHOP_START and destroyed in SHOP_END or OnDestroyCB.
	/// </summary>
	private CoinShopProcess m_CoinShopProcess;
	/// <summary>
	/// Rival picked on the select-rival screen. It is read when the BGM start button writes the
	/// rival and hall into user data, so it must be set before a SELECT_BGM state is reached.
	/// </summary>
	private DanceHallUIRivalForm.SelectedInfo m_RivalSelected;
	private DanceHallUIBGMForm.SelectedInfo m_BGMSelected;
	/// <summary>
	/// Character picked in the accessory character list; used both by the character information
	/// panel and as the target of the accessory editor.
	/// </summary>
	private UICharacterForm.SelectedInfo m_CharacterSelected;
	/// <summary>
	/// Draw result the accessory return screen is handling: the entry the overlap check stopped on.
	/// </summary>
	private DanceHallUIDPgasyaBGbase.ResultInfo m_Active;
	/// <summary>
	/// Outcome of the latest draw, with one entry per accessory and the result of adding it to the
	/// collection; rebuilt in each DP_GASYA_DIRECTION_START.
	/// </summary>
	private List<DanceHallUIDPgasyaBGbase.ResultInfo> m_aResult = new List<DanceHallUIDPgasyaBGbase.ResultInfo>();
	/// <summary>
	/// Position in m_aResult where the next overlap check resumes, so entries already handled are
	/// not visited again after a return dialog.
	/// </summary>
	private int m_iOverlapCheckIndex;
	/// <summary>
	/// Starts as NONE, which has no case in Execute, so the loop does nothing until Callback_Setup
	/// sets START.
	/// </summary>
	private eState m_eState = eState.NONE;
	/// <summary>
	/// Resume targets for NETWORK: m_ePrevState on a WARNING_PREV result, m_eNextState on any other
	/// result that does not change scene. m_eNextState is also reused as the return state after
	/// character information, so no network step may run between setting it there and
	/// CHARACTER_INFORMATION_END.
	/// </summary>
	private eState m_ePrevState = eState.NONE;
	private eState m_eNextState = eState.NONE;

	/// <summary>
	/// Passes the complement of PAUSE_NORMAL to AndPauseFlag, resumes sound and starts the hall
	/// BGM. It then creates DanceHallGlobalInterface and waits for its Initialize coroutine. Only
	/// after that does m_eState move from NONE to START, so the panels Execute touches exist first.
	/// </summary>
	protected override IEnumerator Callback_Setup(Hashtable args)
	{
		BaseMonoBehaviour.AndPauseFlag(~BaseMonoBehaviour.PAUSE_NORMAL);
		SingletonMonoBehaviour<SoundManager>.Instance.Resume();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmDanceHall", "bgm_dancehall", SoundManager.VOLUME_DEFAULT, true, true);
		DanceHallGlobalInterface.CreateInstance(this);
		yield return StartCoroutine(DanceHallGlobalInterface.Instance.Initialize());
		m_eState = eState.START;
	}

	/// <summary>
	/// Each frame it first handles scene exits (a transition already running, a requested scene,
	/// the system button), then runs the case for the current state and yields once at the bottom.
	/// Cases that yield on StartCoroutine hold the loop until that panel work finishes. It ends
	/// with break when a transition is running or requested, or with yield break after a battle
	/// start or a scene change caused by a network result.
	/// </summary>
	public override IEnumerator Execute(Hashtable args)
	{
		while (true)
		{
			// Stop driving the UI once the scene manager is already switching scenes.
			if (SceneManager.Instance.IsTransitioning())
			{
				break;
			}
			// Outside the tutorial, menu button 6 is enabled only for states declared after TOP in
			// eState, so it stays off on the top screen and during start-up.
			if (!TutorialManager.IsTutorial())
			{
				GlobalInterface.UIMenus.SetEnableButton(6, m_eState > eState.TOP);
			}
			// A requested scene is acted on unless it is this same scene while already on TOP.
			// Asking for the dance hall from a sub-screen therefore reloads the scene, which
			// brings the user back to the top.
			SceneManager.eScene trans_scene = GetTransitionScene();
			if (trans_scene != SceneManager.eScene.Invalid && (trans_scene != SceneManager.Instance.CurrentScene || m_eState != eState.TOP))
			{
				// Menus slide out only when leaving for a different scene.
				if (trans_scene != SceneManager.eScene.DanceHall)
				{
					GlobalInterface.UIMenus.SetOut(false);
				}
				SceneManager.Instance.RequestTransition(trans_scene);
				break;
			}
			if (GlobalInterface.UICommonTop.IsClickSystemButton())
			{
				GlobalInterface.UIMenus.SetOut(false);
				SceneManager.Instance.RequestTransition(SceneManager.eScene.System);
				break;
			}
			switch (m_eState)
			{
			case eState.START:
				DanceHallGlobalInterface.CommonTopLeft.SetIn(false);
				m_eState = eState.TOP_START;
				break;
			// Runs each time the top screen is entered again, so every flow ending in TOP_START
			// gets the subtitle, help text, back button and hall panel reset. The first-visit
			// dialog is awaited here but appears only once.
			case eState.TOP_START:
				GlobalInterface.UIMenus.SetOneWordHelp(600);
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.DANCE_HALL);
				DanceHallGlobalInterface.DanceHall.SetIn(false);
				yield return StartCoroutine(FirstDialog(UserDataStructures.Save.eFirst.DANCE_HALL));
				m_eState = eState.TOP;
				break;
			// Buttons are checked in a fixed order and only the first one clicked this frame is
			// handled. Entering a hall or opening a ranking needs fresh server data, so those go
			// through NETWORK with TOP as the warning fallback; the pay lists, DP gasya and shop
			// open directly.
			case eState.TOP:
				if (DanceHallGlobalInterface.DanceHall.IsClickNormalEnterButton())
				{
					SetNetworkState(NetworkManager.eAPI.HALL_RIVAL, eState.TOP, eState.NORMAL_SELECT_RIVAL_START);
					break;
				}
				if (DanceHallGlobalInterface.DanceHall.IsClickNormalRankingButton())
				{
					SetNetworkState(NetworkManager.eAPI.HALL_RANKING, eState.TOP, eState.NORMAL_RANKING_START);
					break;
				}
				if (DanceHallGlobalInterface.DanceHall.IsClickNormalRankingPayButton())
				{
					DanceHallGlobalInterface.DanceHall.SetOut(false);
					m_eState = eState.NORMAL_RANKING_PAY_START;
					break;
				}
				// Event entry goes to the explanation dialog first rather than straight to rival
				// selection.
				if (DanceHallGlobalInterface.DanceHall.IsClickEventEnterButton())
				{
					SetNetworkState(NetworkManager.eAPI.HALL_EVENT_RIVAL, eState.TOP, eState.EVENT_EXPLANATION_START);
					break;
				}
				if (DanceHallGlobalInterface.DanceHall.IsClickEventRankingButton())
				{
					SetNetworkState(NetworkManager.eAPI.HALL_EVENT_RANKING, eState.TOP, eState.EVENT_RANKING_START);
					break;
				}
				if (DanceHallGlobalInterface.DanceHall.IsClickEventRankingPayButton())
				{
					DanceHallGlobalInterface.DanceHall.SetOut(false);
					m_eState = eState.EVENT_RANKING_PAY_START;
					break;
				}
				if (DanceHallGlobalInterface.DanceHall.IsClickDPgasyaButton())
				{
					m_eState = eState.DP_GASYA_START;
					break;
				}
				if (GlobalInterface.UICommonTop.IsClickCoinsPlusButton())
				{
					m_eState = eState.SHOP_START;
					break;
				}
				break;
			case eState.NORMAL_RANKING_START:
				// The ranking panel is built before the hall panel slides out, so the screen is
				// never left empty while it loads.
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateRanking());
				DanceHallGlobalInterface.DanceHall.SetOut(false);
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.RANKING);
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				m_eState = eState.NORMAL_RANKING;
				break;
			case eState.NORMAL_RANKING:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					m_eState = eState.NORMAL_RANKING_END;
					break;
				}
				break;
			case eState.NORMAL_RANKING_END:
				DanceHallGlobalInterface.Ranking.SetOut(false);
				m_eState = eState.TOP_START;
				break;
			case eState.NORMAL_RANKING_PAY_START:
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.RANKING_PAY_LIST);
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateRankingPay());
				m_eState = eState.NORMAL_RANKING_PAY;
				break;
			case eState.NORMAL_RANKING_PAY:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					m_eState = eState.NORMAL_RANKING_PAY_END;
					break;
				}
				break;
			case eState.NORMAL_RANKING_PAY_END:
				DanceHallGlobalInterface.RankingPay.SetOut(false);
				m_eState = eState.TOP_START;
				break;
			// Also the return point after a back press on BGM selection and after team editing. It
			// therefore reloads the rival list from m_NormalDanceHall and restarts the BGM every
			// time.
			case eState.NORMAL_SELECT_RIVAL_START:
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.DANCE_HALL);
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				DanceHallGlobalInterface.DanceHall.SetOut(false);
				DanceHallGlobalInterface.SelectRival.SetIn(false);
				DanceHallGlobalInterface.SelectRival.SetSelectedTeam();
				DanceHallGlobalInterface.SelectRival.SetTermEnable(false);
				DanceHallGlobalInterface.SelectRival.SetNormalMode();
				SingletonMonoBehaviour<SoundManager>.Instance.StopMusic();
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmDanceHall", "bgm_dancehall", SoundManager.VOLUME_DEFAULT, true, false);
				yield return StartCoroutine(DanceHallGlobalInterface.SelectRival.SetDanceHallRivalList(UserDataManager.GetDanceHall().m_NormalDanceHall.m_aRivalList, UserDataManager.GetDanceHall().m_NormalDanceHall.m_aStepList));
				m_eState = eState.NORMAL_SELECT_RIVAL;
				break;
			case eState.NORMAL_SELECT_RIVAL:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					DanceHallGlobalInterface.SelectRival.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				// Edit team is checked before selection, so it takes priority over a rival picked
				// in the same frame.
				if (DanceHallGlobalInterface.SelectRival.IsClickEditTeamButton())
				{
					DanceHallGlobalInterface.SelectRival.SetOut(false);
					m_eState = eState.NORMAL_TEAM_EDIT_START;
					break;
				}
				// The assignment inside the condition keeps the selection in m_RivalSelected for
				// the BGM step.
				if ((m_RivalSelected = DanceHallGlobalInterface.SelectRival.GetSelected()) != null)
				{
					m_eState = eState.NORMAL_SELECT_RIVAL_END;
					break;
				}
				break;
			case eState.NORMAL_SELECT_RIVAL_END:
				DanceHallGlobalInterface.SelectRival.SetOut(false);
				m_eState = eState.NORMAL_SELECT_BGM_START;
				break;
			case eState.NORMAL_SELECT_BGM_START:
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateSelectBGM(UserDataManager.GetDanceHall().m_NormalDanceHall.m_aBGMList));
				m_eState = eState.NORMAL_SELECT_BGM;
				break;
			// Back returns to rival selection, which rebuilds that screen.
			case eState.NORMAL_SELECT_BGM:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					DanceHallGlobalInterface.SelectBGM.SetOut(false);
					m_eState = eState.NORMAL_SELECT_RIVAL_START;
					break;
				}
				// Start needs both the button and a chosen track. The choice is written into user
				// data before HALL_START is requested; a WARNING_PREV result leaves the user on
				// this screen.
				if (DanceHallGlobalInterface.SelectBGM.IsClickStartButton() && DanceHallGlobalInterface.SelectBGM.GetSelected() != null)
				{
					m_BGMSelected = DanceHallGlobalInterface.SelectBGM.GetSelected();
					UserDataStructures.DanceHall dance_hall = UserDataManager.GetDanceHall();
					dance_hall.m_SelectDanceHallRival = m_RivalSelected.m_DanceHallRival;
					dance_hall.m_SelectDanceHall = m_BGMSelected.m_DanceHallBGM.m_DanceHall;
					SetNetworkState(NetworkManager.eAPI.HALL_START, eState.NORMAL_SELECT_BGM, eState.NORMAL_SELECT_BGM_END);
				}
				break;
			// Clears stored battle data, marks the battle type as DANCE_HALL and requests the
			// Battle scene. Then yield break ends Execute, so no further states run here.
			case eState.NORMAL_SELECT_BGM_END:
				BattleSaveData.Delete();
				UserDataManager.GetTransition().m_eBattleType = Constant.eBattleType.DANCE_HALL;
				SceneManager.Instance.RequestTransition(SceneManager.eScene.Battle);
				yield break;
			case eState.NORMAL_TEAM_EDIT_START:
				// The team-edit panel is built before the editor component that drives it; the
				// editor receives the shared panels it works on.
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateTeamEdit());
				m_TeamEditor = base.gameObject.AddComponent<TeamEditor>();
				m_TeamEditor.Initialize(new TeamEditor.InitializeInfo
				{
					m_Scene = this,
					m_CommonTopLeft = DanceHallGlobalInterface.CommonTopLeft,
					m_TeamEdit = DanceHallGlobalInterface.TeamEdit,
					m_CharacterList = DanceHallGlobalInterface.CharacterList,
					m_CharacterInformation = DanceHallGlobalInterface.CharacterInformation
				});
				m_eState = eState.NORMAL_TEAM_EDIT;
				break;
			case eState.NORMAL_TEAM_EDIT:
				// When the editor finishes, a changed team is sent with CHARA_TEAM. A warning
				// restarts editing from NORMAL_TEAM_EDIT_START; success and the no-change case
				// both reach NORMAL_TEAM_EDIT_END. The component is destroyed in the same frame
				// either way, so OnTransitionCB sees null afterwards.
				if (m_TeamEditor.IsEnd())
				{
					if (m_TeamEditor.IsChange())
					{
						SetNetworkState(NetworkManager.eAPI.CHARA_TEAM, eState.NORMAL_TEAM_EDIT_START, eState.NORMAL_TEAM_EDIT_END);
					}
					else
					{
						m_eState = eState.NORMAL_TEAM_EDIT_END;
					}
					UnityEngine.Object.Destroy(m_TeamEditor);
					m_TeamEditor = null;
				}
				break;
			case eState.NORMAL_TEAM_EDIT_END:
				DanceHallGlobalInterface.TeamEdit.SetOut(false);
				// Renewal refreshes the rival screen before it is shown again, so the edited team
				// is shown.
				DanceHallGlobalInterface.SelectRival.Renewal();
				m_eState = eState.NORMAL_SELECT_RIVAL_START;
				break;
			case eState.EVENT_RANKING_START:
				// Same shape as the normal ranking but built from the event ranking data.
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateRankingEvent());
				DanceHallGlobalInterface.DanceHall.SetOut(false);
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.RANKING);
				m_eState = eState.EVENT_RANKING;
				break;
			case eState.EVENT_RANKING:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					m_eState = eState.EVENT_RANKING_END;
					break;
				}
				break;
			case eState.EVENT_RANKING_END:
				DanceHallGlobalInterface.RankingEvent.SetOut(false);
				m_eState = eState.TOP_START;
				break;
			case eState.EVENT_RANKING_PAY_START:
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.RANKING_PAY_LIST);
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateRankingPayEvent());
				m_eState = eState.EVENT_RANKING_PAY;
				break;
			case eState.EVENT_RANKING_PAY:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					m_eState = eState.EVENT_RANKING_PAY_END;
					break;
				}
				break;
			case eState.EVENT_EXPLANATION_START:
				// Prepares the event rival screen behind the explanation dialog. That is why the
				// flow can go from EVENT_EXPLANATION_END straight to polling, without
				// EVENT_SELECT_RIVAL_START.
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateEventDanceHallDialog());
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				DanceHallGlobalInterface.DanceHall.SetOut(false);
				DanceHallGlobalInterface.SelectRival.SetIn(false);
				DanceHallGlobalInterface.SelectRival.SetSelectedTeam();
				DanceHallGlobalInterface.SelectRival.SetTermEnable(false);
				DanceHallGlobalInterface.SelectRival.SetEventMode();
				yield return StartCoroutine(DanceHallGlobalInterface.SelectRival.SetDanceHallRivalList(UserDataManager.GetDanceHall().m_EventDanceHall.m_aRivalList, UserDataManager.GetDanceHall().m_EventDanceHall.m_aStepList));
				m_eState = eState.EVENT_EXPLANATION;
				break;
			case eState.EVENT_EXPLANATION:
				if (DanceHallGlobalInterface.EventDanceHallDialog.IsClickOKButton())
				{
					DanceHallGlobalInterface.EventDanceHallDialog.SetOut(false);
					m_eState = eState.EVENT_EXPLANATION_END;
					break;
				}
				break;
			case eState.EVENT_EXPLANATION_END:
				// Goes to the polling state rather than _START, because setup already ran in
				// EVENT_EXPLANATION_START.
				m_eState = eState.EVENT_SELECT_RIVAL;
				break;
			case eState.EVENT_SELECT_RIVAL_START:
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.DANCE_HALL);
				DanceHallGlobalInterface.DanceHall.SetOut(false);
				DanceHallGlobalInterface.SelectRival.SetIn(false);
				DanceHallGlobalInterface.SelectRival.SetSelectedTeam();
				DanceHallGlobalInterface.SelectRival.SetTermEnable(false);
				DanceHallGlobalInterface.SelectRival.SetEventMode();
				SingletonMonoBehaviour<SoundManager>.Instance.StopMusic();
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmDanceHall", "bgm_dancehall", SoundManager.VOLUME_DEFAULT, true, false);
				yield return StartCoroutine(DanceHallGlobalInterface.SelectRival.SetDanceHallRivalList(UserDataManager.GetDanceHall().m_EventDanceHall.m_aRivalList, UserDataManager.GetDanceHall().m_EventDanceHall.m_aStepList));
				m_eState = eState.EVENT_SELECT_RIVAL;
				break;
			case eState.EVENT_SELECT_RIVAL:
			{
				// Recomputed every frame. ok is true only when the event has at least one BGM and
				// its first entry's CheckLimit accepts the selected team's leader; an empty BGM
				// list gives false. The term notice shows whenever ok is false, and only
				// SetTermEnable reads the flag.
				bool ok = false;
				ok = ((UserDataManager.GetDanceHall().m_EventDanceHall.m_aBGMList.Count > 0) ? UserDataManager.GetDanceHall().m_EventDanceHall.m_aBGMList[0].m_DanceHall.CheckLimit(UserDataManager.GetSelectedTeam().GetLeaderCharacter()) : false);
				DanceHallGlobalInterface.SelectRival.SetTermEnable(!ok);
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					DanceHallGlobalInterface.SelectRival.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				if (DanceHallGlobalInterface.SelectRival.IsClickEditTeamButton())
				{
					DanceHallGlobalInterface.SelectRival.SetOut(false);
					m_eState = eState.EVENT_TEAM_EDIT_START;
					break;
				}
				if ((m_RivalSelected = DanceHallGlobalInterface.SelectRival.GetSelected()) != null)
				{
					m_eState = eState.EVENT_SELECT_RIVAL_END;
					break;
				}
				break;
			}
			case eState.EVENT_SELECT_RIVAL_END:
				DanceHallGlobalInterface.SelectRival.SetOut(false);
				m_eState = eState.EVENT_SELECT_BGM_START;
				break;
			case eState.EVENT_SELECT_BGM_START:
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateSelectBGM(UserDataManager.GetDanceHall().m_EventDanceHall.m_aBGMList));
				m_eState = eState.EVENT_SELECT_BGM;
				break;
			case eState.EVENT_SELECT_BGM:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					DanceHallGlobalInterface.SelectBGM.SetOut(false);
					m_eState = eState.EVENT_SELECT_RIVAL_START;
					break;
				}
				// Mirrors NORMAL_SELECT_BGM using the event data and the HALL_EVENT_START request.
				if (DanceHallGlobalInterface.SelectBGM.IsClickStartButton() && DanceHallGlobalInterface.SelectBGM.GetSelected() != null)
				{
					m_BGMSelected = DanceHallGlobalInterface.SelectBGM.GetSelected();
					UserDataStructures.DanceHall dance_hall = UserDataManager.GetDanceHall();
					dance_hall.m_SelectDanceHallRival = m_RivalSelected.m_DanceHallRival;
					dance_hall.m_SelectDanceHall = m_BGMSelected.m_DanceHallBGM.m_DanceHall;
					SetNetworkState(NetworkManager.eAPI.HALL_EVENT_START, eState.EVENT_SELECT_BGM, eState.EVENT_SELECT_BGM_END);
				}
				break;
			case eState.EVENT_SELECT_BGM_END:
				// Same as the normal exit but tags the battle as EVENT_DANCE_HALL.
				BattleSaveData.Delete();
				UserDataManager.GetTransition().m_eBattleType = Constant.eBattleType.EVENT_DANCE_HALL;
				SceneManager.Instance.RequestTransition(SceneManager.eScene.Battle);
				yield break;
			case eState.EVENT_TEAM_EDIT_START:
				yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateTeamEdit());
				m_TeamEditor = base.gameObject.AddComponent<TeamEditor>();
				m_TeamEditor.Initialize(new TeamEditor.InitializeInfo
				{
					m_Scene = this,
					m_CommonTopLeft = DanceHallGlobalInterface.CommonTopLeft,
					m_TeamEdit = DanceHallGlobalInterface.TeamEdit,
					m_CharacterList = DanceHallGlobalInterface.CharacterList,
					m_CharacterInformation = DanceHallGlobalInterface.CharacterInformation
				});
				m_eState = eState.EVENT_TEAM_EDIT;
				break;
			case eState.EVENT_TEAM_EDIT:
				// Mirrors the normal team edit; a CHARA_TEAM warning restarts from
				// EVENT_TEAM_EDIT_START.
				if (m_TeamEditor.IsEnd())
				{
					if (m_TeamEditor.IsChange())
					{
						SetNetworkState(NetworkManager.eAPI.CHARA_TEAM, eState.EVENT_TEAM_EDIT_START, eState.EVENT_TEAM_EDIT_END);
					}
					else
					{
						m_eState = eState.EVENT_TEAM_EDIT_END;
					}
					UnityEngine.Object.Destroy(m_TeamEditor);
					m_TeamEditor = null;
				}
				break;
			case eState.EVENT_TEAM_EDIT_END:
				DanceHallGlobalInterface.TeamEdit.SetOut(false);
				DanceHallGlobalInterface.SelectRival.Renewal();
				m_eState = eState.EVENT_SELECT_RIVAL_START;
				break;
			// Sits after the team-edit cases but is reached from EVENT_RANKING_PAY's back button.
			case eState.EVENT_RANKING_PAY_END:
				DanceHallGlobalInterface.RankingPayEvent.SetOut(false);
				m_eState = eState.TOP_START;
				break;
			case eState.DP_GASYA_START:
				DanceHallGlobalInterface.DPgasyaConfirm.SetIn(false);
				m_eState = eState.DP_GASYA;
				break;
			case eState.DP_GASYA:
				// Close leaves through DP_GASYA_END. The Once and Several buttons differ only in
				// the mode stored in m_eDPgasyaLeaves before DPGASYA_RESULT is requested; a
				// warning reopens the confirm panel.
				if (DanceHallGlobalInterface.DPgasyaConfirm.IsClickCloseButton())
				{
					DanceHallGlobalInterface.DPgasyaConfirm.SetOut(false);
					m_eState = eState.DP_GASYA_END;
				}
				else if (DanceHallGlobalInterface.DPgasyaConfirm.IsClickOnceButton())
				{
					DanceHallGlobalInterface.DPgasyaConfirm.SetOut(false);
					UserDataManager.GetDanceHall().m_eDPgasyaLeaves = Constant.eDPgasyaLeaves.ONCE;
					SetNetworkState(NetworkManager.eAPI.DPGASYA_RESULT, eState.DP_GASYA_START, eState.DP_GASYA_DIRECTION_START);
				}
				else if (DanceHallGlobalInterface.DPgasyaConfirm.IsClickSeveralButton())
				{
					DanceHallGlobalInterface.DPgasyaConfirm.SetOut(false);
					UserDataManager.GetDanceHall().m_eDPgasyaLeaves = Constant.eDPgasyaLeaves.SEVERAL;
					SetNetworkState(NetworkManager.eAPI.DPGASYA_RESULT, eState.DP_GASYA_START, eState.DP_GASYA_DIRECTION_START);
				}
				break;
			case eState.DP_GASYA_DIRECTION_START:
			{
				// Builds m_aResult for the draw animation. The post list is cleared first, so it
				// collects entries from this draw only. Each accessory is added to the collection
				// at once, and the add result (SUCCESS, ERROR_SAME, ERROR_LIMIT and so on) is kept
				// for the checks that follow.
				UserDataManager.GetTemp().m_aPostAccessoryList.Clear();
				List<UserDataStructures.Present.GetAccessoryInfo> get_list = UserDataManager.GetDanceHall().m_aGetList;
				int cnt = get_list.Count;
				// With no received items, the count comes from the stored mode: 1 for ONCE, or
				// Random.Range(1, 11) for SEVERAL, which gives 1 to 10 inclusive. A mode matching
				// neither case leaves cnt at 0 and builds an empty list.
				if (cnt <= 0)
				{
					switch (UserDataManager.GetDanceHall().m_eDPgasyaLeaves)
					{
					case Constant.eDPgasyaLeaves.ONCE:
						cnt = 1;
						break;
					case Constant.eDPgasyaLeaves.SEVERAL:
						cnt = UnityEngine.Random.Range(1, 11);
						break;
					}
					ResourceCSV csv = SingletonMonoBehaviour<ParameterManager>.Instance.GetCSV(ParameterManager.eTable.ACCESSORY);
					m_aResult.Clear();
					for (int i = 0; i < cnt; i++)
					{
						// Picks a row from 0 to GetRowNumber() minus 1 and reads the ID from
						// column 0; these entries get no present ID.
						int index = UnityEngine.Random.Range(0, csv.GetRowNumber());
						int id = csv.GetInteger(0, index);
						DanceHallUIDPgasyaBGbase.ResultInfo result = new DanceHallUIDPgasyaBGbase.ResultInfo();
						UserDataStructures.Accessory accessory = new UserDataStructures.Accessory();
						accessory.m_Accessory = SingletonMonoBehaviour<ParameterManager>.Instance.GetAccessory(id);
						result.m_Accessory = accessory;
						result.m_eAddAccessoryResult = UserDataManager.AddAccessory(accessory);
						m_aResult.Add(result);
					}
				}
				else
				{
					m_aResult.Clear();
					// One entry per received item, keeping its present ID so the post entries
					// queued later refer to it.
					for (int i = 0; i < cnt; i++)
					{
						DanceHallUIDPgasyaBGbase.ResultInfo result = new DanceHallUIDPgasyaBGbase.ResultInfo();
						UserDataStructures.Accessory accessory = new UserDataStructures.Accessory();
						accessory.m_Accessory = SingletonMonoBehaviour<ParameterManager>.Instance.GetAccessory(get_list[i].m_iAccessoryID);
						result.m_Accessory = accessory;
						result.m_eAddAccessoryResult = UserDataManager.AddAccessory(accessory);
						result.m_lPresentID = get_list[i].m_lPresentID;
						m_aResult.Add(result);
					}
				}
				// Reset so the overlap check starts at the first result of this draw.
				m_iOverlapCheckIndex = 0;
				// Hides the global menus and top bar for the full-screen animation; the character
				// list start or DP_GASYA_END shows them again.
				GlobalInterface.UIMenus.SetVisible(false);
				GlobalInterface.UICommonTop.SetVisible(false);
				DanceHallGlobalInterface.DanceHall.SetOut(false);
				DanceHallGlobalInterface.CommonTopLeft.SetOut(false);
				DanceHallGlobalInterface.DPgasyaBGbase.SetIn(false);
				DanceHallGlobalInterface.DPgasyaBGbase.SetVisible(true);
				DanceHallGlobalInterface.DPgasyaBGbase.SetStart(m_aResult);
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmGalmetroCard", "bgm_vivrecard", SoundManager.VOLUME_DEFAULT, true, true);
				m_eState = eState.DP_GASYA_DIRECTION;
				break;
			}
			case eState.DP_GASYA_DIRECTION:
				if (DanceHallGlobalInterface.DPgasyaBGbase.IsEnd())
				{
					m_eState = eState.DP_GASYA_DIRECTION_END;
					break;
				}
				break;
			case eState.DP_GASYA_DIRECTION_END:
				m_eState = eState.DP_GASYA_ACCESSORY_OVERLAP_CHECK;
				break;
			case eState.DP_GASYA_ACCESSORY_OVERLAP_CHECK:
			{
				bool is_overlap = false;
				int i;
				// Walks the results from m_iOverlapCheckIndex. An entry over the limit or not
				// returnable appends a new Present to the present list, and a SUCCESS entry queues
				// a NEW post. The first ERROR_SAME stops the walk, becomes m_Active and opens the
				// return screen, with the index set past it. Example: [SUCCESS, ERROR_SAME,
				// SUCCESS] queues NEW for 0 and stops at 1 with the index at 2. After the return
				// choice the walk resumes at 2, queues NEW, finds no duplicate and moves on to the
				// limit check.
				for (i = m_iOverlapCheckIndex; i < m_aResult.Count; i++)
				{
					if (m_aResult[i].m_eAddAccessoryResult == UserDataManager.eAddAccessoryResult.ERROR_LIMIT || !UserDataManager.IsAccessoryReturnEnable(m_aResult[i].m_Accessory.m_Accessory.AccessoryID))
					{
						UserDataManager.GetPresentList().Add(new UserDataStructures.Present());
					}
					else
					{
						if (m_aResult[i].m_eAddAccessoryResult == UserDataManager.eAddAccessoryResult.ERROR_SAME)
						{
							m_Active = m_aResult[i];
							is_overlap = true;
							m_iOverlapCheckIndex = i + 1;
							break;
						}
						if (m_aResult[i].m_eAddAccessoryResult == UserDataManager.eAddAccessoryResult.SUCCESS)
						{
							AddPostAccessory(m_aResult[i].m_lPresentID, UserDataStructures.Present.PostAccessoryInfo.eGetType.NEW);
						}
					}
				}
				m_eState = ((!is_overlap) ? eState.DP_GASYA_ACCESSORY_LIMIT_CHECK : eState.DP_GASYA_ACCESSORY_RETURN_START);
				break;
			}
			case eState.DP_GASYA_ACCESSORY_RETURN_START:
				// The return screen slides in and is then filled with the duplicate's accessory.
				DanceHallGlobalInterface.AccessoryReturn.SetIn(false);
				yield return StartCoroutine(DanceHallGlobalInterface.AccessoryReturn.SetAccessory(m_Active.m_Accessory.m_Accessory.AccessoryID));
				m_eState = eState.DP_GASYA_ACCESSORY_RETURN;
				break;
			case eState.DP_GASYA_ACCESSORY_RETURN:
				// Berry queues a RETURN post and goes straight back to the overlap check. Level-up
				// queues a LEVEL_UP post and passes through the level-up states first. Either way
				// the check resumes after m_Active.
				if (DanceHallGlobalInterface.AccessoryReturn.IsClickBerryButton())
				{
					AddPostAccessory(m_Active.m_lPresentID, UserDataStructures.Present.PostAccessoryInfo.eGetType.RETURN);
					DanceHallGlobalInterface.AccessoryReturn.SelectBerry();
					DanceHallGlobalInterface.AccessoryReturn.SetOut(false);
					m_eState = eState.DP_GASYA_ACCESSORY_OVERLAP_CHECK;
				}
				else if (DanceHallGlobalInterface.AccessoryReturn.IsClickLevelupButton())
				{
					AddPostAccessory(m_Active.m_lPresentID, UserDataStructures.Present.PostAccessoryInfo.eGetType.LEVEL_UP);
					DanceHallGlobalInterface.AccessoryReturn.SetOut(false);
					m_eState = eState.DP_GASYA_ACCESSORY_RETURN_LEVELUP_START;
				}
				break;
			case eState.DP_GASYA_ACCESSORY_RETURN_LEVELUP_START:
				// The level-up panel is built and shown only when IsLevelup is true; otherwise the
				// flow returns without it. SelectExprience is called on both paths.
				if (DanceHallGlobalInterface.AccessoryReturn.IsLevelup())
				{
					DanceHallGlobalInterface.AccessoryReturn.SelectExprience();
					yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateAccessoryLevelup());
					yield return StartCoroutine(DanceHallGlobalInterface.AccessoryLevelup.SetAccessory(m_Active.m_Accessory.m_Accessory.AccessoryID));
					DanceHallGlobalInterface.AccessoryLevelup.SetIn(false);
					m_eState = eState.DP_GASYA_ACCESSORY_RETURN_LEVELUP;
				}
				else
				{
					DanceHallGlobalInterface.AccessoryReturn.SelectExprience();
					m_eState = eState.DP_GASYA_ACCESSORY_RETURN_LEVELUP_END;
				}
				break;
			case eState.DP_GASYA_ACCESSORY_RETURN_LEVELUP:
				if (DanceHallGlobalInterface.AccessoryLevelup.IsClickOKButton())
				{
					DanceHallGlobalInterface.AccessoryLevelup.SetOut(false);
					m_eState = eState.DP_GASYA_ACCESSORY_RETURN_LEVELUP_END;
				}
				break;
			case eState.DP_GASYA_ACCESSORY_RETURN_LEVELUP_END:
				m_eState = eState.DP_GASYA_ACCESSORY_OVERLAP_CHECK;
				break;
			case eState.DP_GASYA_ACCESSORY_RETURN_END:
				break;
			case eState.DP_GASYA_ACCESSORY_LIMIT_CHECK:
			{
				bool is_limit = false;
				int i;
				// Scans the whole draw, not from the overlap index. Any entry over the limit or
				// not returnable shows dialog message 1108 first. Otherwise queued posts are sent
				// with PRESENT_ACCESSORY, and with nothing queued no request is made.
				for (i = 0; i < m_aResult.Count; i++)
				{
					if (m_aResult[i].m_eAddAccessoryResult == UserDataManager.eAddAccessoryResult.ERROR_LIMIT || !UserDataManager.IsAccessoryReturnEnable(m_aResult[i].m_Accessory.m_Accessory.AccessoryID))
					{
						is_limit = true;
						break;
					}
				}
				if (is_limit)
				{
					m_eState = eState.DP_GASYA_ACCESSORY_LIMIT_MESSAGE_START;
				}
				else if (UserDataManager.GetTemp().m_aPostAccessoryList.Count > 0)
				{
					SetNetworkState(NetworkManager.eAPI.PRESENT_ACCESSORY, eState.DP_GASYA_ACCESSORY_LIMIT_CHECK, eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM_START);
				}
				else
				{
					m_eState = eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM_START;
				}
				break;
			}
			case eState.DP_GASYA_ACCESSORY_LIMIT_MESSAGE_START:
				// An OK-only dialog; the queued posts are sent only after it is dismissed.
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(1108));
				GlobalInterface.UIDialogConfirm.SetIn();
				m_eState = eState.DP_GASYA_ACCESSORY_LIMIT_MESSAGE;
				break;
			case eState.DP_GASYA_ACCESSORY_LIMIT_MESSAGE:
				if (GlobalInterface.UIDialogConfirm.IsClickOKButton())
				{
					m_eState = eState.DP_GASYA_ACCESSORY_LIMIT_MESSAGE_END;
				}
				break;
			case eState.DP_GASYA_ACCESSORY_LIMIT_MESSAGE_END:
				GlobalInterface.UIDialogConfirm.SetOut(false);
				// Sends the queued posts as the limit check does, with this state as the warning
				// fallback.
				if (UserDataManager.GetTemp().m_aPostAccessoryList.Count > 0)
				{
					SetNetworkState(NetworkManager.eAPI.PRESENT_ACCESSORY, eState.DP_GASYA_ACCESSORY_LIMIT_MESSAGE_END, eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM_START);
				}
				else
				{
					m_eState = eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM_START;
				}
				break;
			case eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM_START:
				// Yes/No prompt built from dialog messages 9905 and 1104.
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9905), UIManager.GetDialogMessage(1104));
				GlobalInterface.UIDialogConfirm.SetIn();
				m_eState = eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM;
				break;
			case eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM:
				// Yes switches to the shop BGM and opens the character list for equipping; No
				// restores the hall BGM and ends the draw.
				if (GlobalInterface.UIDialogConfirm.IsClickYesButton())
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmShop", "bgm_shop", SoundManager.VOLUME_DEFAULT, true, true);
					m_eState = eState.DP_GASYA_ACCESSORY_CHARACTER_LIST_START;
				}
				else if (GlobalInterface.UIDialogConfirm.IsClickNoButton())
				{
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM_END;
				}
				break;
			case eState.DP_GASYA_ACCESSORY_EQUIP_CONFIRM_END:
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmDanceHall", "bgm_dancehall", SoundManager.VOLUME_DEFAULT, true, true);
				m_eState = eState.DP_GASYA_END;
				break;
			case eState.DP_GASYA_ACCESSORY_CHARACTER_LIST_START:
				// Brings back the top bar and menus hidden for the animation, puts the list in
				// accessory mode and hides the animation background. It is also the return point
				// after equipping and after character information, so the list reopens for another
				// pick.
				GlobalInterface.UICommonTop.SetVisible(true);
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				GlobalInterface.UIMenus.SetOneWordHelp(270);
				GlobalInterface.UIMenus.SetVisible(true);
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.ACCESSORY);
				DanceHallGlobalInterface.CommonTopLeft.SetIn(false);
				DanceHallGlobalInterface.CharacterList.SetIn(false);
				DanceHallGlobalInterface.CharacterList.SetCharacterAccessoryMode();
				DanceHallGlobalInterface.DPgasyaBGbase.SetVisible(false);
				m_eState = eState.DP_GASYA_ACCESSORY_CHARACTER_LIST;
				break;
			case eState.DP_GASYA_ACCESSORY_CHARACTER_LIST:
			{
				UICharacterForm.SelectedInfo selected = DanceHallGlobalInterface.CharacterList.GetSelected();
				// A selection with m_bIsHold opens character information and sets m_eNextState so
				// that its END returns here; a plain selection goes on to equipping. Back leaves
				// the draw flow with the hall BGM restored.
				if (selected != null)
				{
					m_CharacterSelected = selected;
					if (selected.m_bIsHold)
					{
						DanceHallGlobalInterface.CharacterList.SetOut(false);
						m_eState = eState.CHARACTER_INFORMATION_START;
						m_eNextState = eState.DP_GASYA_ACCESSORY_CHARACTER_LIST_START;
					}
					else
					{
						DanceHallGlobalInterface.CharacterList.SetOut(false);
						m_eState = eState.DP_GASYA_ACCESSORY_CHARACTER_LIST_END;
					}
				}
				else if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmDanceHall", "bgm_dancehall", SoundManager.VOLUME_DEFAULT, true, true);
					m_eState = eState.DP_GASYA_END;
				}
				break;
			}
			case eState.DP_GASYA_ACCESSORY_CHARACTER_LIST_END:
				m_eState = eState.DP_GASYA_ACCESSORY_EQUIP_START;
				break;
			case eState.DP_GASYA_ACCESSORY_EQUIP_START:
				GlobalInterface.UIMenus.SetOneWordHelp(210);
				m_AccessoryEditor = base.gameObject.AddComponent<AccessoryEditor>();
				// The editor is given the selected character and the shared accessory panel.
				m_AccessoryEditor.Initialize(new AccessoryEditor.InitializeInfo
				{
					m_CommonTopLeft = DanceHallGlobalInterface.CommonTopLeft,
					m_Accessory = DanceHallGlobalInterface.Accessory,
					m_Character = m_CharacterSelected.m_Character
				});
				m_eState = eState.DP_GASYA_ACCESSORY_EQUIP;
				break;
			case eState.DP_GASYA_ACCESSORY_EQUIP:
				// Same effect as SetNetworkState(CHARA_ACCESSORY_SET,
				// DP_GASYA_ACCESSORY_EQUIP_START, DP_GASYA_ACCESSORY_EQUIP_END): a changed loadout
				// is sent and a warning reopens the editor. The component is destroyed once it
				// ends.
				if (m_AccessoryEditor.IsEnd())
				{
					if (m_AccessoryEditor.IsChange())
					{
						m_eAPI = NetworkManager.eAPI.CHARA_ACCESSORY_SET;
						m_eState = eState.NETWORK;
						m_ePrevState = eState.DP_GASYA_ACCESSORY_EQUIP_START;
						m_eNextState = eState.DP_GASYA_ACCESSORY_EQUIP_END;
					}
					else
					{
						m_eState = eState.DP_GASYA_ACCESSORY_EQUIP_END;
					}
					UnityEngine.Object.Destroy(m_AccessoryEditor);
					m_AccessoryEditor = null;
				}
				break;
			case eState.DP_GASYA_ACCESSORY_EQUIP_END:
				DanceHallGlobalInterface.Accessory.SetOut(false);
				// Back to the character list, so several characters can be equipped before leaving
				// with the back button.
				m_eState = eState.DP_GASYA_ACCESSORY_CHARACTER_LIST_START;
				break;
			case eState.DP_GASYA_END:
				// Common exit for the draw: restores the hidden menus and panels, then runs the
				// top screen setup again.
				GlobalInterface.UIMenus.SetVisible(true);
				GlobalInterface.UICommonTop.SetVisible(true);
				DanceHallGlobalInterface.CommonTopLeft.SetIn(false);
				DanceHallGlobalInterface.DPgasyaBGbase.SetVisible(false);
				DanceHallGlobalInterface.CharacterList.SetOut(false);
				m_eState = eState.TOP_START;
				break;
			case eState.CHARACTER_INFORMATION_START:
				DanceHallGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER_INFORMATION);
				DanceHallGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
				// Loads the selected character into the panel before sliding it in.
				yield return StartCoroutine(DanceHallGlobalInterface.CharacterInformation.SetCharacter(m_CharacterSelected.m_Character));
				DanceHallGlobalInterface.CharacterInformation.SetIn(false);
				m_eState = eState.CHARACTER_INFORMATION;
				break;
			case eState.CHARACTER_INFORMATION:
				if (DanceHallGlobalInterface.CommonTopLeft.IsClickBackButton())
				{
					m_eState = eState.CHARACTER_INFORMATION_END;
					break;
				}
				break;
			case eState.CHARACTER_INFORMATION_END:
				DanceHallGlobalInterface.CharacterInformation.SetOut(false);
				// Returns to whichever state the caller stored in m_eNextState.
				m_eState = m_eNextState;
				break;
			case eState.SHOP_START:
			{
				CoinShopProcess.InitializeInfo info = new CoinShopProcess.InitializeInfo();
				info.m_Scene = this;
				m_CoinShopProcess = base.gameObject.AddComponent<CoinShopProcess>();
				m_CoinShopProcess.Initialize(info);
				m_eState = eState.SHOP;
				break;
			}
			case eState.SHOP:
				if (m_CoinShopProcess.IsEnd())
				{
					m_eState = eState.SHOP_END;
				}
				break;
			case eState.SHOP_END:
				UnityEngine.Object.Destroy(m_CoinShopProcess);
				// Goes straight to TOP without TOP_START's setup, since the coin button path never
				// slid the hall panel out.
				m_eState = eState.TOP;
				break;
			case eState.NETWORK:
				// The request is created on the first NETWORK frame from m_eAPI and polled on
				// later frames. Title and dance hall results request a transition and end Execute.
				// WARNING_PREV resumes at m_ePrevState, and any other result counts as success and
				// resumes at m_eNextState. The request is then destroyed and cleared, so the next
				// NETWORK entry creates a new one.
				if (m_NetworkRequest == null)
				{
					m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(m_eAPI);
				}
				if (m_NetworkRequest.IsEnd())
				{
					switch (m_NetworkRequest.GetResult())
					{
					case NetworkRequest.eResult.WARNING_PREV:
						m_eState = m_ePrevState;
						break;
					case NetworkRequest.eResult.RETURN_TITLE:
						SceneManager.Instance.RequestTransition(SceneManager.eScene.Title);
						yield break;
					case NetworkRequest.eResult.RETURN_DANCE_HALL:
						SceneManager.Instance.RequestTransition(SceneManager.eScene.DanceHall);
						yield break;
					default:
						m_eState = m_eNextState;
						break;
					}
					UnityEngine.Object.Destroy(m_NetworkRequest);
					m_NetworkRequest = null;
				}
				break;
			}
			// One state step per frame; a case that changes m_eState takes effect on the next
			// pass.
			yield return null;
		}
	}

	/// <summary>
	/// Queues one post entry in the temporary user data list; the limit steps check that list to
	/// decide whether PRESENT_ACCESSORY is requested.
	/// </summary>
	private void AddPostAccessory(long lPresentId, UserDataStructures.Present.PostAccessoryInfo.eGetType eGetType)
	{
		UserDataStructures.Present.PostAccessoryInfo post_accessory = new UserDataStructures.Present.PostAccessoryInfo();
		post_accessory.m_eGetType = eGetType;
		post_accessory.m_lPresentID = lPresentId;
		UserDataManager.GetTemp().m_aPostAccessoryList.Add(post_accessory);
	}

	/// <summary>
	/// Only records the request; nothing is sent until the next Execute pass reaches NETWORK. prev
	/// is where a WARNING_PREV result resumes, and next is where any other result resumes.
	/// </summary>
	private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next)
	{
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	/// <summary>
	/// Shows the first-visit dialog at most once. It returns at once if the flag says the screen
	/// was already seen or if the tutorial is running. Otherwise it builds the dialog, waits frame
	/// by frame for OK and only then saves the flag, so leaving before OK shows it again next time.
	/// </summary>
	private IEnumerator FirstDialog(UserDataStructures.Save.eFirst first)
	{
		if (!UserDataManager.GetSave().IsFirst(first))
		{
			yield break;
		}
		if (TutorialManager.IsTutorial())
		{
			yield break;
		}
		// Only DANCE_HALL has IDs here; any other value passes 0 and 0 to CreateDialogFirst.
		int subtitle_id = 0;
		int contents_id = 0;
		UserDataStructures.Save.eFirst eFirst = first;
		if (eFirst == UserDataStructures.Save.eFirst.DANCE_HALL)
		{
			subtitle_id = 2;
			contents_id = 102;
		}
		yield return StartCoroutine(DanceHallGlobalInterface.Instance.CreateDialogFirst(subtitle_id, contents_id));
		while (true)
		{
			if (DanceHallGlobalInterface.DialogFirst.IsClickOKButton())
			{
				DanceHallGlobalInterface.DialogFirst.SetOut(false);
				break;
			}
			yield return null;
		}
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveFirstDialogData(first);
	}

	/// <summary>
	/// Runs the base transition work first. If the scene is left while a team edit with changes is
	/// still open, the team is sent before leaving. A RETURN_TITLE result redirects the pending
	/// transition to the title through m_eOverrideNextScene; other results keep the destination.
	/// </summary>
	public override IEnumerator OnTransitionCB(SceneManager.eScene next)
	{
		yield return StartCoroutine(base.OnTransitionCB(next));
		if (m_TeamEditor != null && m_TeamEditor.IsChange())
		{
			m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(NetworkManager.eAPI.CHARA_TEAM);
			while (!m_NetworkRequest.IsEnd())
			{
				yield return null;
			}
			switch (m_NetworkRequest.GetResult())
			{
			case NetworkRequest.eResult.RETURN_TITLE:
				m_eOverrideNextScene = SceneManager.eScene.Title;
				break;
			}
		}
	}

	/// <summary>
	/// After base cleanup, stops all sound, uninitializes the shared interface and destroys any
	/// helper components still held.
	/// </summary>
	public override IEnumerator OnDestroyCB()
	{
		yield return StartCoroutine(base.OnDestroyCB());
		SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();
		SingletonMonoBehaviour<SoundManager>.Instance.StopMusic();
		DanceHallGlobalInterface.Instance.UnInitialize();
		UnityEngine.Object.Destroy(m_TeamEditor);
		UnityEngine.Object.Destroy(m_AccessoryEditor);
		UnityEngine.Object.Destroy(m_CoinShopProcess);
	}
}
