/*
 * Runs the battle result screen as a state machine that advances once per frame. Setup clears the
 * pending post-character list, starts the result music and waits for BattleResultGlobalInterface
 * to initialize. Execute then switches on m_eState until a scene transition begins or a state ends
 * it. TOP polls the result panel and branches into sub-flows for rank up, level up, new or
 * returned characters, the step display, dialogs and the tutorial script, and each sub-flow ends
 * back in TOP or in TOP_END. TOP_END commits dance hall step and rate and may post queued
 * characters over the network, and END updates counters and missions before requesting the next
 * scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The scene system drives the Setup, Execute and OnDestroyCB overrides. m_NetworkRequest and
/// m_eAPI, used by the NETWORK state, are inherited from SceneBase.
/// </summary>
public class BattleResultScene : SceneBase
{
	//==============================================================================
	// 変数定義.
	//==============================================================================
	private eState					m_eState;
	/// <summary>
	/// Set together by SetNetworkState. NETWORK resumes at m_ePrevState when the request answers
	/// WARNING_PREV, and at m_eNextState on any other result except RETURN_TITLE.
	/// </summary>
	private eState					m_ePrevState;
	private eState					m_eNextState;
	/// <summary>
	/// Stays null until the first TUTORIAL_SCRIPT_CHECK_START runs. TOP relies on that null so it
	/// enters the tutorial script check only once per scene.
	/// </summary>
	private TutorialScriptParser.CommandList	m_CommandList;
	/// <summary>
	/// Set in TUTORIAL_SCRIPT_CHECK and read by the tutorial message states that follow it.
	/// </summary>
	private TutorialScriptParser.CommandMessage	m_CommandMessage;
  /// <summary>
  /// Set in TOP when AddCharacter reports ERROR_LIMIT, and never cleared in this class. Once the
  /// result panel ends, it routes the flow to the slot-limit dialog.
  /// </summary>
  private bool m_bCharaLimit;
  /// <summary>
  /// Set in TOP when the pending character cannot be returned. It is tested before m_bCharaLimit,
  /// so if both flags are set only the return error dialog is shown.
  /// </summary>
  private bool m_bCharaReturnError;
  //==============================================================================
	// 関数定義.
	//==============================================================================
  public enum eState
  {
    /// <summary>
    /// Several states advance with m_eState++, so each group must keep this order. For example
    /// RANK_UP_START becomes RANK_UP, then RANK_UP_WAIT, then RANK_UP_END. CHARACTER_WAIT++ lands
    /// on CHARACTER_START and RETURN_WAIT++ on RETURN_START. Inserting a member inside a group
    /// would change where those increments land.
    /// </summary>
    NONE = 0,
    START,

    TOP_START,
    TOP,
    TOP_END,

    RANK_UP_START,
    RANK_UP,
    RANK_UP_WAIT,
    RANK_UP_END,

    LEVEL_UP_START,
    LEVEL_UP,
    LEVEL_UP_WAIT,
    LEVEL_UP_END,

    CHARACTER_WAIT,
    CHARACTER_START,
    CHARACTER,

    CHARACTER_SCROLL_START,
    CHARACTER_SCROLL,
    CHARACTER_END,

    CHARACTER_INFORMATION_SKILL_COMBO_LIST_START,
    CHARACTER_INFORMATION_SKILL_COMBO_LIST,
    CHARACTER_INFORMATION_SKILL_COMBO_LIST_END,

    RETURN_WAIT,
    RETURN_START,
    RETURN,
    RETURN_LEVEL_UP,
    RETURN_SKILL_LEVEL_UP,
    RETURN_SCROLL,
    RETURN_END,

    CHARACTER_LIMIT_MESSAGE_START,
    CHARACTER_LIMIT_MESSAGE,
    CHARACTER_LIMIT_MESSAGE_END,

    CHARACTER_RETURN_ERROR_MESSAGE_START,
    CHARACTER_RETURN_ERROR_MESSAGE,
    CHARACTER_RETURN_ERROR_MESSAGE_END,

    /// <summary>
    /// STEP_START++ reaches STEP, STEP++ reaches STEP_WAIT and STEP_WAIT++ reaches STEP_END. The
    /// increments follow this declaration order, not the order of the cases in Execute.
    /// </summary>
    STEP_START,
    STEP,
    STEP_WAIT,
    STEP_END,

    ADVICE_START,
    ADVICE,
    ADVICE_END,

    TUTORIAL_SCRIPT_CHECK_START,
    TUTORIAL_SCRIPT_CHECK,
    TUTORIAL_SCRIPT_CHECK_END,
    
    TUTORIAL_MESSAGE_START,
    TUTORIAL_MESSAGE,
    TUTORIAL_MESSAGE_END,

    NETWORK,

    END,


  }

  /// <summary>
  /// Prepares the scene before Execute runs. The post-character list must be cleared first because
  /// TOP_END sends PRESENT_CHARA whenever that list is non-empty, so stale entries would otherwise
  /// be posted.
  /// </summary>
  public override IEnumerator Setup(Hashtable args)
  {
    UserDataManager.GetTemp().m_aPostCharacterList.Clear();

    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgmResult", "bgm_result");

    // The global interface is created and fully initialized before any state touches Result,
    // ResultChara or the other panels it exposes.
    BattleResultGlobalInterface.CreateInstance(this);

    yield return StartCoroutine(BattleResultGlobalInterface.Instance.Initialize(this));

    m_eState = eState.START;

    // The next button stays disabled until TOP, or one of the dialog END states, has shown
    // everything and enables it.
    BattleResultGlobalInterface.Result.SetEnableNextButton(false);
  }

  /// <summary>
  /// Each pass of the loop runs one state and then yields a frame at the bottom. A state that
  /// starts a nested coroutine waits for it within the same pass. The loop ends when SceneManager
  /// reports a transition in progress, or when a state requests a scene and issues yield break.
  /// </summary>
  public override IEnumerator Execute(Hashtable args)
  { 
    while (true)
    {
      // Checked first, so no state logic runs once another scene has been requested.
      if(SceneManager.Instance.IsTransitioning() == true)
      {
        break;
      }

      switch (m_eState)
      {
        // START and TOP_START each pass through in one frame. START becomes TOP_START on frame
        // one, TOP_START becomes TOP on frame two, and TOP first runs on frame three.
        case eState.START:
          {
            m_eState = eState.TOP_START;
          }
          break;


        case eState.TOP_START:
          {
            m_eState = eState.TOP;
          }
          break;

        // The central state, polled every frame while the result panel animates. The checks below
        // run in sequence and each may assign m_eState, so a later check overwrites an earlier one
        // in the same frame. For example, when both IsRankUp and LevelUpCharacterData are set, the
        // frame ends in LEVEL_UP_START.
        case eState.TOP:
          {
           

            // ボタンクリックされたら更新を飛ばす.
            if (BattleResultGlobalInterface.Result.IsClickBGFadeButton() == true)
            {
              // Once set, skip stays on until the rank-up or level-up END state clears it, so Skip
              // is called on every TOP frame until then.
              BattleResultGlobalInterface.Result.SetSkip(true);
            }


            // ボタンクリック更新を飛ばす.
            if(BattleResultGlobalInterface.Result.IsSkip() == true)
            {
              BattleResultGlobalInterface.Result.Skip();
            }


            // ランクアップ.
            if (BattleResultGlobalInterface.Result.IsRankUp() == true)
            {
              m_eState = eState.RANK_UP_START;
            }

            // レベルアップのキャラ.
            if (BattleResultGlobalInterface.Result.LevelUpCharacterData() != null)
            {
              m_eState = eState.LEVEL_UP_START;
            }

            // クリアする仲間.
            if(BattleResultGlobalInterface.Result.getCharacterData() != null)
            {
              // A character is pending on the result panel, and AddCharacter's outcome chooses
              // among three flows. Hitting the slot limit, or a character that cannot be returned,
              // leads to the plain character display. SUCCESS leads to the new-character display,
              // and any other result leads to the return screen.
              BattleResultUIResult result = BattleResultGlobalInterface.Result;

              UserDataManager.eAddCharacterResult add_result = UserDataManager.eAddCharacterResult.SUCCESS;
              add_result = UserDataManager.AddCharacter(result.getCharacterData().m_Character);

              if (add_result == UserDataManager.eAddCharacterResult.ERROR_LIMIT)
              {
                m_bCharaLimit = true;
              }

              if (false == UserDataManager.IsCharacterReturnEnable(BattleResultGlobalInterface.Result.getCharacterData().m_Character.m_Character.charaID))
              {
                m_bCharaReturnError = true;
              }

              // キャラMAX返却.
              if (add_result == UserDataManager.eAddCharacterResult.ERROR_LIMIT || 
                  false == UserDataManager.IsCharacterReturnEnable(BattleResultGlobalInterface.Result.getCharacterData().m_Character.m_Character.charaID))
              {
                // An already-owned character skips the display: Result.Next advances the panel and
                // the list scroll follows. This break leaves the switch at once, so the 0.8 second
                // timer and the step and end checks below do not run this frame.
                int iCharaID = BattleResultGlobalInterface.Result.getCharacterData().m_Character.m_Character.charaID;
                if (UserDataManager.IsCharacterAlreadyGet(iCharaID) == true)
                {
                  BattleResultGlobalInterface.Result.Next();

                  m_eState = eState.CHARACTER_SCROLL_START;

                  break;
                }

                // Otherwise the character is logged and shown with its skill list button hidden.
                // CHARACTER_WAIT then holds until the timer started below runs out.
                UserDataManager.AddCharacterLog(iCharaID);

                yield return StartCoroutine(BattleResultGlobalInterface.ResultChara.SetCharacter(result.getCharacterData().m_Character, true));

                BattleResultGlobalInterface.ResultChara.SkillListButtonSetActive(false);

                m_eState = eState.CHARACTER_WAIT;
              }

              // 仲間入手or進化.
              else if (add_result == UserDataManager.eAddCharacterResult.SUCCESS)
              {
                // Queued as NEW for the PRESENT_CHARA request made in TOP_END. This happens before
                // the already-owned check, so the character is queued on both paths.
                AddPostCharacter(BattleResultGlobalInterface.Result.getCharacterData().m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.NEW);

                int iCharaID = BattleResultGlobalInterface.Result.getCharacterData().m_Character.m_Character.charaID;
                if (UserDataManager.IsCharacterAlreadyGet(iCharaID) == true)
                {
                  m_eState = eState.CHARACTER_SCROLL_START;
                  BattleResultGlobalInterface.Result.Next();
                  break;
                }

                UserDataManager.AddCharacterLog(iCharaID);

                yield return StartCoroutine(BattleResultGlobalInterface.ResultChara.SetCharacter(result.getCharacterData().m_Character, true));

                // Unlike the limit path, the skill list button is shown, so the CHARACTER state
                // can open the skill combo list.
                BattleResultGlobalInterface.ResultChara.SkillListButtonSetActive(true);

                m_eState = eState.CHARACTER_WAIT;
              }

              // 返却.
              else
              {
                // キャラ返却.
                UserDataStructures.Character character = UserDataManager.GetCharacter(result.getCharacterData().m_Character.m_Character.charaID);

                yield return StartCoroutine(BattleResultGlobalInterface.ResultReturn.SetCharacter(character));

                m_eState = eState.RETURN_WAIT;
              }

							// Starts the 0.8 second timer that CHARACTER_WAIT and RETURN_WAIT poll
							// with IsWaitForTime before sliding their panel in.
							Utility.WaitForTime( 0.8f);
            }

            // TAP進行.
            if (BattleResultGlobalInterface.Result.GetStepState() != BattleResultUIResult.eStep.NONE)
            {
              m_eState = eState.STEP_START;
            }

            // BGフェード
            if (BattleResultGlobalInterface.Result.IsEnd() == true)
            {
              // チュートリアルシーン終了.
              if (TutorialManager.IsTutorial() == true && m_CommandList == null)
              {
                m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
              }

              // 仲間リターン不可.
              else if (m_bCharaReturnError)
              {
                m_eState = eState.CHARACTER_RETURN_ERROR_MESSAGE_START;
              }

              // 仲間スロットリミット達した.
              else if (m_bCharaLimit)
              {
                m_eState = eState.CHARACTER_LIMIT_MESSAGE_START;
              }

              // 解析アドバイス.
              else if (BattleResultGlobalInterface.Result.IsAdvice() == true)
              {
                m_eState = eState.ADVICE_START;
              }

              // 全見せ終了.
              else
              {
                // Each path into TOP_END enables the next button and removes the log first; the
                // three dialog END states repeat these two calls.
                BattleResultGlobalInterface.Result.SetEnableNextButton(true);

                BattleResultGlobalInterface.Result.RemoveLog();

                m_eState = eState.TOP_END;
              }
            }
          }
          break;



        // Waits for the next button. For the two dance hall battle types, step and rate are copied
        // from the battle result to the user before moving on; STEP_START may already have copied
        // the same values.
        case eState.TOP_END:
          {
            // 次へ.
            if (BattleResultGlobalInterface.Result.IsClickNextButton() == true)
            {
              {
                // ステップ、レートの保存.
                UserDataStructures.User user = UserDataManager.GetUser();
                UserDataStructures.BattleResult bresult = UserDataManager.GetBattleResult();

                if (UserDataManager.GetTransition().m_eBattleType == Constant.eBattleType.DANCE_HALL)
                {
                  user.m_iDanceHallStep = bresult.m_User.m_iDanceHallStep;
                  user.m_iDanceHallRate = bresult.m_User.m_iDanceHallRate;
                }
                else if (UserDataManager.GetTransition().m_eBattleType == Constant.eBattleType.EVENT_DANCE_HALL)
                {
                  user.m_iEventDanceHallStep = bresult.m_User.m_iEventDanceHallStep;
                  user.m_iEventDanceHallRate = bresult.m_User.m_iEventDanceHallRate;
                }
              }

              // チュートリアル.
              if(TutorialManager.IsTutorial() == true)
              {
                // In the tutorial the flow goes straight to END, so any queued post characters are
                // not sent from this scene.
                m_eState = eState.END;
              }
              // ポストキャラチェックをします.
              else if(UserDataManager.GetTemp().m_aPostCharacterList.Count > 0)
              {
                // Characters queued during this scene are posted through NETWORK. A WARNING_PREV
                // answer brings the flow back to TOP_END to wait for another click, and any other
                // answer except RETURN_TITLE moves on to END.
                SetNetworkState(NetworkManager.eAPI.PRESENT_CHARA, eState.TOP_END, eState.END);
              }
              // ポストキャラチェックせず次へいく.
              else
              {
                m_eState = eState.END;
              }
            }
          }
          break;

        case eState.RANK_UP_START:
          {
            // Waits for the rank-up panel to be built before changing any user values.
            yield return StartCoroutine(BattleResultGlobalInterface.Instance.CreateRankup());

            //ここでアップ後のパラメーターを維持する為に現在のユーザー情報を更新する
            UserDataManager.GetUser().SetExperience(UserDataManager.GetBattleResult().m_User.GetExperience());
            // Stamina is refilled to its current max.
            UserDataManager.GetUser().m_iStamina = UserDataManager.GetUser().m_iStaminaMax;

            // RANK_UP_START++ is RANK_UP.
            m_eState++;
          }
          break;

        case eState.RANK_UP:
          {
            // After OK, a 0.5 second timer gives the panel time to slide out, and RANK_UP_WAIT
            // polls that timer.
            if (BattleResultGlobalInterface.ResultRankup.IsClickOKButton() == true)
            {
              BattleResultGlobalInterface.ResultRankup.SetOut(false);

              Utility.WaitForTime(0.5f);

              m_eState++;
            }
          }
          break;

        case eState.RANK_UP_WAIT:
          {
            // While the timer runs, this break only leaves the switch, so the same state is polled
            // again next frame.
            if (Utility.IsWaitForTime())
            {
              break;
            }

            // Advances the result panel past the rank up before the flow returns to TOP.
            BattleResultGlobalInterface.Result.Next();

            m_eState++;
          }
          break;

        case eState.RANK_UP_END:
          {
            // Clearing skip here stops TOP from calling Skip every frame once the rank up has been
            // dismissed.
            BattleResultGlobalInterface.Result.SetSkip(false);

            m_eState = eState.TOP;
          }
          break;


        case eState.LEVEL_UP_START:
          {
            
            // レベルアップ表示前の情報
            UIResultLevelup.OldValue oldvalue = new UIResultLevelup.OldValue();

            // レベルアップ表示前のデータを保存しておく
            UserDataStructures.Character CharaBefore = BattleResultGlobalInterface.Result.LevelUpCharacterData();
            // Level, HP and attack are captured before anything is updated, so the level-up panel
            // gets the values from before the battle as its old side.
            oldvalue.m_iLevel     = CharaBefore.GetLevel();
            oldvalue.m_iHitPoint  = CharaBefore.m_iHitPoint.Value;
            oldvalue.m_iAttack    = CharaBefore.m_iAttack.Value;


            // 最新情報を取得
            UserDataStructures.Character CharaAfter = UserDataManager.GetBattleResult().m_Character;
            {
              // レベルアップ直前のアクセサリをセットする
              UserDataStructures.Accessory acc = CharaBefore.GetAccessory();
              if (null != acc)
              {
                // The post-battle character takes the accessory ID the character had before, so
                // both sides carry the same accessory.
                CharaAfter.SetAccessory( acc.m_Accessory.AccessoryID);
              }
            }

            yield return StartCoroutine(BattleResultGlobalInterface.Instance.CreateLevelup(CharaAfter, oldvalue));
          }

          {
            // Runs after the panel coroutine finishes. A null battle character, null master data
            // or an unknown ID skips the update, and otherwise the stored character's experience
            // becomes the post-battle total.
            UserDataStructures.Character CharaAfter = UserDataManager.GetBattleResult().m_Character;
            if (null != CharaAfter && null != CharaAfter.m_Character )
            {
              // バトル後のユーザーデータを取得
              if (null != UserDataManager.GetCharacter(CharaAfter.m_Character.charaID))
              {
                // タッチ入力無効中にデータ不整合を起こさぬようあらかじめ更新しておく
                UserDataStructures.Character CharaBefore = UserDataManager.GetCharacter(CharaAfter.m_Character.charaID);
                CharaBefore.SetExperience(CharaAfter.m_iExperienceTotal);
              }
            }
          }

          // This increment sits outside both blocks, so LEVEL_UP follows whether or not the
          // experience update happened.
          m_eState++;
          break;

        case eState.LEVEL_UP:
          {
            // Same OK, slide-out and 0.5 second timer pattern as RANK_UP.
            if (BattleResultGlobalInterface.ResultLevelup.IsClickOKButton() == true)
            {
              BattleResultGlobalInterface.ResultLevelup.SetOut(false);

              Utility.WaitForTime(0.5f);

              m_eState++;
            }
          }
          break;

        case eState.LEVEL_UP_WAIT:
          {
            if (Utility.IsWaitForTime())
            {
              break;
            }

            BattleResultGlobalInterface.Result.Next();

            m_eState++;
          }
          break;

        case eState.LEVEL_UP_END:
          {
            // Mirrors RANK_UP_END: skip is cleared and TOP resumes.
            BattleResultGlobalInterface.Result.SetSkip(false);

            m_eState = eState.TOP;
          }
          break;

        case eState.CHARACTER_WAIT:
          {
            // Holds until the 0.8 second timer set in TOP has run out; CHARACTER_WAIT++ is
            // CHARACTER_START.
            if (Utility.IsWaitForTime())
            {
              break;
            }

            m_eState++;
          }
          break;

        case eState.CHARACTER_START:
          {
            // Slides the character panel in, hides the result panel with alpha 0 and slides the
            // top-left bar out. The skill combo list's END state also comes back here to restore
            // this layout.
            BattleResultGlobalInterface.ResultChara.SetIn(false);
            BattleResultGlobalInterface.Result.SetAlpha(0.0f);
            BattleResultGlobalInterface.TopLeft.SetOut(false);

            m_eState = eState.CHARACTER;
          }
          break;

        case eState.CHARACTER:
          {
            if(BattleResultGlobalInterface.ResultChara.IsClickCloseButton() == true)
            {
              // Close undoes those three changes and advances the result panel.
              BattleResultGlobalInterface.ResultChara.SetOut(false);
              BattleResultGlobalInterface.Result.SetAlpha(1.0f);
              BattleResultGlobalInterface.TopLeft.SetIn(false);

              BattleResultGlobalInterface.Result.Next();

              m_eState = eState.CHARACTER_SCROLL_START;

            }

            // Both buttons are checked in the same frame. If both report a click, this check runs
            // last and its state wins.
            if(BattleResultGlobalInterface.ResultChara.IsClickSkillComboButton() == true)
            {
              BattleResultGlobalInterface.ResultChara.SetOut(false);
              m_eState = eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_START;
            }
          }
          break;

        case eState.CHARACTER_SCROLL_START:
          {
            // 仲間カードリスト更新たある.
             if(BattleResultGlobalInterface.Result.IsScrollCharacter() == true)
             {
              Utility.WaitForTime(0.5f);

              m_eState = eState.CHARACTER_SCROLL;
            }
            // 仲間カードリスト更新なし.
            else
            {
              m_eState = eState.CHARACTER_END;
            }
          }
          break;

        case eState.CHARACTER_SCROLL:
          {
            if(Utility.IsWaitForTime() == true)
            {
              break;
            }
            
            m_eState = eState.CHARACTER_END;

            // Next runs only after the timer ends. Both ways into the scroll already called Next
            // once, so a scrolled character advances the panel twice in total.
            BattleResultGlobalInterface.Result.Next();
          }
          break;

        case eState.CHARACTER_END:
          {
            m_eState = eState.TOP;
          }
          break;

        case eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_START:
          {
            // The top-left bar comes back with a back button and the SKILL_COMBO subtitle, then
            // the state waits for the skill combo list of the current result character to be
            // built.
            BattleResultGlobalInterface.TopLeft.SetIn(false);
            BattleResultGlobalInterface.TopLeft.SetBackButtonEnable(true);
            BattleResultGlobalInterface.TopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.SKILL_COMBO);

            yield return StartCoroutine(BattleResultGlobalInterface.Instance.CreateCharaInfoSkillComboList(BattleResultGlobalInterface.Result.getCharacterData().m_Character));

            m_eState = eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST;
          }
          break;

        case eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST:
          {
            // Back closes the list. The END state then restores the RESULT subtitle, hides the bar
            // and returns to CHARACTER_START to show the character panel again.
            if( BattleResultGlobalInterface.TopLeft.IsClickBackButton() == true )
            {
              BattleResultGlobalInterface.CharaInfoSkillComboList.SetOut(false);
              m_eState = eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_END;
            }
          }
          break;

        case eState.CHARACTER_INFORMATION_SKILL_COMBO_LIST_END:
          {
            BattleResultGlobalInterface.TopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.RESULT);
            BattleResultGlobalInterface.TopLeft.SetOut(false);

            m_eState = eState.CHARACTER_START;
          }
          break;
        

        case eState.RETURN_WAIT:
          {
            // Same 0.8 second timer check as CHARACTER_WAIT; RETURN_WAIT++ is RETURN_START.
            if (Utility.IsWaitForTime())
            {
              break;
            }

            m_eState++;
          }
          break;

        case eState.RETURN_START:
          {
            // Slides the return panel in; RETURN_START++ is RETURN.
            BattleResultGlobalInterface.ResultReturn.SetIn(false);

            m_eState++;
          }
          break;

        case eState.RETURN:
          {
            // スキルパワーupを選択.
            if (BattleResultGlobalInterface.ResultReturn.IsClickGrowPowerButton() == true)
            {
              AddPostCharacter(BattleResultGlobalInterface.Result.getCharacterData().m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);

              BattleResultGlobalInterface.ResultReturn.SelectPower();
              BattleResultGlobalInterface.ResultReturn.SetOut(false);

              BattleResultGlobalInterface.Result.Next();

              // 仲間カードリスト更新たある.
              if (BattleResultGlobalInterface.Result.IsScrollCharacter() == true)
              {
                Utility.WaitForTime(0.5f);

                m_eState = eState.RETURN_SCROLL;
              }
              // 仲間カードリスト更新なし.
              else
              {
                m_eState = eState.RETURN_END;
              }
            }

            // 試練選択
            if (BattleResultGlobalInterface.ResultReturn.IsClickLevelupButton() == true)
            {
              // Registered as LEVEL_UP whether the trial succeeds or fails.
              AddPostCharacter(BattleResultGlobalInterface.Result.getCharacterData().m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);

              BattleResultGlobalInterface.ResultReturn.SetOut(false);

              // 試練成功.
              if( BattleResultGlobalInterface.ResultReturn.IsLevelup() == true )
              {
                // The result character takes the stored character's accessory. Old level, attack
                // and HP are read from the stored character before SelectExprience runs, and the
                // level-up panel is then built from that stored character.
                UserDataStructures.Character character = BattleResultGlobalInterface.Result.getCharacterData().m_Character;
                UserDataStructures.Character CharaData = UserDataManager.GetCharacter( character.m_Character.charaID );
                //アクセサリをセットする
                UserDataStructures.Accessory acc = CharaData.GetAccessory();
                if (null != acc)
                {
                  character.SetAccessory(acc.m_Accessory.AccessoryID);
                }
                UIResultLevelup.OldValue oldvalue = new UIResultLevelup.OldValue();
                oldvalue.m_iAttack    = CharaData.m_iAttack.Value;
                oldvalue.m_iHitPoint  = CharaData.m_iHitPoint.Value;
                oldvalue.m_iLevel     = CharaData.GetLevel();
                BattleResultGlobalInterface.ResultReturn.SelectExprience();

                yield return StartCoroutine(BattleResultGlobalInterface.Instance.CreateLevelup(CharaData, oldvalue));

                m_eState = eState.RETURN_LEVEL_UP;
              }
              // 試練失敗.
              else
              {
                // A failed trial still calls SelectExprience, then advances the panel the same way
                // the other choices do.
                BattleResultGlobalInterface.ResultReturn.SelectExprience();
                
                BattleResultGlobalInterface.Result.Next();

                // 仲間カードリスト更新.
                if (BattleResultGlobalInterface.Result.IsScrollCharacter() == true)
                {
                  Utility.WaitForTime(0.5f);

                  m_eState = eState.RETURN_SCROLL;
                }
                // ユーザー情報スクロール終了.
                else
                {
                  m_eState = eState.RETURN_END;
                }
              }
            }

            // スキルBerryupを選択.
            if (BattleResultGlobalInterface.ResultReturn.IsClickBerryButton() == true)
            {
              AddPostCharacter(BattleResultGlobalInterface.Result.getCharacterData().m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.RETURN);

               BattleResultGlobalInterface.ResultReturn.SelectBerry();
              BattleResultGlobalInterface.ResultReturn.SetOut(false);

              BattleResultGlobalInterface.Result.Next();

              // 仲間カードリスト更新たある.
              if (BattleResultGlobalInterface.Result.IsScrollCharacter() == true)
              {
                Utility.WaitForTime(0.5f);

                m_eState = eState.RETURN_SCROLL;
              }
              // 仲間カードリスト更新なし.
              else
              {
                m_eState = eState.RETURN_END;
              }
            }

            // スキル試練選択
            if (BattleResultGlobalInterface.ResultReturn.IsClickSkillupButton() == true)
            {

              AddPostCharacter(BattleResultGlobalInterface.Result.getCharacterData().m_lPresentID, UserDataStructures.Present.PostCharacterInfo.eGetType.LEVEL_UP);
              BattleResultGlobalInterface.ResultReturn.SetOut(false);

              // 試練成功.
              if( BattleResultGlobalInterface.ResultReturn.IsLevelup() == true )
              {
                UserDataStructures.Character character = BattleResultGlobalInterface.Result.getCharacterData().m_Character;
                UserDataStructures.Character CharaData = UserDataManager.GetCharacter( character.m_Character.charaID );
                // The skill level-up panel only takes the old level.
                UIResultSkillLevelup.OldValue oldvalue = new UIResultSkillLevelup.OldValue();
                oldvalue.m_iLevel     = CharaData.GetLevel();

                BattleResultGlobalInterface.ResultReturn.SelectExprience();

                yield return StartCoroutine(BattleResultGlobalInterface.Instance.CreateSkillLevelup(CharaData, oldvalue));

                m_eState = eState.RETURN_SKILL_LEVEL_UP;
              }
              // 試練失敗.
              else
              {
                BattleResultGlobalInterface.ResultReturn.SelectExprience();
                BattleResultGlobalInterface.Result.Next();

                // 仲間カードリスト更新.
                if (BattleResultGlobalInterface.Result.IsScrollCharacter() == true)
                {
                  Utility.WaitForTime(0.5f);

                  m_eState = eState.RETURN_SCROLL;
                }
                // ユーザー情報スクロール終了.
                else
                {
                  m_eState = eState.RETURN_END;
                }
              }
            }
          }
          break;

        case eState.RETURN_LEVEL_UP:
          {
            // Dismissing the level-up panel advances the result panel, then chooses scroll or end
            // exactly as RETURN does.
            if(BattleResultGlobalInterface.ResultLevelup.IsClickOKButton() == true)
            {
              BattleResultGlobalInterface.ResultLevelup.SetOut(false);
              BattleResultGlobalInterface.Result.Next();

              // 仲間カードリスト更新.
              if (BattleResultGlobalInterface.Result.IsScrollCharacter() == true)
              {
                Utility.WaitForTime(0.5f);

                m_eState = eState.RETURN_SCROLL;
              }
              // ユーザー情報スクロール終了.
              else
              {
                m_eState = eState.RETURN_END;
              }
            }
          }
          break;

        case eState.RETURN_SKILL_LEVEL_UP:
          {
            if( BattleResultGlobalInterface.ResultSkillLevelup.IsClickOKButton() == true )
            {
              // Same handling as RETURN_LEVEL_UP, but for the skill level-up panel.
              BattleResultGlobalInterface.ResultSkillLevelup.SetOut(false);
              BattleResultGlobalInterface.Result.Next();

              // 仲間カードリスト更新.
              if (BattleResultGlobalInterface.Result.IsScrollCharacter() == true)
              {
                Utility.WaitForTime(0.5f);

                m_eState = eState.RETURN_SCROLL;
              }
              // ユーザー情報スクロール終了.
              else
              {
                m_eState = eState.RETURN_END;
              }
            }
          }
          break;

        case eState.RETURN_SCROLL:
          {
            // Same timer-then-Next pattern as CHARACTER_SCROLL.
            if (Utility.IsWaitForTime() == true)
            {
              break;
            }

            m_eState = eState.RETURN_END;

            BattleResultGlobalInterface.Result.Next();
          }
          break;

        case eState.RETURN_END:
          {
            m_eState = eState.TOP;
          }
          break;

        case eState.CHARACTER_LIMIT_MESSAGE_START:
          {
            // Shows the shared OK dialog with a message fetched by ID from UIManager. The END
            // state closes it and finishes the result the same way as the plain end of TOP.
            GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
            GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(806));
            GlobalInterface.UIDialogConfirm.SetIn(false);
            m_eState = eState.CHARACTER_LIMIT_MESSAGE;
          }
          break;

        case eState.CHARACTER_LIMIT_MESSAGE:
          {
            if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
            {
              m_eState = eState.CHARACTER_LIMIT_MESSAGE_END;
            }
          }
          break;

        case eState.CHARACTER_LIMIT_MESSAGE_END:
          {
            GlobalInterface.UIDialogConfirm.SetOut(false);

            BattleResultGlobalInterface.Result.SetEnableNextButton(true);

            BattleResultGlobalInterface.Result.RemoveLog();

            m_eState = eState.TOP_END;
          }
          break;

        case eState.CHARACTER_RETURN_ERROR_MESSAGE_START:
          {
            // Same dialog flow as the slot-limit message, with a different message ID.
            GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
            GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(407));
            GlobalInterface.UIDialogConfirm.SetIn(false);
            m_eState = eState.CHARACTER_RETURN_ERROR_MESSAGE;
          }
          break;

        case eState.CHARACTER_RETURN_ERROR_MESSAGE:
          {
            if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
            {
              m_eState = eState.CHARACTER_RETURN_ERROR_MESSAGE_END;
            }
          }
          break;

        case eState.CHARACTER_RETURN_ERROR_MESSAGE_END:
          {
            GlobalInterface.UIDialogConfirm.SetOut(false);

            BattleResultGlobalInterface.Result.SetEnableNextButton(true);

            BattleResultGlobalInterface.Result.RemoveLog();

            m_eState = eState.TOP_END;
          }
          break;

        case eState.STEP_START:
          {
            UserDataStructures.User user = UserDataManager.GetUser();

            // SetDetails is called before the current user's rate and step are overwritten with
            // the battle values for the two dance hall types.
            BattleResultGlobalInterface.ResultStep.SetDetails(UserDataManager.GetBattleResult().m_User, user, 
              BattleResultGlobalInterface.Result.GetStepState()
            , UserDataManager.GetTransition().m_eBattleType);

            // Only the two dance hall types update the user here; other battle types leave step
            // and rate unchanged.
            BattleResultGlobalInterface.ResultStep.SetIn(false);

            if (UserDataManager.GetTransition().m_eBattleType == Constant.eBattleType.DANCE_HALL)
            {
              user.m_iDanceHallRate = UserDataManager.GetBattleResult().m_User.m_iDanceHallRate;
              user.m_iDanceHallStep = UserDataManager.GetBattleResult().m_User.m_iDanceHallStep;
            }
            else if (UserDataManager.GetTransition().m_eBattleType == Constant.eBattleType.EVENT_DANCE_HALL)
            {
              user.m_iEventDanceHallRate = UserDataManager.GetBattleResult().m_User.m_iEventDanceHallRate;
              user.m_iEventDanceHallStep = UserDataManager.GetBattleResult().m_User.m_iEventDanceHallStep;
            }

            m_eState++;
          }
          break;

        case eState.STEP_WAIT:
          {
            m_eState++;
          }
          break;

        case eState.STEP:
          {
            if (BattleResultGlobalInterface.ResultStep.IsClickOKButton() == true)
            {
              BattleResultGlobalInterface.ResultStep.SetOut(false);

              m_eState++;
            }
          }
          break;

        case eState.STEP_END:
          {
            m_eState = eState.TOP;
          }
          break;

        case eState.ADVICE_START:
          {
            // The state is set before the dialog is filled in, so ADVICE starts polling on the
            // next frame.
            m_eState = eState.ADVICE;

            GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
            GlobalInterface.UIDialogConfirm.SetMessage(BattleResultGlobalInterface.Result.GetAdviceTitle(), BattleResultGlobalInterface.Result.GetAdviceMessage());
            GlobalInterface.UIDialogConfirm.SetIn(false);
            // Button 0 is disabled for the advice dialog. ADVICE_END re-enables it because the
            // same global dialog also serves the other message states.
            GlobalInterface.UIDialogConfirm.SetEnableButton(0, false);
          }
          break;

        case eState.ADVICE:
          {
            if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true)
            {
              m_eState = eState.ADVICE_END;
            }
          }
          break;

        case eState.ADVICE_END:
          {
            GlobalInterface.UIDialogConfirm.SetOut(false);
            GlobalInterface.UIDialogConfirm.SetEnableButton(0, true);

            BattleResultGlobalInterface.Result.SetEnableNextButton(true);

            BattleResultGlobalInterface.Result.RemoveLog();

            m_eState = eState.TOP_END;
          }
          break;



      // チュートリアルスクリプト分類.
      case eState.TUTORIAL_SCRIPT_CHECK_START:
        {
          // Reads the current command list. A command naming a valid scene other than BattleResult
          // requests that transition and ends Execute. Otherwise the parser advances and the
          // message is checked.
          m_CommandList = TutorialManager.ScriptParser.GetCommandList();

          // シーン遷移する.
          SceneManager.eScene eScene = m_CommandList.GetScene();

          if (m_CommandList.GetScene() != SceneManager.eScene.Invalid && 
              eScene != SceneManager.eScene.BattleResult )
          {
            SceneManager.Instance.RequestTransition(eScene);

            yield break;
          }

          // 次のスクリプト分類を行う.
          TutorialManager.ScriptParser.Next();

          // メッセージ表示.
          m_eState = eState.TUTORIAL_SCRIPT_CHECK;
        }
        break;

      case eState.TUTORIAL_SCRIPT_CHECK:
        {
          // Polled every frame: with no message the state stays here and calls GetMessage again
          // next frame.
          m_CommandMessage = m_CommandList.GetMessage();

          // メッセージがある.
          if(m_CommandMessage != null)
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
          // The message type also takes whether the command can be skipped.
          TutorialManager.UITutorials.SetMessageType(m_CommandMessage.m_eMessageType, m_CommandList.IsCommandSkip());
          TutorialManager.UITutorials.SetMessage(m_CommandMessage.GetMessage());

          //前借りしてリザルト終了時処理をする.
          if(m_CommandList.IsNextFinishResult() == true)
          {
            // For a command flagged IsNextFinishResult, the message keeps button 0 disabled and
            // control returns to TOP. There IsEnd no longer enters the tutorial check, because
            // m_CommandList is now set.
            TutorialManager.UITutorials.SetEnableButton(0, false);
            
            m_eState = eState.TOP;
          }

          else
          {
            m_eState = eState.TUTORIAL_MESSAGE;
          }
        }

        break;


      case eState.TUTORIAL_MESSAGE:
        {
          // Skip moves the parser forward until a command either cannot be skipped or names a
          // scene. m_CommandList then holds that command, the message is hidden, and
          // TUTORIAL_MESSAGE_END returns to the script check, which handles it.
          if (TutorialManager.UITutorials.IsClickSkipButton() == true)
          {
            // スキップ出来るスクリプトが飛ばさなくなるまで繰り返す.
            while (true)
            {
              m_CommandList = TutorialManager.ScriptParser.GetCommandList();

              if (false == m_CommandList.IsCommandSkip() || m_CommandList.GetScene() != SceneManager.eScene.Invalid)
              {
                // メッセージ表示.
                TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE, false);


                // タッチ待ち.
                m_eState = eState.TUTORIAL_MESSAGE_END;

                break;
              }

              // 次のスクリプト分類を行う.
              TutorialManager.ScriptParser.Next();
            }
          }


          // Tapping the background also continues, but unlike skip it does not move the parser.
          if(TutorialManager.UITutorials.IsClickBGFadeButton() == true)
          {
            // タッチ待ち.
            m_eState = eState.TUTORIAL_MESSAGE_END;
          }

          break;
        }

      case eState.TUTORIAL_MESSAGE_END:
        {
          // Only a command with m_bContinue set keeps the message box visible into the next
          // command.
          if (false == m_CommandMessage.m_bContinue)
          {
            TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE, false);
          }
          
          m_eState = eState.TUTORIAL_SCRIPT_CHECK_START;
          break;
        }

        case eState.NETWORK:
          {
            // The request for m_eAPI is created on the first NETWORK frame and polled on every
            // frame after that.
            if (m_NetworkRequest == null)
            {
              m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(m_eAPI);
            }

            if (m_NetworkRequest.IsEnd() == true)
            {
              switch (m_NetworkRequest.GetResult())
              {
                case NetworkRequest.eResult.WARNING_PREV:
                  {
                    // WARNING_PREV sends the flow back to the caller's state; with PRESENT_CHARA
                    // that is TOP_END, which waits for another click.
                    m_eState = m_ePrevState;
                  }
                  break;

                case NetworkRequest.eResult.RETURN_TITLE:
                  {
                    // Requests the title scene and ends Execute at once, so the destroy steps
                    // below are not reached on this path.
                    SceneManager.Instance.RequestTransition(SceneManager.eScene.Title);
                  }
                  yield break;

                default:
                  {
                    m_eState = m_eNextState;
                  }
                  break;
              }

              Destroy(m_NetworkRequest);

              // Clearing the field lets a later SetNetworkState create a fresh request instead of
              // reusing the finished one.
              m_NetworkRequest = null;
            }
          }
          break;


        case eState.END:
          {
            // チュートリアルブロックを削除する.
            if (TutorialManager.IsTutorial() == true)
            {
              // Runs once: the tutorial message is hidden first, then counters, missions and the
              // next scene follow.
              TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE, false);
            }

            // バトル終了カウンタ増加
            if (Constant.eBattleType.NORMAL == UserDataManager.GetTransition().m_eBattleType)
            {
              // NORMAL battles count as battles; every other battle type increments the hall play
              // count.
              UserDataManager.GetUser().m_iBattleCount++;
            }
            else
            {
              UserDataManager.GetUser().m_iHallPlayCount++;
            }

            //クエストの戦闘終了チェック
            if (Constant.eResult.WIN == UserDataManager.GetBattleResult().m_eResult)
            {
              // On a win the mission check gets the stage ID of the last log entry; with three
              // entries num is 2. An empty log gives -1 and skips the check, and a non-win result
              // passes -1 directly.
              int num = UserDataManager.GetBattleResult().m_aLogList.Count - 1;

              if (0 <= num)
              {
                UserDataManager.CheckMission(UserDataManager.GetBattleResult().m_aLogList[num].m_iStageID);
              }
            }
            else
            {
              // ゲームオーバー
              UserDataManager.CheckMission(-1);
            }
          

            // Both dance hall types go back to DanceHall and every other type to SelectStage, then
            // yield break ends Execute.
            switch (UserDataManager.GetTransition().m_eBattleType)
            {
              case Constant.eBattleType.DANCE_HALL:
              case Constant.eBattleType.EVENT_DANCE_HALL:
                SceneManager.Instance.RequestTransition(SceneManager.eScene.DanceHall);
                break;

              default:
                SceneManager.Instance.RequestTransition(SceneManager.eScene.SelectStage);
                break;
            }
          }
          yield break;
      }

      yield return null;
    }
  }

  /// <summary>
  /// ポストキャラ情報に登録する.
  /// </summary>
  private void AddPostCharacter(long lPresentId,  UserDataStructures.Present.PostCharacterInfo.eGetType eGetType)
  {
    // Appends one entry per call with no duplicate check. Setup clears the list, and TOP_END posts
    // it through PRESENT_CHARA.
    UserDataStructures.Present.PostCharacterInfo post = new UserDataStructures.Present.PostCharacterInfo();
    post.m_eGetType = eGetType;
    post.m_lPresentID = lPresentId;

    UserDataManager.GetTemp().m_aPostCharacterList.Add(post);
  }

  private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next)
  {
    // Switches to NETWORK at once. The calling state does not run again until the request ends and
    // NETWORK picks prev or next.
    m_eAPI = api;
    m_eState = eState.NETWORK;

    m_ePrevState = prev;
    m_eNextState = next;
  }

	public override IEnumerator OnDestroyCB()
	{
		// The base cleanup runs and finishes first; music and all sound effects are then stopped
		// and the interface created in Setup is uninitialized.
		yield return StartCoroutine(base.OnDestroyCB());
		
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
    SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();
		BattleResultGlobalInterface.Instance.UnInitialize();
	}
}
