/*
 * Runs the character-management screen as one polling state machine. Callback_Setup starts the
 * music, builds and initializes CharacterGlobalInterface, and sets m_eState to START. Execute then
 * runs once per frame: it first handles scene transition requests and the system button, then runs
 * one case of a switch on m_eState. Each sub-flow (team edit, leader growth, character list, skill
 * combos, character return, accessories, character information, box extension, tutorial script) is
 * a START, main, END group of states. START builds or shows views, the main state polls clicks,
 * and END hides views and returns to TOP_START. Server writes go through SetNetworkState and the
 * NETWORK state, OnTransitionCB sends pending editor changes when the scene is left, and
 * OnDestroyCB tears the shared views down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterScene : UISceneBase
{
	/// <summary>
	/// States are grouped per sub-flow, and their declared order matters: Execute compares m_eState
	/// &lt;= TOP, so NONE, START, TOP_START and TOP count as the top screen and every later state
	/// counts as inside a sub-flow.
	/// </summary>
	public enum eState
	{
		NONE = 0,
		START,
		TOP_START,
		TOP,
		TOP_END,

		TEAM_EDIT_START,
		TEAM_EDIT,
		TEAM_EDIT_END,

		LEADER_GROW_START,
		LEADER_GROW,
		LEADER_GROW_DIALOG_START,
		LEADER_GROW_DIALOG,
		LEADER_GROW_DIALOG_END,
		LEADER_GROW_LEVELUP_START,
		LEADER_GROW_LEVELUP,
		LEADER_GROW_LEVELUP_END,
		LEADER_GROW_END,

		CHARACTER_LIST_START,
		CHARACTER_LIST,
		CHARACTER_LIST_END,

		SKILL_COMBO_LIST_START,
		SKILL_COMBO_LIST,
		SKILL_COMBO_LIST_END,

		CHARACTER_RETURN_START,
		CHARACTER_RETURN,
		CHARACTER_RETURN_ERROR_START,
		CHARACTER_RETURN_ERROR,
		CHARACTER_RETURN_ERROR_END,
		CHARACTER_RETURN_CHARACTER_RETURN_START,
		CHARACTER_RETURN_CHARACTER_RETURN,
		CHARACTER_RETURN_CHARACTER_RETURN_END,
		CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE_START,
		CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE,
		CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE_END,
		CHARACTER_RETURN_END,

		ACCESSORY_START,
		ACCESSORY,

		ACCESSORY_EQUIP_START,
		ACCESSORY_EQUIP,
		ACCESSORY_EQUIP_END,

		ACCESSORY_END,

		CHARACTER_INFORMATION_START,
		CHARACTER_INFORMATION,
		CHARACTER_INFORMATION_END,
		CHARACTER_INFORMATION_SKILL_COMBO_LIST_START,
		CHARACTER_INFORMATION_SKILL_COMBO_LIST,
		CHARACTER_INFORMATION_SKILL_COMBO_LIST_END,

		CHARACTER_BOX_EXTENSION_START,
		CHARACTER_BOX_EXTENSION,
		CHARACTER_BOX_EXTENSION_END,

		TUTORIAL_SCRIPT_CHECK_START,
		TUTORIAL_SCRIPT_CHECK,
		TUTORIAL_SCRIPT_CHECK_END,

		TUTORIAL_MESSAGE_START,
		TUTORIAL_MESSAGE,
		TUTORIAL_MESSAGE_END,

		NETWORK,
	}

	/// <summary>
	/// Exists only from TEAM_EDIT_START until the editor reports IsEnd, and is null at other times.
	/// OnTransitionCB uses a non-null value to decide whether a team change still has to be sent.
	/// </summary>
	private TeamEditor m_TeamEditor = null;
	/// <summary>
	/// Exists only from ACCESSORY_EQUIP_START until the editor reports IsEnd, and is null
	/// otherwise. OnTransitionCB checks it the same way as m_TeamEditor.
	/// </summary>
	private AccessoryEditor m_AccessoryEditor = null;
	/// <summary>
	/// Last character picked from the list. The growth, return, accessory and information states
	/// read it after the selecting state has already moved on.
	/// </summary>
	private UICharacterForm.SelectedInfo m_CharacterSelected;
	/// <summary>
	/// Component that is alive only between CHARACTER_BOX_EXTENSION_START and
	/// CHARACTER_BOX_EXTENSION_END.
	/// </summary>
	private CharacterBoxExtension m_CharacterBoxExtension = null;
	/// <summary>
	/// List state to resume when the box extension closes: LEADER_GROW, CHARACTER_LIST,
	/// CHARACTER_RETURN or ACCESSORY.
	/// </summary>
	private eState m_eExtensionPrevState;
	/// <summary>
	/// m_iLevel, m_iHitPoint, m_iAttack and m_iGrowPower are a snapshot taken at
	/// LEADER_GROW_DIALOG_START, before any growth is spent. The level detects a level-up, HP and
	/// attack become the old values on the level-up screen, and grow power gives the amount spent.
	/// </summary>
	private int m_iLevel;
	private int m_iHitPoint;
	private int m_iAttack;
	private int m_iGrowPower;
	/// <summary>
	/// Dialog message ID picked in CHARACTER_RETURN (702 or 820) and shown by
	/// CHARACTER_RETURN_ERROR_START.
	/// </summary>
	private int m_iCharacterReturnErrorMessageID;
	private eState m_eState = eState.NONE;
	/// <summary>
	/// State resumed when a network request ends with WARNING_PREV.
	/// </summary>
	private eState m_ePrevState = eState.NONE;
	/// <summary>
	/// Has two uses: the state after a non-warning network result, and the list state to return to
	/// when character information closes. Both SetNetworkState and the list states write it.
	/// </summary>
	private eState m_eNextState = eState.NONE;
	/// <summary>
	/// Subtitle restored at CHARACTER_INFORMATION_END, so the header matches the list being
	/// returned to.
	/// </summary>
	private UICommonTopLeft.eSubtitle m_eNextSubtitle;
	/// <summary>
	/// Current tutorial command. It is refetched at each TUTORIAL_SCRIPT_CHECK_START and while
	/// skipping.
	/// </summary>
	private TutorialScriptParser.CommandList m_CommandList = null;
	/// <summary>
	/// Message of the current tutorial command. TUTORIAL_MESSAGE_END reads its m_bContinue flag.
	/// </summary>
	private TutorialScriptParser.CommandMessage m_CommandMessage = null;

	/// <summary>
	/// Waits for CharacterGlobalInterface to finish initializing before it leaves NONE. While the
	/// state is NONE, no switch case in Execute matches and the loop only yields.
	/// </summary>
	protected override IEnumerator Callback_Setup(Hashtable args)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(
			"bgmShop", "bgm_shop",
			SoundManager.VOLUME_DEFAULT, true, false);

		// The instance must exist before Initialize, because Initialize is reached through
		// Instance.
		CharacterGlobalInterface.CreateInstance(this);

		yield return StartCoroutine(
			CharacterGlobalInterface.Instance.Initialize(this));

		// ヘルプテキスト.
		GlobalInterface.UIMenus.SetOneWordHelp(200);

		// Only now can Execute's state machine start running.
		m_eState = eState.START;
	}

	/// <summary>
	/// Loops once per frame (yield return null at the bottom). It ends when a transition is
	/// underway or requested, when the system button is pressed, when the tutorial script names
	/// another scene, or when a network result returns to the title.
	/// </summary>
	public override IEnumerator Execute(Hashtable args)
	{
		while (true)
		{
			// Once a transition is running, no state logic runs, so no view is shown or hidden
			// during the switch.
			if (SceneManager.Instance.IsTransitioning())
			{
				break;
			}

			// Outside the tutorial, menu button 3 is disabled on the top screen and enabled in any
			// sub-flow, because of the enum order checked against TOP.
			if (TutorialManager.IsTutorial() == false) 
			{
				//キャラボックスの無効切替
				GlobalInterface.UIMenus.SetEnableButton(3, (m_eState <= eState.TOP) ? false : true);
			}

			SceneManager.eScene eNext = GetTransitionScene();

			// A request for the current scene is honored only away from TOP. For example, asking
			// for this scene from the character list leaves through a transition, but the same
			// request at TOP is ignored.
			if ((eNext != SceneManager.eScene.Invalid) &&
				((eNext != SceneManager.Instance.CurrentScene) ||
					(m_eState != eState.TOP)))
			{
				// When the dance hall is closed, a notice is shown and the scene stays. After the
				// dialog closes, the loop carries on with the current state.
				if ((eNext == SceneManager.eScene.DanceHall) &&
					GlobalInterface.UIMenus.IsDanceHallClose())
				{
					yield return StartCoroutine(
						DanceHallClose()
						);
				}
				else
				{
					// The shared menu is hidden on every transition except the one to SelectStage.
					if (eNext != SceneManager.eScene.SelectStage)
					{
						GlobalInterface.UIMenus.SetOut(false);
					}

					SceneManager.Instance.RequestTransition(eNext, null);
					break;
				}
			}

			// The system button takes effect even in the middle of a sub-flow. It hides the menu
			// and ends Execute at once.
			if (GlobalInterface.UICommonTop.IsClickSystemButton())
			{
				GlobalInterface.UIMenus.SetOut(false);
				SceneManager.Instance.RequestTransition(SceneManager.eScene.System, null);
				yield break;
			}

			// One case runs per frame. Cases that yield on a coroutine hold the loop until it
			// finishes and only then change state.
			switch (m_eState)
			{
				// スタート.
				case eState.START:
				{
					CharacterGlobalInterface.CommonTopLeft.SetIn(false);
					m_eState = eState.TOP_START;
					break;
				}
				// トップ(開始).
				case eState.TOP_START:
				{
					// ヘルプテキスト.
					GlobalInterface.UIMenus.SetOneWordHelp(200);

					CharacterGlobalInterface.Character.SetIn(false);
					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER);
					CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);

					// During the tutorial, the top menu is skipped and the tutorial script decides
					// what happens next.
					if (TutorialManager.IsTutorial())
					{
						m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
					}
					else
					{
						m_eState = eState.TOP;
					}

					break;
				}
				// トップ.
				case eState.TOP:
				{
					// The buttons are checked in this order and only the first one clicked is
					// handled in a frame. Each branch hides the Character view before going to the
					// sub-flow's start state.
					if (CharacterGlobalInterface.Character.IsClickTeamEditButton())
					{
						CharacterGlobalInterface.Character.SetOut(false);
						m_eState = eState.TEAM_EDIT_START;
					}
					else if (CharacterGlobalInterface.Character.IsClickLeaderListButton())
					{
						CharacterGlobalInterface.Character.SetOut(false);
						m_eState = eState.LEADER_GROW_START;
					}
					else if (CharacterGlobalInterface.Character.IsClickCharacterListButton())
					{
						CharacterGlobalInterface.Character.SetOut(false);
						m_eState = eState.CHARACTER_LIST_START;
					}
					else if (CharacterGlobalInterface.Character.IsClickSkillComboListButton())
					{
						CharacterGlobalInterface.Character.SetOut(false);
						m_eState = eState.SKILL_COMBO_LIST_START;
					}
					else if (CharacterGlobalInterface.Character.IsClickCharacterReturnButton())
					{
						CharacterGlobalInterface.Character.SetOut(false);
						m_eState = eState.CHARACTER_RETURN_START;
					}
					else if (CharacterGlobalInterface.Character.IsClickAccessoryButton())
					{
						CharacterGlobalInterface.Character.SetOut(false);
						m_eState = eState.ACCESSORY_START;
					}
					break;
				}
				case eState.TEAM_EDIT_START:
				{
					// ヘルプテキスト.
					GlobalInterface.UIMenus.SetOneWordHelp(210);

					// The team edit view must exist before the InitializeInfo below reads
					// CharacterGlobalInterface.TeamEdit.
					yield return StartCoroutine(
						CharacterGlobalInterface.Instance.CreateTeamEdit()
						);

					{
						TeamEditor.InitializeInfo initialize = new TeamEditor.InitializeInfo();
						initialize.m_Scene = this;
						initialize.m_CommonTopLeft = CharacterGlobalInterface.CommonTopLeft;
						initialize.m_TeamEdit = CharacterGlobalInterface.TeamEdit;
						initialize.m_CharacterList = CharacterGlobalInterface.CharacterList;
						initialize.m_CharacterInformation = CharacterGlobalInterface.CharacterInformation;

						// The editor runs as a component on this GameObject and handles input
						// until IsEnd reports true.
						m_TeamEditor = gameObject.AddComponent<TeamEditor>();
						m_TeamEditor.Initialize(initialize);
					}
					m_eState = eState.TEAM_EDIT;
					break;
				}
				case eState.TEAM_EDIT:
				{
					// When the editor ends with changes, CHARA_TEAM is sent. A warning result
					// reopens the editor through TEAM_EDIT_START, and any other result goes to
					// TEAM_EDIT_END. The editor is destroyed and nulled in both cases, so
					// OnTransitionCB no longer resends the change.
					if (m_TeamEditor.IsEnd())
					{
						if (m_TeamEditor.IsChange())
						{
							SetNetworkState(NetworkManager.eAPI.CHARA_TEAM, eState.TEAM_EDIT_START, eState.TEAM_EDIT_END);
						}
						else
						{
							m_eState = eState.TEAM_EDIT_END;
						}
						GameObject.Destroy(m_TeamEditor);
						m_TeamEditor = null;
					}
					break;
				}
				case eState.TEAM_EDIT_END:
				{
					CharacterGlobalInterface.TeamEdit.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				case eState.LEADER_GROW_START:
				{
					// ヘルプテキスト.
					GlobalInterface.UIMenus.SetOneWordHelp(220);

					// Leader growth reuses the shared character list in its grow mode.
					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.LEADER_GROW);
					CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
					CharacterGlobalInterface.CharacterList.SetIn(false);
					CharacterGlobalInterface.CharacterList.SetLeaderGrowMode();

					yield return StartCoroutine(
						FirstDialog(UserDataStructures.Save.eFirst.LEADER_GROW)
						);

					// The temp grow power collects the growth spent. LEADER_GROW_DIALOG_END sends
					// CHARA_GROWTH only when it is above zero.
					UserDataManager.GetTemp().m_iGrowPower = 0;
					m_eState = eState.LEADER_GROW;
					break;
				}
				case eState.LEADER_GROW:
				{
					// The expansion button opens the box extension and remembers LEADER_GROW as
					// the state to return to.
					if (CharacterGlobalInterface.CharacterList.IsClickExpansionButton())
					{
						m_eExtensionPrevState = eState.LEADER_GROW;
						m_eState = eState.CHARACTER_BOX_EXTENSION_START;
					}
					else
					{
						UICharacterForm.SelectedInfo selected = CharacterGlobalInterface.CharacterList.GetSelected();
						if (selected != null)
						{
							m_CharacterSelected = selected;
							// A held selection opens the information screen and sets the list
							// state and subtitle to come back to. A plain selection opens the grow
							// dialog and resets the spent total to 0.
							if (selected.m_bIsHold)
							{
								CharacterGlobalInterface.CharacterList.SetOut(false);
								m_eState = eState.CHARACTER_INFORMATION_START;
								m_eNextState = eState.LEADER_GROW;
								m_eNextSubtitle = UICommonTopLeft.eSubtitle.LEADER_GROW;
							}
							else
							{
								m_eState = eState.LEADER_GROW_DIALOG_START;
								UserDataManager.GetTemp().m_iGrowPower = 0;
							}
						}
						else if (CharacterGlobalInterface.CommonTopLeft.IsClickBackButton())
						{
							m_eState = eState.LEADER_GROW_END;
						}
					}
					break;
				}
				case eState.LEADER_GROW_DIALOG_START:
				{
					// Reached again after every level-up check, so both the dialog and the
					// snapshot are rebuilt from the character's current values.
					yield return StartCoroutine(
						CharacterGlobalInterface.Instance.CreateResultCharaGrow(
							m_CharacterSelected.m_Character)
						);

					m_iLevel = m_CharacterSelected.m_Character.GetLevel();
					m_iHitPoint = m_CharacterSelected.m_Character.m_iHitPoint.Value;
					m_iAttack = m_CharacterSelected.m_Character.m_iAttack.Value;
					m_iGrowPower = UserDataManager.GetUser().m_iGrowPower;

					m_eState = eState.LEADER_GROW_DIALOG;
					break;
				}
				case eState.LEADER_GROW_DIALOG:
				{
					// IsRelease and the close check can both be true in one frame. The close
					// branch runs second and decides the state.
					if (CharacterGlobalInterface.CharaGrow.IsRelease())
					{
						UserDataManager.GetTemp().m_iCharacterID = m_CharacterSelected.m_Character.m_Character.charaID;
						// Adds the difference between the snapshot and the current user grow
						// power. For example, 500 at the snapshot and 350 now adds 150 to the temp
						// total.
						UserDataManager.GetTemp().m_iGrowPower += m_iGrowPower - UserDataManager.GetUser().m_iGrowPower;

						m_eState = eState.LEADER_GROW_LEVELUP_START;
					}
					// The close button is ignored while the grow button is still held.
					if (CharacterGlobalInterface.CharaGrow.IsClickCloseButton() &&
						!CharacterGlobalInterface.CharaGrow.IsHoldGrowButton())
					{
						CharacterGlobalInterface.CharaGrow.SetOut(false);
						m_eState = eState.LEADER_GROW_DIALOG_END;
					}
					break;
				}
				case eState.LEADER_GROW_LEVELUP_START:
				{
					// When the level is unchanged, the level-up screen is skipped and the dialog
					// reopens with a fresh snapshot. For example, level 10 before and after goes
					// straight back to LEADER_GROW_DIALOG_START.
					if (m_CharacterSelected.m_Character.GetLevel() == m_iLevel)
					{
						m_eState = eState.LEADER_GROW_DIALOG_START;
						break;
					}

					// The level-up screen compares the snapshot values against the character's
					// current stats.
					UIResultLevelup.OldValue oldvalue = new UIResultLevelup.OldValue();
					oldvalue.m_iLevel = m_iLevel;
					oldvalue.m_iHitPoint = m_iHitPoint;
					oldvalue.m_iAttack = m_iAttack;

					yield return StartCoroutine(
						CharacterGlobalInterface.Instance.CreateResultLevelup(
							m_CharacterSelected.m_Character,
							oldvalue)
						);

					m_eState = eState.LEADER_GROW_LEVELUP;
					break;
				}
				case eState.LEADER_GROW_LEVELUP:
				{
					if (CharacterGlobalInterface.ResultLevelup.IsClickOKButton())
					{
						CharacterGlobalInterface.ResultLevelup.SetOut(false);
						m_eState = eState.LEADER_GROW_LEVELUP_END;
					}
					break;
				}
				case eState.LEADER_GROW_LEVELUP_END:
				{
					// Refreshes the selected list entry so it shows the new level.
					m_CharacterSelected.m_This.Renewal(-1);

					// Loops back so the grow dialog reopens with the new values as the baseline.
					m_eState = eState.LEADER_GROW_DIALOG_START;
					break;
				}
				case eState.LEADER_GROW_DIALOG_END:
				{
					// Both outcomes of CHARA_GROWTH, warning or not, lead back to the LEADER_GROW
					// list.
					if (UserDataManager.GetTemp().m_iGrowPower > 0)
					{
						SetNetworkState(NetworkManager.eAPI.CHARA_GROWTH, eState.LEADER_GROW, eState.LEADER_GROW);
					}
					else
					{
						m_eState = eState.LEADER_GROW;
					}
					break;
				}
				case eState.LEADER_GROW_END:
				{
					CharacterGlobalInterface.CharacterList.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				case eState.CHARACTER_LIST_START:
				{
					// ヘルプテキスト.
					GlobalInterface.UIMenus.SetOneWordHelp(230);

					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER);
					CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
					CharacterGlobalInterface.CharacterList.SetIn(false);
					// The list is rebuilt for the user's selected team before it is switched into
					// plain list mode.
					CharacterGlobalInterface.CharacterList.Renewal(UserDataManager.GetUser().m_lSelectedTeamID);
					CharacterGlobalInterface.CharacterList.SetCharacterListMode();

					yield return StartCoroutine(
						FirstDialog(UserDataStructures.Save.eFirst.CHARACTER_LIST)
						);

					m_eState = eState.CHARACTER_LIST;
					break;
				}
				case eState.CHARACTER_LIST:
				{
					// Unlike the other list modes, any selection here, held or not, opens the
					// information screen.
					if (CharacterGlobalInterface.CharacterList.IsClickExpansionButton())
					{
						m_eExtensionPrevState = eState.CHARACTER_LIST;
						m_eState = eState.CHARACTER_BOX_EXTENSION_START;
					}
					else
					{
						UICharacterForm.SelectedInfo selected = CharacterGlobalInterface.CharacterList.GetSelected();
						if (selected != null)
						{
							CharacterGlobalInterface.CharacterList.SetOut(false);
							m_CharacterSelected = selected;
							m_eState = eState.CHARACTER_INFORMATION_START;
							m_eNextState = eState.CHARACTER_LIST;
							m_eNextSubtitle = UICommonTopLeft.eSubtitle.CHARACTER;
						}
						else if (CharacterGlobalInterface.CommonTopLeft.IsClickBackButton())
						{
							m_eState = eState.CHARACTER_LIST_END;
						}
					}
					break;
				}
				case eState.CHARACTER_LIST_END:
				{
					CharacterGlobalInterface.CharacterList.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				case eState.SKILL_COMBO_LIST_START:
				{
					// ヘルプテキスト.
					GlobalInterface.UIMenus.SetOneWordHelp(240);

					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.SKILL_COMBO);
					CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);

					// The combo list view is created first, then the first-visit dialog is shown
					// over it if needed.
					yield return StartCoroutine(
						CharacterGlobalInterface.Instance.CreateSkillComboList()
						);

					yield return StartCoroutine(
						FirstDialog(UserDataStructures.Save.eFirst.COMBINATION_SKILL)
						);

					m_eState = eState.SKILL_COMBO_LIST;
					break;
				}
				case eState.SKILL_COMBO_LIST:
				{
					if (CharacterGlobalInterface.CommonTopLeft.IsClickBackButton())
					{
						m_eState = eState.SKILL_COMBO_LIST_END;
					}
					break;
				}
				case eState.SKILL_COMBO_LIST_END:
				{
					CharacterGlobalInterface.SkillComboList.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				case eState.CHARACTER_RETURN_START:
				{
					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER_RETURN);
					CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
					CharacterGlobalInterface.CharacterList.SetIn(false);
					CharacterGlobalInterface.CharacterList.SetCharacterReturnMode();

					yield return StartCoroutine(
						FirstDialog(UserDataStructures.Save.eFirst.CHARACTER_RETURN)
						);

					m_eState = eState.CHARACTER_RETURN;
					break;
				}
				case eState.CHARACTER_RETURN:
				{
					if (CharacterGlobalInterface.CharacterList.IsClickExpansionButton())
					{
						m_eExtensionPrevState = eState.CHARACTER_RETURN;
						m_eState = eState.CHARACTER_BOX_EXTENSION_START;
					}
					else
					{
						UICharacterForm.SelectedInfo selected = CharacterGlobalInterface.CharacterList.GetSelected();
						if (selected != null)
						{
							m_CharacterSelected = selected;
							// Checks run in this order: a held selection opens information, then a
							// character in any team gets message 702, then a character that fails
							// IsCharacterReturnError gets message 820, and only then does the
							// return dialog open.
							if (selected.m_bIsHold)
							{
								CharacterGlobalInterface.CharacterList.SetOut(false);
								m_eState = eState.CHARACTER_INFORMATION_START;
								m_eNextState = eState.CHARACTER_RETURN;
								m_eNextSubtitle = UICommonTopLeft.eSubtitle.CHARACTER_RETURN;
							}
							else if (selected.m_Character.m_alTeamID.Count > 0)
							{
								m_iCharacterReturnErrorMessageID = 702;
								m_eState = eState.CHARACTER_RETURN_ERROR_START;
							}
							else if (UserDataManager.IsCharacterReturnError(selected.m_Character))
							{
								m_iCharacterReturnErrorMessageID = 820;
								m_eState = eState.CHARACTER_RETURN_ERROR_START;
							}
							else
							{
								m_eState = eState.CHARACTER_RETURN_CHARACTER_RETURN_START;
							}
						}
						else if (CharacterGlobalInterface.CommonTopLeft.IsClickBackButton())
						{
							m_eState = eState.CHARACTER_RETURN_END;
						}
					}
					break;
				}
				case eState.CHARACTER_RETURN_ERROR_START:
				{
					// A single-OK confirm dialog shows the message chosen in CHARACTER_RETURN.
					GlobalInterface.UIDialogConfirm.SetIn(false);
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(m_iCharacterReturnErrorMessageID));
					m_eState = eState.CHARACTER_RETURN_ERROR;
					break;
				}
				case eState.CHARACTER_RETURN_ERROR:
				{
					if (GlobalInterface.UIDialogConfirm.IsClickOKButton())
					{
						GlobalInterface.UIDialogConfirm.SetOut(false);
						m_eState = eState.CHARACTER_RETURN_ERROR_END;
					}
					break;
				}
				case eState.CHARACTER_RETURN_ERROR_END:
				{
					// After the error is dismissed, the list is polled again and the selection is
					// not kept.
					m_eState = eState.CHARACTER_RETURN;
					break;
				}
				case eState.CHARACTER_RETURN_CHARACTER_RETURN_START:
				{
					yield return StartCoroutine(
						CharacterGlobalInterface.Instance.CreateResultCharaReturn(
							m_CharacterSelected.m_Character)
						);

					m_eState = eState.CHARACTER_RETURN_CHARACTER_RETURN;
					break;
				}
				case eState.CHARACTER_RETURN_CHARACTER_RETURN:
				{
					if (CharacterGlobalInterface.CharaReturn.IsClickCloseButton())
					{
						CharacterGlobalInterface.CharaReturn.SetOut(false);
						m_eState = eState.CHARACTER_RETURN_CHARACTER_RETURN_END;
					}
					else if (CharacterGlobalInterface.CharaReturn.IsClickReturnButton())
					{
						// The character ID is put into temp data before the request is made. A
						// warning result keeps the return dialog open, and any other result moves
						// to the success message.
						UserDataManager.GetTemp().m_iCharacterID = m_CharacterSelected.m_Character.m_Character.charaID;
						SetNetworkState(NetworkManager.eAPI.CHARA_RETURN, eState.CHARACTER_RETURN_CHARACTER_RETURN, eState.CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE_START);
					}
					break;
				}
				case eState.CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE_START:
				{
					// Local removal happens only in this state, which is reached when the request
					// does not end with a warning.
					CharacterGlobalInterface.CharaReturn.SetOut(false);

					GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(701), false);

					// The character is removed from user data and from the list, and the filter is
					// applied again so the list view matches the data.
					UserDataManager.RemoveCharacter(m_CharacterSelected.m_Character);
					CharacterGlobalInterface.CharacterList.Remove(m_CharacterSelected.m_Character);
					CharacterGlobalInterface.CharacterList.SetFilter();

					m_eState = eState.CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE;
					break;
				}
				case eState.CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE:
				{
					if (GlobalInterface.UIDialogNotice.IsClickCloseButton())
					{
						m_eState = eState.CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE_END;
					}
					break;
				}
				case eState.CHARACTER_RETURN_CHARACTER_RETURN_MESSAGE_END:
				{
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.CHARACTER_RETURN_CHARACTER_RETURN_END;
					break;
				}
				// Goes back to the list without reapplying the list mode.
				case eState.CHARACTER_RETURN_CHARACTER_RETURN_END:
				{
					m_eState = eState.CHARACTER_RETURN;
					break;
				}
				case eState.CHARACTER_RETURN_END:
				{
					CharacterGlobalInterface.CharacterList.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				case eState.ACCESSORY_START:
				{
					// ヘルプテキスト.
					GlobalInterface.UIMenus.SetOneWordHelp(270);

					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.ACCESSORY);
					CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);
					// The list is rebuilt before it is shown in accessory mode.
					CharacterGlobalInterface.CharacterList.Renewal(UserDataManager.GetUser().m_lSelectedTeamID);
					CharacterGlobalInterface.CharacterList.SetIn(false);
					CharacterGlobalInterface.CharacterList.SetCharacterAccessoryMode();

					yield return StartCoroutine(
						FirstDialog(UserDataStructures.Save.eFirst.ACCESSORY)
						);

					m_eState = eState.ACCESSORY;
					break;
				}
				case eState.ACCESSORY:
				{
					if (CharacterGlobalInterface.CharacterList.IsClickExpansionButton())
					{
						m_eExtensionPrevState = eState.ACCESSORY;
						m_eState = eState.CHARACTER_BOX_EXTENSION_START;
					}
					else
					{
						UICharacterForm.SelectedInfo selected = CharacterGlobalInterface.CharacterList.GetSelected();
						if (selected != null)
						{
							m_CharacterSelected = selected;
							if (selected.m_bIsHold)
							{
								CharacterGlobalInterface.CharacterList.SetOut(false);
								m_eState = eState.CHARACTER_INFORMATION_START;
								m_eNextState = eState.ACCESSORY;
								m_eNextSubtitle = UICommonTopLeft.eSubtitle.ACCESSORY;
							}
							else
							{
								// A plain selection hides the list and opens the equip editor for
								// that character.
								CharacterGlobalInterface.CharacterList.SetOut(false);
								m_eState = eState.ACCESSORY_EQUIP_START;
							}
						}
						else if (CharacterGlobalInterface.CommonTopLeft.IsClickBackButton())
						{
							m_eState = eState.ACCESSORY_END;
						}
					}
					break;
				}
				case eState.ACCESSORY_EQUIP_START:
				{
					// ヘルプテキスト.
					GlobalInterface.UIMenus.SetOneWordHelp(210);

					{
						// Unlike team edit, no view is created here: the editor uses the existing
						// Accessory view.
						AccessoryEditor.InitializeInfo initialize = new AccessoryEditor.InitializeInfo();
						initialize.m_CommonTopLeft = CharacterGlobalInterface.CommonTopLeft;
						initialize.m_Accessory = CharacterGlobalInterface.Accessory;
						initialize.m_Character = m_CharacterSelected.m_Character;

						m_AccessoryEditor = gameObject.AddComponent<AccessoryEditor>();
						m_AccessoryEditor.Initialize(initialize);
					}
					m_eState = eState.ACCESSORY_EQUIP;
					break;
				}
				case eState.ACCESSORY_EQUIP:
				{
					// Follows the same pattern as TEAM_EDIT. With changes, CHARA_ACCESSORY_SET is
					// sent and a warning reopens the editor. The editor is always destroyed and
					// nulled.
					if (m_AccessoryEditor.IsEnd())
					{
						if (m_AccessoryEditor.IsChange())
						{
							SetNetworkState(NetworkManager.eAPI.CHARA_ACCESSORY_SET, eState.ACCESSORY_EQUIP_START, eState.ACCESSORY_EQUIP_END);
						}
						else
						{
							m_eState = eState.ACCESSORY_EQUIP_END;
						}
						GameObject.Destroy(m_AccessoryEditor);
						m_AccessoryEditor = null;
					}
					break;
				}
				case eState.ACCESSORY_EQUIP_END:
				{
					CharacterGlobalInterface.Accessory.SetOut(false);
					// Returns to ACCESSORY_START rather than ACCESSORY, because the list was
					// hidden when the editor opened and must be rebuilt and shown again.
					m_eState = eState.ACCESSORY_START;
					break;
				}
				case eState.ACCESSORY_END:
				{
					CharacterGlobalInterface.CharacterList.SetOut(false);
					m_eState = eState.TOP_START;
					break;
				}
				case eState.CHARACTER_INFORMATION_START:
				{
					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER_INFORMATION);
					CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);

					// The character data is loaded before the view slides in, so it appears
					// already filled.
					yield return StartCoroutine(
						CharacterGlobalInterface.CharacterInformation.SetCharacter(m_CharacterSelected.m_Character, false)
						);

					CharacterGlobalInterface.CharacterInformation.SetIn(false);
					m_eState = eState.CHARACTER_INFORMATION;
					break;
				}
				case eState.CHARACTER_INFORMATION:
				{
					if (CharacterGlobalInterface.CommonTopLeft.IsClickBackButton())
					{
						CharacterGlobalInterface.CharacterInformation.SetOut(false);
						m_eState = eState.CHARACTER_INFORMATION_END;
					}
					else if (CharacterGlobalInterface.CharacterInformation.IsClickSkillComboButton())
					{
						CharacterGlobalInterface.CharacterInformation.SetOut(false);
						m_eState = eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_START;
					}
					break;
				}
				case eState.CHARACTER_INFORMATION_END:
				{
					// Shows the list again and resumes the stored state directly, so the list mode
					// and first-visit dialog are not rerun.
					CharacterGlobalInterface.CharacterList.SetIn(false);
					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(m_eNextSubtitle);
					m_eState = m_eNextState;
					break;
				}
				case eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_START:
				{
					CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.SKILL_COMBO);

					yield return StartCoroutine(
						CharacterGlobalInterface.Instance.CreateCharaInfoSkillComboList(m_CharacterSelected.m_Character)
						);

					m_eState = eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST;
					break;
				}
				case eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST:
				{
					if (CharacterGlobalInterface.CommonTopLeft.IsClickBackButton())
					{
						CharacterGlobalInterface.CharaInfoSkillComboList.SetOut(false);
						m_eState = eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_END;
					}
					break;
				}
				case eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_END:
				{
					// Going back to CHARACTER_INFORMATION_START reloads the character and shows
					// the information view again.
					m_eState = eState.CHARACTER_INFORMATION_START;
					break;
				}
				case eState.CHARACTER_BOX_EXTENSION_START:
				{
					// The InitializeInfo is passed with no fields set.
					CharacterBoxExtension.InitializeInfo info = new CharacterBoxExtension.InitializeInfo();
					m_CharacterBoxExtension = gameObject.AddComponent<CharacterBoxExtension>();
					m_CharacterBoxExtension.Initialize(info);
					m_eState = eState.CHARACTER_BOX_EXTENSION;
					break;
				}
				case eState.CHARACTER_BOX_EXTENSION:
				{
					if (m_CharacterBoxExtension.IsEnd())
					{
						m_eState = eState.CHARACTER_BOX_EXTENSION_END;
					}
					break;
				}
				case eState.CHARACTER_BOX_EXTENSION_END:
				{
					GameObject.Destroy(m_CharacterBoxExtension);
					m_CharacterBoxExtension = null;
					// Resumes whichever list state opened the extension.
					m_eState = m_eExtensionPrevState;
					break;
				}
				case eState.TUTORIAL_SCRIPT_CHECK_START:
				{
					// Reads the current command. If it names another scene, the transition is
					// requested and Execute ends. Otherwise the parser advances and the team edit
					// view is created if missing.
					m_CommandList = TutorialManager.ScriptParser.GetCommandList();

					SceneManager.eScene scene = m_CommandList.GetScene();
					if ((scene != SceneManager.eScene.Invalid) &&
						(scene != SceneManager.eScene.Character))
					{
						SceneManager.Instance.RequestTransition(scene, null);
						yield break;
					}

					TutorialManager.ScriptParser.Next(true);

					if (CharacterGlobalInterface.TeamEdit == null)
					{
						yield return StartCoroutine(
							CharacterGlobalInterface.Instance.CreateTeamEdit()
							);
					}

					m_eState = eState.TUTORIAL_SCRIPT_CHECK;
					break;
				}
				case eState.TUTORIAL_SCRIPT_CHECK:
				{
					// For a team-form command, the team edit view is set up once; the IsVisible
					// check stops SetIn from repeating each frame. The state keeps polling until
					// the command list returns a message.
					if (m_CommandList.IsCommandTeamForm())
					{
						// ヘルプテキスト.
						GlobalInterface.UIMenus.SetOneWordHelp(210);

						if (CharacterGlobalInterface.TeamEdit.IsVisible() == false)
						{
							CharacterGlobalInterface.Character.SetOut(false);
							CharacterGlobalInterface.TeamEdit.SetIn(false);
							CharacterGlobalInterface.TeamEdit.SetSelectedTeam();
							CharacterGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.TEAM_EDITOR);
							CharacterGlobalInterface.CommonTopLeft.SetBackButtonEnable(true);						}
					}

					m_CommandMessage = m_CommandList.GetMessage();
					if (m_CommandMessage != null)
					{
						m_eState = eState.TUTORIAL_MESSAGE_START;
					}
					break;
				}
				case eState.TUTORIAL_SCRIPT_CHECK_END:
				{
					break;
				}
				case eState.TUTORIAL_MESSAGE_START:
				{
					// Sets the message box type, including whether skip is offered, before setting
					// the text.
					TutorialManager.UITutorials.SetMessageType(m_CommandMessage.m_eMessageType, m_CommandList.IsCommandSkip());
					TutorialManager.UITutorials.SetMessage(m_CommandMessage.GetMessage());

					// Goes to TOP_START, which sends the flow to TOP or back to the script check
					// depending on IsTutorial.
					if(m_CommandList.IsNextFinishResult()){
						m_eState = eState.TOP_START;
					}else{
						m_eState = eState.TUTORIAL_MESSAGE;
					}
					break;
				}
				case eState.TUTORIAL_MESSAGE:
				{
					// Skip advances, within one frame, past each command that is skippable and
					// names no scene. It stops at the first command that is not, then clears the
					// message box and ends the message.
					if (TutorialManager.UITutorials.IsClickSkipButton())
					{
						while (true)
						{
							m_CommandList = TutorialManager.ScriptParser.GetCommandList();
							if ((m_CommandList.IsCommandSkip()) &&
								(m_CommandList.GetScene() == SceneManager.eScene.Invalid))
							{
								TutorialManager.ScriptParser.Next(true);
							}
							else
							{
								TutorialManager.UITutorials.SetMessageType(
									UITutorials.eMessageType.NONE, false
									);
								m_eState = eState.TUTORIAL_MESSAGE_END;
								break;
							}
						}
					}

					// Clicking the background fade also ends the message.
					if (TutorialManager.UITutorials.IsClickBGFadeButton())
					{
						m_eState = eState.TUTORIAL_MESSAGE_END;
					}
					break;
				}
				case eState.TUTORIAL_MESSAGE_END:
				{
					// When m_bContinue is true the message box stays open, so the next command's
					// message follows without closing it. Either way, the script check runs again
					// for the next command.
					if (m_CommandMessage.m_bContinue == false)
					{
						TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE, false);
					}
					m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
					break;
				}
				case eState.NETWORK:
				{
					// The request is created on the first frame in this state and then polled.
					// WARNING_PREV resumes m_ePrevState, RETURN_TITLE goes to the title and ends
					// Execute, and any other result resumes m_eNextState. The request is destroyed
					// and nulled so the next network state builds a new one.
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
							SceneManager.Instance.RequestTransition(SceneManager.eScene.Title, null);
							yield break;
						default:
							m_eState = m_eNextState;
							break;
						}
						GameObject.Destroy(m_NetworkRequest);
						m_NetworkRequest = null;
					}
					break;
				}
			}
			yield return null;
		}
	}

	//=========================================================================
	//	ネットワーク
	//=========================================================================
	private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next) 
	{
		// Only records the API and the two outcome states. The request itself is created in the
		// NETWORK case on the next pass.
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	//=========================================================================
	//	UTILITY
	//=========================================================================
	private IEnumerator FirstDialog(UserDataStructures.Save.eFirst first)
	{
		// Returns at once when IsFirst reports false for this flag, or during the tutorial.
		if(UserDataManager.GetSave().IsFirst(first) == false) {
			yield break;
		}
		
		if (TutorialManager.IsTutorial())
		{
			yield break;
		}
		
		// A flag not matched below keeps both IDs at 0.
		int subtitle_id = 0;
		int contents_id = 0;
		switch (first)
		{
		case UserDataStructures.Save.eFirst.LEADER_GROW:
			subtitle_id = 8;
			contents_id = 108;
			break;
		case UserDataStructures.Save.eFirst.CHARACTER_LIST:
			subtitle_id = 9;
			contents_id = 109;
			break;
		case UserDataStructures.Save.eFirst.COMBINATION_SKILL:
			subtitle_id = 10;
			contents_id = 110;
			break;
		case UserDataStructures.Save.eFirst.CHARACTER_RETURN:
			subtitle_id = 11;
			contents_id = 111;
			break;
		case UserDataStructures.Save.eFirst.ACCESSORY:
			subtitle_id = 12;
			contents_id = 112;
			break;
		}
		
		yield return StartCoroutine(
			CharacterGlobalInterface.Instance.CreateDialogFirst(
				subtitle_id, contents_id)
		);

		while (true)
		{
			// Waits frame by frame until the dialog's OK button is clicked.
			if (CharacterGlobalInterface.DialogFirst.IsClickOKButton())
			{
				CharacterGlobalInterface.DialogFirst.SetOut(false);
				break;
			}
			yield return null;
		}

		// The flag is saved only after OK, so leaving earlier shows the dialog again next time.
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveFirstDialogData(first);
	}

	private IEnumerator DanceHallClose()
	{
		// Shows notice message 125 and waits for it to close. Execute then carries on without
		// requesting the transition.
		GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(125));
		GlobalInterface.UIDialogNotice.SetIn(false);

		while (true)
		{
			if (GlobalInterface.UIDialogNotice.IsClickCloseButton())
			{
				GlobalInterface.UIDialogNotice.SetOut(false);
				break;
			}

			yield return null;
		}
	}

	//=========================================================================
	//	オーバーライド(UISceneBase)
	//=========================================================================
	public override IEnumerator OnTransitionCB(SceneManager.eScene next)
	{
		// The base callback runs first. Then any change left in an open editor is sent and waited
		// on, and a RETURN_TITLE result overrides the next scene with Title. Execute never keeps
		// both editors alive at once, so at most one of the two requests runs.
		yield return StartCoroutine(base.OnTransitionCB(next));

		if (m_TeamEditor != null && m_TeamEditor.IsChange())
		{
			m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(
				NetworkManager.eAPI.CHARA_TEAM);
					
			while (true)
			{
				if (m_NetworkRequest.IsEnd())
				{
					NetworkRequest.eResult result = m_NetworkRequest.GetResult();

					if(result == NetworkRequest.eResult.RETURN_TITLE) {
						m_eOverrideNextScene = SceneManager.eScene.Title;
					}
					yield break;
				}
				yield return null;
			}
		}
		if (m_AccessoryEditor != null && m_AccessoryEditor.IsChange())
		{
			m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(
				NetworkManager.eAPI.CHARA_ACCESSORY_SET);
			while (true)
			{
				if (m_NetworkRequest.IsEnd())
				{
					NetworkRequest.eResult result = m_NetworkRequest.GetResult();

					if(result == NetworkRequest.eResult.RETURN_TITLE) {
						m_eOverrideNextScene = SceneManager.eScene.Title;
					}
					break;
				}
				yield return null;
			}
		}
	}

	public override IEnumerator OnDestroyCB()
	{
		// After the base teardown, sounds are stopped, the shared views are uninitialized, and the
		// box extension component is destroyed in case the scene ends while it is open.
		yield return StartCoroutine(base.OnDestroyCB());

		// SEが再生中なら停止させる
		SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();

		CharacterGlobalInterface.Instance.UnInitialize();
		GameObject.Destroy(m_CharacterBoxExtension);
	}
}
