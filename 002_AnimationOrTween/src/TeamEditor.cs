/*
 * Runs the team-editing screen as a per-frame state machine. Initialize snapshots every team's
 * leader and support IDs and starts at TEAM_EDIT_START. RunCoroutine then advances one state per
 * frame, moving between the team view, the character list, character information, its skill combo
 * list and a box extension step. Picking a character in the list rewrites the selected team's IDs,
 * the characters' team-ID lists and the team view together. Initialize must run before the
 * coroutine, because every state reads m_Initialize. IsEnd reports completion once the state is
 * NONE, and IsChange compares the snapshot with the current team list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チーム編集.
/// </summary>
public class TeamEditor : BaseMonoBehaviour
{

    /// <summary>
    /// States come in START, loop and END groups. A START state sets up a view and moves on in one
    /// pass, the plain state polls input each frame, and an END state hides the view and picks
    /// where to return. NONE is the enum's default value, so a new editor reports IsEnd true until
    /// Initialize sets TEAM_EDIT_START.
    /// </summary>
    protected enum eState
    {
        NONE = 0,

        TEAM_EDIT_START, //!< チーム編集開始
        TEAM_EDIT, //!< チーム編集

        TEAM_EDIT_CHARACTER_LIST_START, //!< チーム編集キャラ一覧開始
        TEAM_EDIT_CHARACTER_LIST, //!< チーム編集キャラ一覧
        TEAM_EDIT_CHARACTER_LIST_END, //!< チーム編集キャラ一覧終了

        TEAM_EDIT_CHARACTER_INFORMATION_START, //!< チーム編集キャラ情報開始
        TEAM_EDIT_CHARACTER_INFORMATION, //!< チーム編集キャラ情報
        TEAM_EDIT_CHARACTER_INFORMATION_END, //!< チーム編集キャラ情報終了

        TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_START, //!< チーム編集キャラ情報スキルコンボ一覧開始
        TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST, //!< チーム編集キャラ情報スキルコンボ一覧
        TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_END, //!< チーム編集キャラ情報スキルコンボ一覧終了
		
		TEAM_EDIT_CHARACTER_BOX_EXTENSION_START, //!< チーム編集ボックス拡張開始
		TEAM_EDIT_CHARACTER_BOX_EXTENSION, //!< チーム編集ボックス拡張
		TEAM_EDIT_CHARACTER_BOX_EXTENSION_END, //!< チーム編集ボックス拡張終了

		TEAM_EDIT_END, //!< チーム編集終了
	};

    /// <summary>
    /// References to the scene and the views the editor drives. RunCoroutine uses all of them
    /// without null checks, so each must be set before the coroutine runs.
    /// </summary>
    public class InitializeInfo
    {
        public SceneBase m_Scene;  //!< シーン.
        public UICommonTopLeft m_CommonTopLeft; //!< 共通.
        public UITeamEdit m_TeamEdit; //!< チーム編集.
        public UICharacterList m_CharacterList; //!< キャラ一覧.
        public UICharacterInformation m_CharacterInformation; //!< キャラ情報.
    };

    /// <summary>
    /// Copy of one team's leader ID and five support IDs, taken in Initialize as the baseline that
    /// IsChange compares against.
    /// </summary>
    public class TeamInfo
    {
        public int m_iLeaderCharacterID; //!< リーダーキャラID.
		public int[] m_aiSupportCharacterID = new int[5]; //!< サポートキャラID.
    };

	protected InitializeInfo m_Initialize; //!< 初期化情報.
    /// <summary>
    /// One entry per team; entries stay null until Initialize fills them.
    /// </summary>
    protected TeamInfo[] m_aTeam = new TeamInfo[Constant.TEAM_MAX]; //!< メンバー情報.
    protected UICharaInfoSkillComboList m_CharaInfoSkillComboList; //!< キャラ情報.
	protected CharacterBoxExtension m_CharacterBoxExtension; //!< ボックス拡張.
    /// <summary>
    /// Set when a team slot is tapped in TEAM_EDIT; the character list reads it to know which team
    /// and slot to edit.
    /// </summary>
    protected UITeamForm.SelectedInfo m_TeamSelected; //!< 選択したチーム.
    /// <summary>
    /// Last character picked in the list; the information and skill combo states show this
    /// character.
    /// </summary>
    protected UICharacterForm.SelectedInfo m_CharacterSelected; //!< 選択したキャラ.
    protected eState m_eState; //!< 状態.

    /// <summary>
    /// 終了しているかどうか.
    /// </summary>
    /// <returns>「true」で終了.</returns>
    public bool IsEnd()
    {
        return this.m_eState == eState.NONE ? true : false;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="initialize">初期化情報.</param>
    /// <returns>「true」で受け取る.</returns>
    public bool Initialize(InitializeInfo initialize)
    {
        // A null argument returns false and leaves the state unchanged.
        if (initialize == null) {
            return false;
        }

        this.m_Initialize = initialize;

        this.m_eState = eState.TEAM_EDIT_START;

        {
            UserDataStructures.Team[] aTeamList = UserDataManager.GetTeamList();

            // Assumes the stored list holds at least TEAM_MAX teams, each with five support IDs.
            // The IDs are copied as ints into new arrays, so later edits to the stored teams leave
            // this baseline as it was.
            for (int i = 0; i < Constant.TEAM_MAX; i++) {
                this.m_aTeam[i] = new TeamInfo();
                this.m_aTeam[i].m_iLeaderCharacterID = aTeamList[i].m_iLeaderCharacterID;
                for (int j = 0; j < 5; j++) {
                    this.m_aTeam[i].m_aiSupportCharacterID[j] = aTeamList[i].m_aiSupportCharacterID[j];
                }
            }
        }

        return true;
    }

    /// <summary>
    /// サブルーチン.
    /// </summary>
    /// <returns>コルーチン</returns>
    protected override IEnumerator RunCoroutine()
    {
        // Each pass handles one state and then waits a frame at the bottom of the loop, so a state
        // set here is acted on in the next pass.
        while (true) {

            // Read once per frame before the switch, so the same back-click reaches whichever
            // state is current.
            bool bBack = this.m_Initialize.m_CommonTopLeft.IsClickBackButton();

            switch (this.m_eState) {

                case eState.TEAM_EDIT_START:
                    this.m_Initialize.m_TeamEdit.SetIn(false);
                    this.m_Initialize.m_TeamEdit.SetSelectedTeam();
                    this.m_Initialize.m_CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.TEAM_EDITOR);
                    this.m_Initialize.m_CommonTopLeft.SetBackButtonEnable(true);
                    this.m_eState = eState.TEAM_EDIT;
                    break;

                case eState.TEAM_EDIT:
                    {
						// A non-null selection means a team slot was tapped. It is kept in
						// m_TeamSelected, and the list opens in team-edit mode, flagged as a
						// leader pick when the slot is LEADER.
						UITeamForm.SelectedInfo selected = this.m_Initialize.m_TeamEdit.GetSelected();
                        if (selected != null) {
							this.m_Initialize.m_TeamEdit.SetOut(false);
                            this.m_TeamSelected = selected;
                            // Waits one frame after the team view starts hiding before the list is
                            // brought in.
                            yield return null;
							this.m_Initialize.m_CharacterList.SetIn(false);
                            this.m_Initialize.m_CharacterList.SetTeamEditMode(selected.m_Character, selected.m_eIndex == UITeamForm.eIndex.LEADER ? true : false);
                            this.m_eState = eState.TEAM_EDIT_CHARACTER_LIST_START;
						} else if (bBack || this.m_Initialize.m_TeamEdit.IsClickDecisionButton()) {
							this.m_eState = eState.TEAM_EDIT_END;
                        }
                    }
                    break;

                case eState.TEAM_EDIT_CHARACTER_LIST_START:
                    this.m_Initialize.m_CharacterList.SetIn(false);
                    // The list is refreshed for the selected team ID on every entry, including the
                    // return from character information.
                    this.m_Initialize.m_CharacterList.Renewal(this.m_Initialize.m_TeamEdit.GetSelectedTeamID());
                    this.m_Initialize.m_CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER);
                    this.m_eState = eState.TEAM_EDIT_CHARACTER_LIST;
                    break;

                case eState.TEAM_EDIT_CHARACTER_LIST:
                    if (bBack) {
                        this.m_eState = eState.TEAM_EDIT_CHARACTER_LIST_END;
                    } else if (this.m_Initialize.m_CharacterList.IsClickExpansionButton()) {
						this.m_eState = eState.TEAM_EDIT_CHARACTER_BOX_EXTENSION_START;
					} else {
                        UICharacterForm.SelectedInfo characterSelected = this.m_Initialize.m_CharacterList.GetSelected();
                        if (characterSelected != null) {
                            this.m_CharacterSelected = characterSelected;
							// A held selection opens character information for that character
							// instead of changing the team.
							if (characterSelected.m_bIsHold) {
                                this.m_Initialize.m_CharacterList.SetOut(false);
                                this.m_eState = eState.TEAM_EDIT_CHARACTER_INFORMATION_START;
							} else {
								// The edit works on the selected team's data directly. A pick with
								// no character clears the tapped support slot and removes this
								// team's ID from the previous character; a pick with a character
								// places it as below.
								UserDataStructures.Team team = this.m_TeamSelected.m_Team;
								{
									// 選択チームのメンバー変更.
									if (characterSelected.m_Character != null) {
										// スワップ.
										for (int i = 0; i < team.m_aiSupportCharacterID.Length; i++) {
											// If the picked character already sits in one of this
											// team's support slots, that slot is emptied first, so
											// the character does not end up in two slots. Support
											// index i maps to form index i + 1; for example, index
											// 2 clears form slot 3.
											if (team.m_aiSupportCharacterID[i] == characterSelected.m_Character.m_Character.charaID) {
												// 空欄にします.
												team.m_aiSupportCharacterID[i] = -1;
												// 交換先キャラのチームIDを削除.
												characterSelected.m_Character.m_alTeamID.Remove(team.m_lUniqueID);
												// ビューから空欄を設定.
												this.m_TeamSelected.m_This.Remove((UITeamForm.eIndex)(i + 1));
											}
										}
										// The character previously in the tapped slot loses this
										// team's ID. Its leader flag decides whether the new
										// character takes the leader ID or the support slot at
										// form index minus one; for example, form index 3 writes
										// support index 2.
										if (this.m_TeamSelected.m_Character != null) {
											// 選択中キャラのチームIDを削除.
											this.m_TeamSelected.m_Character.m_alTeamID.Remove(team.m_lUniqueID);

											if (this.m_TeamSelected.m_Character.m_Character.leader) {
												team.m_iLeaderCharacterID = characterSelected.m_Character.m_Character.charaID;
											} else {
												team.m_aiSupportCharacterID[(int)this.m_TeamSelected.m_eIndex - 1] = characterSelected.m_Character.m_Character.charaID;
											}
										} else {
											// 選択前が空欄のとき.
											// リーダー以外の時、空いているとこに入る.
											if (this.m_TeamSelected.m_eIndex == UITeamForm.eIndex.LEADER) {
												team.m_iLeaderCharacterID = characterSelected.m_Character.m_Character.charaID;
											} else {
												team.m_aiSupportCharacterID[(int)this.m_TeamSelected.m_eIndex - 1] = characterSelected.m_Character.m_Character.charaID;
											}
										}
										// 対象のキャラにチームID追加.
										characterSelected.m_Character.m_alTeamID.Add(team.m_lUniqueID);
										// ビューに設定.
										this.m_TeamSelected.m_This.Set(this.m_TeamSelected.m_eIndex, characterSelected.m_Character);
										// Redraws the team view after the removals and the new
										// placement above are applied.
										this.m_TeamSelected.m_This.Renewal(false);
									} else {
										// 空欄.
										team.m_aiSupportCharacterID[(int)this.m_TeamSelected.m_eIndex - 1] = -1;
										// 選択前のキャラのチーム指定を解除する.
										this.m_TeamSelected.m_Character.m_alTeamID.Remove(team.m_lUniqueID);
										// ビューから空欄を設定.
										this.m_TeamSelected.m_This.Remove(this.m_TeamSelected.m_eIndex);
									}
								}
								// チーム編集のチーム更新.
								this.m_Initialize.m_TeamEdit.SetSelectedTeam(team);
								// A completed edit leaves the list and goes back to the team view
								// through the END state.
								this.m_eState = eState.TEAM_EDIT_CHARACTER_LIST_END;
							}
                        }
                    }
                    break;

                case eState.TEAM_EDIT_CHARACTER_LIST_END:
                {
                    // Runs on every exit from the list, whether it comes from back or from an
                    // edit.
                    UserDataManager.CheckMissionCharacter();
                }
                    this.m_Initialize.m_CharacterList.SetOut(false);
                    // TEAM_EDIT_START shows the team view again and restores its subtitle and back
                    // button.
                    this.m_eState = eState.TEAM_EDIT_START;
                    break;

                case eState.TEAM_EDIT_CHARACTER_INFORMATION_START:
					// Waits until the information view has loaded the character, so the view is
					// filled before SetIn shows it.
					yield return StartCoroutine(this.m_Initialize.m_CharacterInformation.SetCharacter(this.m_CharacterSelected.m_Character, false));
					this.m_Initialize.m_CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.CHARACTER_INFORMATION);
                    this.m_Initialize.m_CharacterInformation.SetIn(false);
                    this.m_eState = eState.TEAM_EDIT_CHARACTER_INFORMATION;
                    break;

                case eState.TEAM_EDIT_CHARACTER_INFORMATION:
                    if (bBack) {
                        this.m_Initialize.m_CharacterInformation.SetOut(false);
                        // Back from information returns to LIST_START, which refreshes the list
                        // and shows it again.
                        this.m_eState = eState.TEAM_EDIT_CHARACTER_LIST_START;
                    } else if (this.m_Initialize.m_CharacterInformation.IsClickSkillComboButton()) {
						this.m_Initialize.m_CharacterInformation.SetOut(false);
						this.m_eState = eState.TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_START;
					}
                    break;

				case eState.TEAM_EDIT_CHARACTER_INFORMATION_END:
					this.m_Initialize.m_CharacterInformation.SetOut(false);
					this.m_eState = eState.TEAM_EDIT_CHARACTER_LIST_START;
					break;

                case eState.TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_START:
                    this.m_Initialize.m_CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.SKILL_COMBO);
                    // The skill combo list is rebuilt as a new component each time this state is
                    // entered.
                    yield return StartCoroutine(this.CreateCharaInfoSkillComboList(this.m_CharacterSelected.m_Character));
                    this.m_eState = eState.TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST;
                    break;

                case eState.TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST:
                    if (bBack) {
						this.m_CharaInfoSkillComboList.SetOut(false);
                        this.m_eState = eState.TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_END;
                    }
                    break;

                case eState.TEAM_EDIT_CHARACTER_INFORMATION_SKILL_COMBO_LIST_END:
                    // Returning goes through INFORMATION_START, which loads the same character
                    // into the information view again.
                    this.m_eState = eState.TEAM_EDIT_CHARACTER_INFORMATION_START;
                    break;

				case eState.TEAM_EDIT_CHARACTER_BOX_EXTENSION_START:
					{
						CharacterBoxExtension.InitializeInfo info = new CharacterBoxExtension.InitializeInfo();
						// The extension runs as its own component on this object, and the next
						// state polls it through IsEnd.
						this.m_CharacterBoxExtension = gameObject.AddComponent<CharacterBoxExtension>();
						this.m_CharacterBoxExtension.Initialize(info);
						this.m_eState = eState.TEAM_EDIT_CHARACTER_BOX_EXTENSION;
					}
					break;

				case eState.TEAM_EDIT_CHARACTER_BOX_EXTENSION:
					if (this.m_CharacterBoxExtension.IsEnd()) {
						this.m_eState = eState.TEAM_EDIT_CHARACTER_BOX_EXTENSION_END;
					}
					break;

				case eState.TEAM_EDIT_CHARACTER_BOX_EXTENSION_END:
					Destroy(this.m_CharacterBoxExtension);
					this.m_CharacterBoxExtension = null;
					// Returns to the list loop rather than LIST_START, so the list is neither
					// renewed nor shown again.
					this.m_eState = eState.TEAM_EDIT_CHARACTER_LIST;
					break;

                case eState.TEAM_EDIT_END:
                    // NONE makes IsEnd return true. The loop keeps running, but no case matches
                    // NONE, so each later pass only waits a frame.
                    this.m_eState = eState.NONE;
                    break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// チームが変更されているかどうか.
    /// </summary>
    /// <returns>「true」で変更.</returns>
    public bool IsChange()
    {
		// The shared temporary list is cleared and refilled on every call, so it holds only the
		// teams that differ at the time of this call.
		List<UserDataStructures.Team> aTeam = UserDataManager.GetTemp().m_aTeamList;
		UserDataStructures.Team[] aTeamList = UserDataManager.GetTeamList();

        aTeam.Clear();

        for (int i = 0; i < Constant.TEAM_MAX; i++) {
            bool bChange = false;

            // A team counts as changed when its leader or any of its five support IDs differs from
            // the snapshot. The support loop is skipped once the leader already differs.
            if (this.m_aTeam[i].m_iLeaderCharacterID != aTeamList[i].m_iLeaderCharacterID) {
                bChange = true;
            }
            if (!bChange) {
                for (int j = 0; j < 5; j++) {
					if (this.m_aTeam[i].m_aiSupportCharacterID[j] != aTeamList[i].m_aiSupportCharacterID[j]) {
                        bChange = true;
                        break;
                    }
                }
            }

            if (bChange) {
				// The current stored team is added, not the snapshot.
				aTeam.Add(aTeamList[i]);
            }
        }

        return aTeam.Count > 0 ? true : false;
    }

	/// <summary>
	/// キャラ情報生成.
	/// </summary>
	/// <param name="character">キャラ.</param>
	private IEnumerator CreateCharaInfoSkillComboList(UserDataStructures.Character character)
    {
        // Replaces any previous skill combo list with a new component on the scene's game object.
        Destroy(this.m_CharaInfoSkillComboList);
        this.m_CharaInfoSkillComboList = m_Initialize.m_Scene.gameObject.AddComponent<UICharaInfoSkillComboList>();
        // Initialization and character setup each finish before the next step begins, and one
        // extra frame passes before the list is shown.
        yield return StartCoroutine(this.m_CharaInfoSkillComboList.Initialize(null));
        yield return StartCoroutine(this.m_CharaInfoSkillComboList.SetCharacter(character));
        yield return null;
        this.m_CharaInfoSkillComboList.SetIn(false);
    }

	/// <summary>
    /// 後始末.
    /// </summary>
    private void OnDestroy()
    {
		// Removes the helper components this editor may have created, so they do not outlive it.
		Destroy(this.m_CharacterBoxExtension);
        Destroy(this.m_CharaInfoSkillComboList);
    }
};
