/*
 * Runs one rhythm battle as a state machine that advances once per frame. Setup builds the shared
 * BattleGlobalInterface and sets the state to START. Execute then moves m_eState through the VS
 * intro, the prelude, alternating enemy and player dance turns, attack turns, special skills and
 * the win or lose endings, until it requests a scene transition. Timed pauses go through
 * WaitForTime, which parks the machine in the WAIT states and keeps the state to resume in
 * m_eNextState. BattleSaveData is written at key turn starts so a restarted scene can jump to
 * PRELUDE_END and pick up where it stopped. On leaving, OnTransitionCB fills the shared battle
 * result and, outside the tutorial, sends it with retries, and OnDestroyCB tears the shared
 * objects down and deletes the save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using static ParameterStructures;

///////////////////////////////////////////////////////////////////////////////
//
// ＜処理概要説明＞
// 
//
// １．バトルに登場するキャラクター
//   
//   BattleCharacter
//     アタックタイム以外のキャラクターの状態管理を行う
//
// ２．パラメータ
//
//   パラメータはずっと触る事になるので、datファイルを直接見て下さい。
//
//   BattleParameter
//     ステージに関するパラメータと戦闘に関するパラメータを管理している
//     
//   LevelManager
//     ノーツ・リズムデータなどを管理している
//
///////////////////////////////////////////////////////////////////////////////

//
// 戦闘シーン
//
// バトルシーンでは主に状態遷移と各状態での挙動（場合による）の記述。
//
public class BattleScene : SceneBase
{
	///////////////////////////////////////////////////////////////////////////////
	// 変数定義
	///////////////////////////////////////////////////////////////////////////////
	// シーンの状態
	public enum eState
	{
		/// <summary>
		/// Most groups below follow a _START, main, _END pattern. _START does one frame of setup,
		/// the main state polls every frame until its action finishes, and _END cleans up and picks
		/// the next group.
		/// </summary>
		NONE = 0,			// 何もしていない
		START,				// 開始
		VS_START,
		VS_IN_START,
		VS_IN,
		VS_IN_END,
		VS_OUT_START,
		VS_OUT,
		VS_OUT_END,
		VS_END,

		PRELUDE_START,
		PRELUDE_VISIBLE,	// 前奏挿入
		PRELUDE,			// 前奏
		PRELUDE_END,		// 前奏終了

		ENEMY_TURN_START,	// 敵ターン開始
		ENEMY_TURN,			// 敵ターン
		ENEMY_TURN_END,		// 敵ターン終了

		PLAYER_TURN_START,	// プレイヤーターン開始
		PLAYER_TURN,		// プレイヤーターン
		PLAYER_TURN_END,	// プレイヤーターン終了

		ATTACK_TURN_START,							// アタックターン開始
		ATTACK_TURN_WAIT,							// アタック前の待機
		ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT_START,	// 援護スキルの入力開始
		ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT,			// 援護スキルの入力待ち
		ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT_END,		// 援護スキルの入力終了
		ATTACK_TURN_PLAYER_SUPPORT_SKILL_START,			// 援護スキル開始
		ATTACK_TURN_PLAYER_SUPPORT_SKILL,				// 援護スキル
		ATTACK_TURN_PLAYER_SUPPORT_SKILL_END,			// 援護スキル終了
		ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN_START,	// 組み合わせスキルカットイン開始
		ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN,			// 組み合わせスキルカットイン
		ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN_END,		// 組み合わせスキルカットイン終了
		ATTACK_TURN_PLAYER_COMBINATION_SKILL_START,			// 組み合わせスキル開始
		ATTACK_TURN_PLAYER_COMBINATION_SKILL,				// 組み合わせスキル
		ATTACK_TURN_PLAYER_COMBINATION_SKILL_END,			// 組み合わせスキル終了
		ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_START,	// ダメージカウントアップ開始
		ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP,			// ダメージカウントアップ
		ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_END,		// ダメージカウントアップ終了
		ATTACK_TURN_PLAYER_ATTACK_START,			// プレイヤーの攻撃開始
		ATTACK_TURN_PLAYER_ATTACK_EFFECT,			// プレイヤーのエフェクト開始
		ATTACK_TURN_PLAYER_ATTACK,					// プレイヤーの攻撃
		ATTACK_TURN_PLAYER_ATTACK_END,				// プレイヤーの攻撃終了
		ATTACK_TURN_PLAYER_FRIEND_START,			// プレイヤーの応援
		ATTACK_TURN_PLAYER_FRIEND,
		ATTACK_TURN_PLAYER_FRIEND_END,				// プレイヤーの応援終了
		ATTACK_TURN_ENEMY_START,					// 敵の攻撃開始
		ATTACK_TURN_ENEMY,							// 敵の攻撃判定処理
		ATTACK_TURN_ENEMY_END,						// 敵の攻撃判定処理終了
		ATTACK_TURN_END,							// アタックターン終了

		PLAYER_SPECIAL_SKILL_START,			// プレイヤーの必殺技開始
		PLAYER_SPECIAL_SKILL,				// プレイヤーの必殺技
		PLAYER_SPECIAL_SKILL_END,			// プレイヤーの必殺技終了

		ENEMY_SPECIAL_SKILL_START,			// 敵の必殺技開始
		ENEMY_SPECIAL_SKILL,				// 敵の必殺技
		ENEMY_SPECIAL_SKILL_END,			// 敵の必殺技終了

		JUDGE,					// 判定
		WIN_START,				// 勝利開始
		WIN_WHITE_OUT,			// ホワイトアウト
		WIN,					// 勝利
		WIN_END,				// 勝利終了
		LOSE_START,				// 敗北開始
		LOSE,					// 敗北
		LOSE_CONTINUE_START,	// 敗北時のコンティニュー開始
		LOSE_CONTINUE,			// 敗北時のコンティニュー
		LOSE_CONTINUE_END,		// 敗北時のコンティニュー終了
		LOSE_END,				// 敗北終了

		WAIT_START,		// 待機開始
		WAIT,			// 待機
		WAIT_END,		// 待機終了
		END,			// 終了
	}

	/// <summary>
	/// Seconds accumulated while in WAIT. WAIT_START zeroes it and WAIT compares it against
	/// m_fWaitTime.
	/// </summary>
	private float m_fTime;					// 経過時間
	/// <summary>
	/// Set by WaitForTime. A value of zero or less ends the wait on the first WAIT frame.
	/// </summary>
	private float m_fWaitTime;				// 設定した待機時間
	private eState m_eState;				// 今のステート
	/// <summary>
	/// Entered from WAIT_END. It only has meaning after WaitForTime has stored it.
	/// </summary>
	private eState m_eNextState;			// 次のステート
	/// <summary>
	/// Cached by Tutorial the first time a command list offers a dance-turn command. Once it is
	/// non-null it is not replaced during this scene.
	/// </summary>
	TutorialScriptParser.CommandDanceTurn m_TutorialDanceTurn;

	///////////////////////////////////////////////////////////////////////////////
	// メソッド定義
	///////////////////////////////////////////////////////////////////////////////
	//
	// 準備
	//
	public override IEnumerator Setup( Hashtable args )
	{
		// Stops whatever music is playing. It then creates the shared interface and waits for its
		// Initialize coroutine to finish before any of its members are used below.
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();

		// The interface must be created first, because the Initialize call below is reached
		// through the Instance it creates.
		BattleGlobalInterface.CreateInstance( this );

		yield return StartCoroutine( BattleGlobalInterface.Instance.Initialize( this ) );

		// Turned off for the whole battle and turned back on in OnDestroyCB.
		SingletonMonoBehaviour<GlobalInterface>.Instance.SetEnableEffTap( false );

		// Tutorial setup: selects the battle script table, disables the bottom buttons, sets a
		// hit-point minimum of 1 and caps the special gauge at 0.99 of SPECIAL_GAUGE_MAX.
		// ATTACK_TURN_ENEMY_START and the skip path in Tutorial later raise the gauge back to the
		// full value.
		if( TutorialManager.IsTutorial() == true )
		{
			TutorialManager.ScriptParser.Switch( TutorialScriptParser.eTable.BATTLE );

			BattleGlobalInterface.UITop.SetTutorialMode();

			BattleGlobalInterface.UIBottom.SetEnableButton( false );

			BattleGlobalInterface.Player.SetHitPointMin( 1 );
			BattleGlobalInterface.Player.SetSpecialSkillGaugeMax( BattleCharacter.SPECIAL_GAUGE_MAX * 0.99f );
		}
		// Clears any give-up flag left from an earlier run and writes the save before the first
		// state runs.
		UserDataStructures.BattleResult result = UserDataManager.GetBattleResult();
		result.m_bGiveUp = false;
		BattleSaveData.Save();

		m_eState = eState.START;
		
		yield break;
	}

	//
	// メインループ。
	//
	public override IEnumerator Execute( Hashtable args )
	{
		// Each pass handles the current state once and then yields a frame. A new state set in a
		// case is therefore processed on the next frame, and a waiting state simply breaks without
		// changing m_eState.
		while( true )
		{
			// Ends the loop as soon as any transition is pending, including one requested by this
			// loop.
			if( SceneManager.Instance.IsTransitioning() == true )
			{
				yield break;
			}

			// 中断ボタンが押された？
			if( BattleGlobalInterface.UITop.IsClickPauseButton() == true )
			{
				// A pause can start here from the button or from OnApplicationPause.
				BattleGlobalInterface.PauseManager.StartPauseProcess();
			}

			// ポーズ中だったら
			if( IsPause() == true )
			{
				// 中断結果に合わせた処理にする
				switch( BattleGlobalInterface.PauseManager.GetResult() )
				{
				// While paused, the state switch below still runs every frame. Only the MAIN
				// result leaves the battle; RESUME and any other result continue normally.
				case BattlePauseManager.eResult.RESUME:	// 再開
					break;

				// 終了
				case BattlePauseManager.eResult.MAIN:
					{
						// Giving up marks the result. Hall battles go back to the dance hall;
						// others go to stage select with the map place reduced to its top screen,
						// so AREA_MAP_STAGE becomes AREA_MAP_TOP. Any other place is left
						// unchanged.
						UserDataStructures.BattleResult result = UserDataManager.GetBattleResult();
						result.m_bGiveUp = true;

						UserDataStructures.User user = UserDataManager.GetUser();

						UserDataStructures.Transition transition = UserDataManager.GetTransition();
						switch( transition.m_eBattleType )
						{
						case Constant.eBattleType.DANCE_HALL:
						case Constant.eBattleType.EVENT_DANCE_HALL:
							SceneManager.Instance.RequestTransition( SceneManager.eScene.DanceHall );
							break;

						default:
							switch( user.m_ePlace )
							{
							case Constant.ePlace.AREA_MAP_TOP:
							case Constant.ePlace.AREA_MAP_STAGE:
								user.m_ePlace = Constant.ePlace.AREA_MAP_TOP;
								break;
		
							case Constant.ePlace.EVENT_MAP_TOP:
							case Constant.ePlace.EVENT_MAP_STAGE:
								user.m_ePlace = Constant.ePlace.EVENT_MAP_TOP;
								break;
							}
							SceneManager.Instance.RequestTransition( SceneManager.eScene.SelectStage );
							break;
						}
						yield break;
					}
				}
			}

			switch( m_eState )
			{ 
			// A valid save that carries a recorded turn type skips the VS intro and the prelude
			// and resumes at PRELUDE_END.
			case eState.START:
				if( BattleSaveData.IsValid() == true &&
					BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.INVALID )
				{
					m_eState = eState.PRELUDE_END;
				}
				else
				{
					m_eState = eState.VS_START;
				}
				break;

			// VSスタート
			case eState.VS_START:
				BattleGlobalInterface.CameraManager.PlayVSAnimation();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( BattleGlobalInterface.Parameter.GetStageParameter().vs_sound, true );
				m_eState = eState.VS_IN_START;
				break;

			case eState.VS_IN_START:
				BattleGlobalInterface.UIVS.SetIn();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se036", false );
				m_eState = eState.VS_IN;
				break;

			// Waits first for the VS in-animation to finish and then for a press. The press is
			// only read after the animation ends, and GetMouseButtonDown is per frame, so presses
			// made during the animation are ignored.
			case eState.VS_IN:
				if( BattleGlobalInterface.UIVS.IsInEnd() == false )
				{
					break;
				}
				if( Input.GetMouseButtonDown(0) == true )
				{
					m_eState = eState.VS_IN_END;
				}
				else
				{
					break;
				}
				break;

			case eState.VS_IN_END:
				m_eState = eState.VS_OUT_START;
				break;

			case eState.VS_OUT_START:
				BattleGlobalInterface.UIVS.SetOut();
				m_eState = eState.VS_OUT;
				break;

			case eState.VS_OUT:
				if( BattleGlobalInterface.UIVS.IsOutEnd() == false )
				{
					break;
				}
				// The VS panel is hidden only after its out-animation reports done.
				BattleGlobalInterface.UIVS.SetVisible( false );
				m_eState = eState.VS_OUT_END;
				break;

			case eState.VS_OUT_END:
				// Stops every sound effect, including the one started in VS_START.
				SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();
				m_eState = eState.VS_END;
				break;

			case eState.VS_END:
				m_eState = eState.PRELUDE_START;
				break;

			// スタート
			case eState.PRELUDE_START:
				// In the tutorial, the prelude script runs to completion before the prelude music
				// starts.
				if( TutorialManager.IsTutorial() == true )
				{
					yield return StartCoroutine( Tutorial("prelude") );
				}
				// PRELUDE ends when this track stops playing or the screen is pressed.
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(
						BattleGlobalInterface.LevelManager.GetNumberBGM(),
						BattleGlobalInterface.LevelManager.GetPreludeBGM(),
						1.0f,
						false,
						true );

				BattleGlobalInterface.CameraManager.PlayPreludeAnimation();

				// The skip prompt is not shown in the tutorial, but a press still ends PRELUDE
				// there.
				if( TutorialManager.IsTutorial() == false )
				{
					BattleGlobalInterface.UISkip.SetIn();
				}

				m_eState = eState.PRELUDE_VISIBLE;
				break;

			case eState.PRELUDE_VISIBLE:
				BattleGlobalInterface.Player.SetVisible( true );
				BattleGlobalInterface.Enemy.SetVisible( true );
				BattleGlobalInterface.Player.RequestPreludeAction();
				BattleGlobalInterface.Enemy.RequestPreludeAction();
				m_eState = eState.PRELUDE;
				break;

			// 前奏
			case eState.PRELUDE:
				// A press goes straight to PRELUDE_END. Without one, the state holds while the
				// prelude music plays.
				if( Input.GetMouseButtonDown(0) == true )
				{
				}
				else if( SingletonMonoBehaviour<SoundManager>.Instance.IsPlayingBGM() == true )
				{
					break;
				}
				m_eState = eState.PRELUDE_END;
				break;

			// 前奏終了
			case eState.PRELUDE_END:
				// PRELUDE_END is reached both after the prelude and directly from START on resume.
				// It therefore forces the camera, characters and UI into their normal battle
				// layout, whichever way it was entered.
				BattleGlobalInterface.CameraManager.SkipAnimation();
				BattleGlobalInterface.Player.CancelPreludeAction();
				BattleGlobalInterface.Enemy.CancelPreludeAction();
				BattleGlobalInterface.Player.SetVisible( true );
				BattleGlobalInterface.Enemy.SetVisible( true );
				BattleGlobalInterface.Player.SetPosition( BattleCharacter.ePosition.NORMAL );
				BattleGlobalInterface.Enemy.SetPosition( BattleCharacter.ePosition.NORMAL );

				BattleGlobalInterface.UISkip.SetOut();

				BattleGlobalInterface.UIBottom.SetVisible( true );
				BattleGlobalInterface.UIBottomDamages.SetVisible( true );
				BattleGlobalInterface.UICenter.SetVisible( true );
				BattleGlobalInterface.UITop.SetVisible( true );

				// On resume there are three cases. Zero or negative hit points play the game-over
				// action and go to the continue prompt after 2 seconds. A saved ATTACK_MIN turn
				// type repeats the attack turn. Any other saved turn repeats the two counter
				// increments of ENEMY_TURN_START, so the interrupted dance turn counts as played,
				// and then goes to JUDGE.
				if( BattleSaveData.IsValid() == true &&
					BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.INVALID )
				{
					// 負けていた場合
					if( BattleGlobalInterface.Player.GetHitPoint() <= 0 )
					{
						BattleGlobalInterface.Player.RequestGameOverAction();
						BattleGlobalInterface.CameraManager.Switch( BattleCameraManager.eType.PLAYER );
						WaitForTime( 2.0f, eState.LOSE_CONTINUE_START );
					}
					else if( BattleGlobalInterface.Parameter.GetTurnType() == BattleParameter.eTurnType.ATTACK_MIN )
					{
						m_eState = eState.ATTACK_TURN_START;
					}
					else
					{
						BattleGlobalInterface.Parameter.AddDanceTurn();
						BattleGlobalInterface.Parameter.AddTurn();
						m_eState = eState.JUDGE;
					}
				}
				else
				{
					// A fresh battle waits 0.1 seconds and then starts with the enemy's dance
					// turn.
					WaitForTime(0.1f, eState.ENEMY_TURN_START);
				}
				break;

			// The turn type is set and saved before AddDanceTurn and AddTurn. A restart from this
			// save therefore resumes through the JUDGE branch of PRELUDE_END, which performs the
			// same two increments.
			case eState.ENEMY_TURN_START:
				BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.ENEMY );
				BattleSaveData.Save();

				BattleGlobalInterface.Parameter.AddDanceTurn();
				BattleGlobalInterface.Parameter.AddTurn();
				BattleGlobalInterface.CameraManager.Switch( BattleCameraManager.eType.ENEMY );
				BattleGlobalInterface.UICenter.DrawTurnChange( BattleUICenter.eTurnChange.ENEMY );
				// Shows the current dance turn together with the enemy's remaining attack-turn
				// count.
				BattleGlobalInterface.UICenter.DrawDanceTurn( BattleGlobalInterface.Parameter.GetDanceTurn(), BattleGlobalInterface.Parameter.GetEnemyAttackTurnRest() );
				BattleGlobalInterface.UIBottom.SetUnitsEnemyIn();
				BattleGlobalInterface.UIBottom.SetUnitsPlayerOut();
				BattleGlobalInterface.Enemy.RequestTurnStart();

				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se056", false );

				// In the tutorial, PlayMusic is called and the rival-dance script runs to
				// completion before LevelManager.Play.
				if( TutorialManager.IsTutorial() == true )
				{
					BattleGlobalInterface.LevelManager.PlayMusic();

					yield return StartCoroutine( Tutorial("rivaldancestart") );
				}

				BattleGlobalInterface.LevelManager.Play();
				BattleGlobalInterface.UIBottom.SetBPM( BattleGlobalInterface.LevelManager.GetPhraseBPM() );
				m_eState = eState.ENEMY_TURN;
				break;

			// Both checks run every frame and the leader button wins. It cancels the enemy's
			// phrase and button actions and jumps directly to the player's special skill.
			case eState.ENEMY_TURN:
				// 応援スキル発動
				if( BattleGlobalInterface.UIBottom.IsClickLeaderButton() == true )
				{
					BattleGlobalInterface.LevelManager.Cancel();
					BattleGlobalInterface.UIBottom.ResetButtonInfo();
					BattleGlobalInterface.Enemy.CancelButtonAction();
					m_eState = eState.PLAYER_SPECIAL_SKILL_START;	// @memo バグ回避のため、一段飛ばしで変更
				}
				// アクション終了
				//
				// ・アクションが終わればターン終了
				//
				// @memo 同時押し判定は行わない
				else if( BattleGlobalInterface.LevelManager.IsPlaying() == false )
				{
					m_eState = eState.ENEMY_TURN_END;
				}
				break;

			// The enemy turn always hands over to the player turn before any judgement.
			case eState.ENEMY_TURN_END:
				BattleGlobalInterface.Enemy.RequestTurnEnd();
				m_eState = eState.PLAYER_TURN_START;
				break;

			// Unlike the enemy turn, this state neither saves nor adds to the turn counters. The
			// counters therefore advance once per enemy-and-player pair.
			case eState.PLAYER_TURN_START:
				BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.PLAYER );
				BattleGlobalInterface.CameraManager.Switch( BattleCameraManager.eType.PLAYER );
				BattleGlobalInterface.UICenter.DrawTurnChange( BattleUICenter.eTurnChange.PLAYER );
				BattleGlobalInterface.UICenter.SetPlayerTurnIn();
				BattleGlobalInterface.UIBottom.SetUnitsPlayerIn();
				BattleGlobalInterface.UIBottom.SetUnitsEnemyOut();
				BattleGlobalInterface.Player.RequestTurnStart();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se023", false );

				// In the tutorial, PlayMusic is called and two scripts are run in order before the
				// level plays.
				if( TutorialManager.IsTutorial() == true )
				{
					BattleGlobalInterface.LevelManager.PlayMusic();

					yield return StartCoroutine( Tutorial("playerdancestart") );

					yield return StartCoroutine( Tutorial("playerdanceturn") );
				}

				BattleGlobalInterface.LevelManager.Play();

				// PLAYER_TURN is entered only after a 0.1-second wait, so its IsPlaying check does
				// not run on the frame Play was called.
				WaitForTime(0.1f, eState.PLAYER_TURN);
				break;

			case eState.PLAYER_TURN:
                // Same shape as ENEMY_TURN. A cancel here also resets the tap checks and hides the
                // player-turn UI, because PLAYER_TURN_END, which normally does that, is skipped.
                if (BattleGlobalInterface.UIBottom.IsClickLeaderButton()) {
                    // ダンス中止
					BattleGlobalInterface.LevelManager.Cancel();
					BattleGlobalInterface.UIBottom.ResetButtonInfo();
					BattleGlobalInterface.UIBottom.ResetTapCheck();	// 中断したので、同時押し・最大判定をリセットする
					BattleGlobalInterface.UICenter.SetPlayerTurnOut();
					BattleGlobalInterface.Player.CancelButtonAction();
					m_eState = eState.PLAYER_SPECIAL_SKILL_START;
				}
                else if (BattleGlobalInterface.LevelManager.IsPlaying() == false) {
                    m_eState = eState.PLAYER_TURN_END;
                }
				break;

			case eState.PLAYER_TURN_END:
				// タッチ状態と同時押し判定やマックス判定を初期化する
				BattleGlobalInterface.UIBottom.ResetTapCheck();
				BattleGlobalInterface.UICenter.SetPlayerTurnOut();
				BattleGlobalInterface.Player.RequestTurnEnd();
				
				// チュートリアルなら特殊な処理をする
				if( TutorialManager.IsTutorial() == true )
				{
					// The gauge-max script only shows if the player's special skill is usable at
					// that moment, per the check at the top of Tutorial.
					yield return StartCoroutine( Tutorial("playerdanceend") );

					yield return StartCoroutine( Tutorial("specialskillgaugemax") );
				}

				m_eState = eState.JUDGE;
				break;

			//
			// アタックターン
			//
			case eState.ATTACK_TURN_START:
				// Saves with ATTACK_MIN before AddAttackTurnTotal. A restart from this save
				// re-enters this state through PRELUDE_END, so the attack turn is counted only
				// once.
				BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.ATTACK_MIN );
				BattleSaveData.Save();

				BattleGlobalInterface.Parameter.AddAttackTurnTotal();
				BattleGlobalInterface.UICenter.DrawAttackTurn( BattleGlobalInterface.Parameter.GetAttackTurnTotal() );
				BattleGlobalInterface.UICenter.SetSkipButtonIn();
				BattleGlobalInterface.UIBottom.SetUnitsPlayerIn();
				BattleGlobalInterface.Player.RequestAttackTurnAction();
				BattleGlobalInterface.Enemy.RequestAttackTurnAction();
				BattleGlobalInterface.CameraManager.PlayAttackTurnAnimation();

				// 予告BGM開始
				int iBGMIndex = BattleGlobalInterface.Parameter.GetAttackTurnTotal() % LevelManager.INTRO_BGM_NUM;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(
						BattleGlobalInterface.LevelManager.GetNumberBGM(),
						BattleGlobalInterface.LevelManager.GetIntroBGM( iBGMIndex ),
						SoundManager.VOLUME_DEFAULT,
						true,
						true );

				if( TutorialManager.IsTutorial() == true )
				{
					yield return StartCoroutine( Tutorial("attackstart") );
				}

				// A full skill gauge opens the support-skill input window. Otherwise a 3-second
				// Utility timer starts while the skip button is offered.
				if( BattleGlobalInterface.SkillManager.IsSkillGaugeMax() == true )
				{
					m_eState = eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT_START;
				}
				else
				{
					Utility.WaitForTime( 3.0f );
					m_eState = eState.ATTACK_TURN_WAIT;
				}
				break;

			// A skip press or the end of the Utility timer both lead straight to the damage
			// count-up, bypassing support and combination skills entirely.
			case eState.ATTACK_TURN_WAIT:
				bool bSkip = BattleGlobalInterface.UICenter.IsClickSkipButton();
				if( bSkip == true )
				{
					BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.ATTACK_MIN );	// スキップで援護スキルが使用されるのを防ぐ
					BattleGlobalInterface.CameraManager.SkipAttackTurnAnimation();
					BattleGlobalInterface.UICenter.SetSkipButtonOut();
					m_eState = eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_START;
				}
				else
				{
					// Holds while IsWaitForTime reports true for the timer started in
					// ATTACK_TURN_START.
					if( Utility.IsWaitForTime() == true )
					{
						break;
					}

					BattleGlobalInterface.UICenter.SetSkipButtonOut();
					m_eState = eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_START;
				}
				break;

			// The input time comes from the balance settings and counts down by Time.deltaTime in
			// the next state.
			case eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT_START:
				BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.SUPPORT_SKILL );
				BattleGlobalInterface.Parameter.SupportSkillInputTime = BalanceAdjustingManager.SupportSkill.m_InputTime;
				BattleGlobalInterface.UICenter.SetInvokeTimeSkillIn();
				BattleGlobalInterface.UIBottom.SetSkillChargeIn();
				m_eState = eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT;
				break;

			case eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT:
				// Called on every frame of the input window with the current combination-skill
				// count.
				BattleGlobalInterface.UICenter.SetCooperationIn( BattleGlobalInterface.SkillManager.GetCombinationSkillList().Count );

				// もし援護ゲージが溜まらなくなったら
				if( BattleGlobalInterface.SkillManager.IsSkillGaugeMax() == false )
				{
					// スキップ待ち時間を強制終了
					BattleGlobalInterface.Parameter.SupportSkillInputTime = 0.0f;
				}

				// If the gauge dropped below full, the time was zeroed above. Unless skip is
				// pressed on this frame, the countdown below then closes the window at once; for
				// example, 0 minus a 0.016-second frame gives -0.016.
				bool bSkipTurn = BattleGlobalInterface.UICenter.IsClickSkipButton();
				if( bSkipTurn == true )
				{
					BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.ATTACK_MIN );	// 援護スキル発動がなくなった
					BattleGlobalInterface.CameraManager.SkipAttackTurnAnimation();
					BattleGlobalInterface.UICenter.SetSkipButtonOut();
					BattleGlobalInterface.UICenter.SetInvokeTimeSkillOut();
					BattleGlobalInterface.UICenter.SetCooperationOut();
					BattleGlobalInterface.UIBottom.SetSkillChargeOut();
					m_eState = eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT_END;
				}
				else
				{
					// Both exits set the turn type back to ATTACK_MIN and still pass through
					// INPUT_END and the support-skill states. A timeout adds a 1-second wait; a
					// skip does not.
					BattleGlobalInterface.Parameter.SupportSkillInputTime -= Time.deltaTime;
	
					// 入力時間が切れたら援護スキルの入力を終了する
					if( BattleGlobalInterface.Parameter.SupportSkillInputTime <= 0.0f )
					{
						BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.ATTACK_MIN );	// 援護スキル発動がなくなった
						BattleGlobalInterface.UICenter.SetSkipButtonOut();
						BattleGlobalInterface.UICenter.SetInvokeTimeSkillOut();
						BattleGlobalInterface.UIBottom.SetSkillChargeOut();
						WaitForTime(1.0f, eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT_END);
					}
				}
				break;

			// The enemy's fight action starts here, before the support skill plays.
			case eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_INPUT_END:
				BattleGlobalInterface.UICenter.SetCooperationOut();
				BattleGlobalInterface.Enemy.RequestFightAction();
				m_eState = eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_START;
				break;

			// 援護スキルの画面演出
			case eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_START:
				// SetDisableDead is switched on before the support skill and off after it. The
				// same pair brackets the combination skill below.
				BattleGlobalInterface.Enemy.SetDisableDead( true );
				m_eState = eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL;
				break;

			case eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL:
				// Execute does not continue until the support-skill coroutine has finished.
				yield return StartCoroutine( BattleGlobalInterface.SkillManager.UseSupportSkill() );
				m_eState = eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_END;
				break;

			case eState.ATTACK_TURN_PLAYER_SUPPORT_SKILL_END:
				BattleGlobalInterface.Enemy.SetDisableDead( false );
				m_eState = eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN_START;
				break;

			// 連携スキルの画面演出
			case eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN_START:
				// With no combination skill, the cut-in and skill states are skipped.
				if( BattleGlobalInterface.SkillManager.IsExistCombinationSkill() == false )
				{
					m_eState = eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_START;
				}
				else
				{
					BattleGlobalInterface.SkillManager.CombinationSkillCutin();
					m_eState = eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN;
				}
				break;

			case eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN:
				if( BattleGlobalInterface.SkillManager.IsCombinationSkillCutinEnd() == false )
				{
					break;
				}
				m_eState = eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN_END;
				break;

			case eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_CUTIN_END:
				m_eState = eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_START;
				break;

			case eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_START:
				BattleGlobalInterface.Enemy.SetDisableDead( true );
				BattleGlobalInterface.SkillManager.UseCombinationSkill();
				m_eState = eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL;
				break;

			case eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL:
				if( BattleGlobalInterface.SkillManager.IsCombinationSkillEnd() == false )
				{
					break;
				}
				m_eState = eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_END;
				break;

			case eState.ATTACK_TURN_PLAYER_COMBINATION_SKILL_END:
				BattleGlobalInterface.Enemy.SetDisableDead( false );
				m_eState = eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_START;
				break;

			case eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_START:
				BattleGlobalInterface.Player.RequestDamageCountUpAction();
				m_eState = eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP;
				break;

			// Holds until the player's count-up action reports finished.
			case eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP:
				if( BattleGlobalInterface.Player.IsDamageCountUpAction() == false )
				{
					m_eState = eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_END;
				}
				break;

			case eState.ATTACK_TURN_PLAYER_DAMAGE_COUNT_UP_END:
				m_eState = eState.ATTACK_TURN_PLAYER_ATTACK_START;
				break;

			// プレイヤーの攻撃
			case eState.ATTACK_TURN_PLAYER_ATTACK_START:
				// The enemy's fight action is requested again here for the path that bypassed the
				// support-skill input states.
				BattleGlobalInterface.Enemy.RequestFightAction();
				BattleGlobalInterface.UIBottom.SetUnitsPlayerIn();
				m_eState = eState.ATTACK_TURN_PLAYER_ATTACK_EFFECT;
				break;

			case eState.ATTACK_TURN_PLAYER_ATTACK_EFFECT:
				// The float returned by DrawAttackEffect becomes the wait before the attack state.
				float fAttackEffectTime = BattleGlobalInterface.UIBottom.DrawAttackEffect();
				WaitForTime( fAttackEffectTime, eState.ATTACK_TURN_PLAYER_ATTACK );
				break;

			case eState.ATTACK_TURN_PLAYER_ATTACK:
				BattleGlobalInterface.Player.RequestAttackAction();
				// Enemy death is checked only after this fixed 1-second wait.
				WaitForTime( 1.0f, eState.ATTACK_TURN_PLAYER_ATTACK_END );
				break;

			// Enemy death is checked after the player's attack and again after the friend attack.
			// Either way, a win first applies the speed bonus and then waits 1 second.
			case eState.ATTACK_TURN_PLAYER_ATTACK_END:
				// 敵が死んでたら
				if( BattleGlobalInterface.Enemy.IsDead() == true )
				{
					SpeedBonusCheck();
					WaitForTime( 1.0f, eState.WIN_START );
				}
				else
				{
					// When the enemy survives, the judge counts and the combo are reset before the
					// friend attack.
					BattleGlobalInterface.Parameter.ResetJudgeCount();
					BattleGlobalInterface.Parameter.ResetCombo();
					m_eState = eState.ATTACK_TURN_PLAYER_FRIEND_START;
				}
				break;

			// プレイヤーの応援
			case eState.ATTACK_TURN_PLAYER_FRIEND_START:
				BattleGlobalInterface.Player.RequestFriendAttackAction();
				m_eState = eState.ATTACK_TURN_PLAYER_FRIEND;
				break;

			case eState.ATTACK_TURN_PLAYER_FRIEND:
				if( BattleGlobalInterface.Player.IsFriendAttackAction() == false )
				{
					m_eState = eState.ATTACK_TURN_PLAYER_FRIEND_END;
				}
				break;

			case eState.ATTACK_TURN_PLAYER_FRIEND_END:
				// 敵が死んでたら
				if( BattleGlobalInterface.Enemy.IsDead() == true )
				{
					SpeedBonusCheck();
					WaitForTime( 1.0f, eState.WIN_START );
				}
				else
				{
					// Second reset for the same counts, then a 1-second wait before the enemy
					// strikes.
					BattleGlobalInterface.Parameter.ResetJudgeCount();
					BattleGlobalInterface.Parameter.ResetCombo();
					WaitForTime(1.0f, eState.ATTACK_TURN_ENEMY_START);
				}
				break;

			// 敵のの攻撃
			case eState.ATTACK_TURN_ENEMY_START:
				// In the tutorial, the special gauge is raised to its full maximum here, before
				// the attack-end script runs.
				if( TutorialManager.IsTutorial() == true )
				{
					BattleGlobalInterface.Player.SetSpecialSkillGaugeMax( BattleCharacter.SPECIAL_GAUGE_MAX );

					yield return StartCoroutine( Tutorial("attackend") );
				}

				// The pre-attack and attack actions are both requested on this frame.
				// ATTACK_TURN_ENEMY then waits for IsAttackAction to turn false.
				BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.ENEMY_ATTACK );
				BattleGlobalInterface.CameraManager.PlayEnemyAttackAnimation();
				BattleGlobalInterface.Enemy.RequestPreAttackAction();
				BattleGlobalInterface.UICenter.SetEnemyAttackIn();
				BattleGlobalInterface.Enemy.RequestAttackAction();
				m_eState = eState.ATTACK_TURN_ENEMY;
				break;

			case eState.ATTACK_TURN_ENEMY:
				if( BattleGlobalInterface.Enemy.IsAttackAction() == false )
				{
					m_eState = eState.ATTACK_TURN_ENEMY_END;
				}
				break;

			// A defeated player skips ATTACK_TURN_END. This state therefore does that state's
			// AddTurn and the enemy's CancelAttackTurnAction itself before LOSE_START.
			case eState.ATTACK_TURN_ENEMY_END:
                BattleGlobalInterface.UICenter.SetEnemyAttackOut();
                BattleGlobalInterface.Player.CancelAttackTurnAction();

                // プレイヤーが死んでたら
                if( BattleGlobalInterface.Player.IsDead() == true )
                {
					BattleGlobalInterface.Parameter.AddTurn();
					BattleGlobalInterface.Enemy.CancelAttackTurnAction();
                    m_eState = eState.LOSE_START;
                }
                else {
                    WaitForTime(1.0f, eState.ATTACK_TURN_END);
                }
				break;

			// AddTurn counts the attack turn, so the following JUDGE compares the next turn number
			// against enemy_attack_timing.
			case eState.ATTACK_TURN_END:
				BattleGlobalInterface.Enemy.CancelAttackTurnAction();
				BattleGlobalInterface.CameraManager.StopEnemyAttackAnimation();
				BattleGlobalInterface.Parameter.AddTurn();
				BattleGlobalInterface.Player.RequestAttackTurnEndAction();
				BattleGlobalInterface.Enemy.RequestAttackTurnEndAction();
				m_eState = eState.JUDGE;
				break;

			//
			// プレイヤー必殺技
			//
			case eState.PLAYER_SPECIAL_SKILL_START:
				// Reached from either dance turn's leader button. The turn type is recorded, but
				// no save is written.
				BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.PLAYER_SPECIAL_SKILL );
				BattleGlobalInterface.CameraManager.Switch( BattleCameraManager.eType.PLAYER );
				BattleGlobalInterface.SkillManager.UsePlayerSpecialSkill();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se047", false );
				m_eState = eState.PLAYER_SPECIAL_SKILL;
				break;

			case eState.PLAYER_SPECIAL_SKILL:
				if( BattleGlobalInterface.SkillManager.IsPlayerSpecialSkillEnd() == false )
				{
					break;
				}
				m_eState = eState.PLAYER_SPECIAL_SKILL_END;
				break;

			// A win here waits 2 seconds rather than the 1 second used after the attack turn. A
			// surviving enemy waits 1 second and goes to JUDGE.
			case eState.PLAYER_SPECIAL_SKILL_END:
	            // 敵が死んでたら
	            if( BattleGlobalInterface.Enemy.IsDead() == true )
	            {
					SpeedBonusCheck();
	                WaitForTime(2.0f, eState.WIN_START);
	            }
	            else {
	                WaitForTime(1.0f, eState.JUDGE);
	            }
				break;

			//
			// 敵必殺技
			//
			case eState.ENEMY_SPECIAL_SKILL_START:
				// The enemy special reuses intro track 0, the same one attack turns pick when the
				// total is a multiple of INTRO_BGM_NUM.
				BattleGlobalInterface.Parameter.SetTurnType( BattleParameter.eTurnType.ENEMY_SPECIAL_SKILL );
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(
						BattleGlobalInterface.LevelManager.GetNumberBGM(),
						BattleGlobalInterface.LevelManager.GetIntroBGM( 0 ),
						SoundManager.VOLUME_DEFAULT,
						true,
						true );
				BattleGlobalInterface.CameraManager.Switch( BattleCameraManager.eType.ENEMY );
				BattleGlobalInterface.SkillManager.UseEnemySpecialSkill();
				BattleGlobalInterface.UIBottom.SetUnitsPlayerOut();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se047", false );
				m_eState = eState.ENEMY_SPECIAL_SKILL;
				break;

			case eState.ENEMY_SPECIAL_SKILL:
				if( BattleGlobalInterface.SkillManager.IsEnemySpecialSkillEnd() == false )
				{
					break;
				}
				m_eState = eState.ENEMY_SPECIAL_SKILL_END;
				break;

			// This end state checks only the player and goes to LOSE_START without a wait.
			case eState.ENEMY_SPECIAL_SKILL_END:
	            // プレイヤーが死んでたら
	            if( BattleGlobalInterface.Player.IsDead() == true )
	            {
	                m_eState = eState.LOSE_START;
	            }
	            else
	            {
	                m_eState = eState.JUDGE;
	            }
				break;

			//
			// ターン判定
			//
			case eState.JUDGE:
				// 必殺技発動可能
				if( BattleGlobalInterface.Enemy.IsEnableSpecialSkillUse() == true )
				{
					// Checks in priority order: an enemy able to use its special skill, then a
					// turn listed in enemy_attack_timing, then the next dance turn.
					m_eState = eState.ENEMY_SPECIAL_SKILL_START;
				}
				// アタックターンか
				else if( IsAttackTurn() == true )
				{
					m_eState = eState.ATTACK_TURN_START;
				}
				else
				{
					// フレーズごとの判定なのでターンはリセット
					if( BattleGlobalInterface.LevelManager.NextPhrase() == true )
					{
						// When NextPhrase reports true, ResetTurn is called. IsAttackTurn
						// therefore compares enemy_attack_timing against a count that restarts
						// with each phrase.
						BattleGlobalInterface.Parameter.ResetTurn();
					}
					m_eState = eState.ENEMY_TURN_START;
				}
				break;

			//
			// 勝ち
			//
			case eState.WIN_START:
				// 勝ち負け判定
				BattleGlobalInterface.Parameter.SetResult( Constant.eResult.WIN );
				// The result is set before any win presentation, so OnTransitionCB reads WIN even
				// if the screen is skipped.
				m_eState = eState.WIN_WHITE_OUT;
				break;

			case eState.WIN_WHITE_OUT:
				// White-out, then a 2-second wait. After that, WIN fades back in and starts the
				// ending.
				BattleGlobalInterface.UICenter.WhiteOut();
				WaitForTime( 2.0f, eState.WIN );
				break;

			case eState.WIN:
				BattleGlobalInterface.UICenter.WhiteIn();
				// The returned track is handed to the judgement UI below.
				SoundElement bgm = SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(
						BattleGlobalInterface.LevelManager.GetNumberBGM(),
						BattleGlobalInterface.LevelManager.GetEndingBGM(),
						1.0f,
						false,
						true );
				BattleGlobalInterface.CameraManager.PlayEndingAnimation( true );
				BattleGlobalInterface.Player.RequestEndingAction();
				BattleGlobalInterface.Enemy.SetVisible( false );
				BattleGlobalInterface.UIBottom.SetVisible( false );
				BattleGlobalInterface.UIBottomDamages.SetVisible( false );
				BattleGlobalInterface.UICenter.SetSkipButtonOut();
				BattleGlobalInterface.UITop.SetVisible( false );
				BattleGlobalInterface.UIJudgement.SetIn( BattleUIJudgement.eType.WIN, bgm );
				BattleGlobalInterface.UISkip.SetIn();

				m_eState = eState.WIN_END;
				break;

			case eState.WIN_END:
				// A press ends the win screen early. Otherwise it holds until the camera's ending
				// animation stops.
				if( Input.GetMouseButtonDown(0) == true )
				{
				}
				else if( BattleGlobalInterface.CameraManager.IsPlaying() == true )
				{
					break;
				}
				BattleGlobalInterface.UISkip.SetOut();
				m_eState = eState.END;
				break;

			//
			// 負け
			//
			case eState.LOSE_START:
				// Saves before the result is set. A restart from this save reaches the
				// zero-hit-point branch of PRELUDE_END if the saved hit points are zero or less.
				BattleSaveData.Save();
				BattleGlobalInterface.CameraManager.StopEnemyAttackAnimation();
				BattleGlobalInterface.CameraManager.Switch( BattleCameraManager.eType.PLAYER );
				BattleGlobalInterface.Parameter.SetResult( Constant.eResult.LOSE );
				WaitForTime( 1.0f, eState.LOSE );
				break;

			case eState.LOSE:
				m_eState = eState.LOSE_CONTINUE_START;
				break;

			case eState.LOSE_CONTINUE_START:
				BattleGlobalInterface.ContinueManager.StartContinueProcess();
				m_eState = eState.LOSE_CONTINUE;
				break;

			// CONTINUE goes back to JUDGE to keep fighting, RETIRE ends the battle, and
			// RETURN_TITLE leaves at once. Any other result keeps polling.
			case eState.LOSE_CONTINUE:
				switch( BattleGlobalInterface.ContinueManager.GetResult() )
				{
				case BattleContinueManager.eResult.CONTINUE:
					m_eState = eState.LOSE_CONTINUE_END;
					break;

				case BattleContinueManager.eResult.RETIRE:
					m_eState = eState.LOSE_END;
					break;

				case BattleContinueManager.eResult.RETURN_TITLE:
					SceneManager.Instance.RequestTransition( SceneManager.eScene.Title );
					yield break;
				}
				break;

			case eState.LOSE_CONTINUE_END:
				m_eState = eState.JUDGE;
				break;

			case eState.LOSE_END:
				m_eState = eState.END;
				break;
				
			//
			// 待機（指定された時間を待機したら遷移する）
			//
			case eState.WAIT_START:
				// Only WaitForTime enters WAIT_START.
				m_fTime = 0.0f;
				m_eState = eState.WAIT;
				break;

			case eState.WAIT:
				{
					m_fTime += Time.deltaTime;
					if( m_fTime >= m_fWaitTime )
					{
						m_eState = eState.WAIT_END;
					}
				}
				break;

			case eState.WAIT_END:
				// Resumes the state stored by WaitForTime.
				m_eState = m_eNextState;
				break;

			case eState.END:
				// Both the win and the lose endings leave through here to the result scene.
				SceneManager.Instance.RequestTransition( SceneManager.eScene.BattleResult );
				yield break;
			}

			// Mirrors the state into the shared interface once per frame, after this frame's
			// transition. Paths that end with yield break skip it.
			BattleGlobalInterface.Instance.SceneState = m_eState;

			yield return null;
		}
	}

	//
	// 指定した時間待機し、その後指定のステートに遷移する
	//
	protected void WaitForTime( float t, eState next )
	{
		// Takes effect from the next frame: WAIT_START zeroes the timer, WAIT accumulates it and
		// WAIT_END switches. A call such as WaitForTime(1.0f, JUDGE) at 60 fps spends about 60
		// WAIT frames plus two more before JUDGE. Calling it again before the wait ends replaces
		// both stored values.
		m_fWaitTime = t;
		m_eNextState = next;
		m_eState = eState.WAIT_START;
	}

	//
	// 敵がアタックを行うかの判定
	//
	protected bool IsAttackTurn()
	{
		// A linear search of enemy_attack_timing for the current turn number. Order and duplicates
		// do not matter, and an empty list never gives an attack turn.
		bool bResult = false;
		List<int> aiTurn = BattleGlobalInterface.Parameter.GetStageParameter().enemy_attack_timing;
		for( int i = 0; i < aiTurn.Count; i++ )
		{
            if (aiTurn[i] == BattleGlobalInterface.Parameter.GetTurn()) {
				bResult = true;
				break;
			}
		}
		return bResult;
	}

	//
	// スピードクリアボーナス判定
	//
	protected void SpeedBonusCheck()
	{
		// Pays only when the stage sets speed_bonus_turn above zero and the battle was won within
		// that many attack turns. For example, speed_bonus_turn 3 pays at totals 1 to 3 but not at
		// 4.
		BattleParameter param = BattleGlobalInterface.Parameter;

		int iSpeedTurn = param.GetStageParameter().speed_bonus_turn;
		if( iSpeedTurn <= 0 )
			return;

		if( iSpeedTurn < param.GetAttackTurnTotal() )
			return;

		// The bonus is speed_bonus scaled by the max-combo ratio and truncated; for example, 1000
		// and a ratio of 1.25 give 1250.
		int iBonus = (int)(BattleGlobalInterface.Parameter.GetStageParameter().speed_bonus * BattleParameter.CalcScoreComboRatio( param.GetComboMax() ));
		param.AddScore( iBonus );
		BattleGlobalInterface.UICenter.DrawSpeedClearBonus( iBonus );
		BattleGlobalInterface.DropManager.DrawingLeader();
	}

	//
	// ポーズ時はゲームをいったん止める
	//
	void OnApplicationPause( bool pauseStatus )
	{
		// Unity calls this when the application pauses or resumes. It is ignored in the tutorial,
		// and a resume (false) does nothing here. The null check covers a callback that arrives
		// when no PauseManager exists.
		if( TutorialManager.IsTutorial() == true )
		{
			return;
		}
		if( pauseStatus == true )
		{
			if( BattleGlobalInterface.PauseManager != null )
			{
				BattleGlobalInterface.PauseManager.StartPauseProcess();
			}
		}
	}

	//
	// 終了待機
	//
	public override IEnumerator OnTransitionCB( SceneManager.eScene next )
	{
		//
		// 情報更新
		//
		BattleParameter.Stage stage = BattleGlobalInterface.Parameter.GetStageParameter();
		// Indexed by LevelManager.eJudge values. It is copied into the result after the switch.
		int[] judge = BattleGlobalInterface.Parameter.GetJudgeCountTotal();

		UserDataStructures.BattleResult result = UserDataManager.GetBattleResult();
		BattleGlobalInterface.Parameter.SetScore( BattleGlobalInterface.Parameter.GetScore() );

		// ステージ情報
		result.m_lScore = BattleGlobalInterface.Parameter.GetScore();
		// Only WIN and LOSE fill the reward fields; any other result leaves them as they were.
		switch( BattleGlobalInterface.Parameter.GetResult() )
		{
		case Constant.eResult.WIN:
			result.m_eResult = Constant.eResult.WIN;
			result.m_iExperience = stage.win_exp;

			// 比率計算
			int iTotalButton = 0;
			for( int i = 0; i < judge.Length; i++ )
			{
				iTotalButton += judge[i];
			}
			float fRate = 0.0f;
			if( iTotalButton > 0 )
			{
				// The share of GOOD and PERFECT among all judgements. For example, 30 GOOD, 10
				// PERFECT and 80 in total give a rate of 0.5. With bonus_power 100, that adds 50
				// to win_power.
				fRate = (float)( judge[(int)LevelManager.eJudge.GOOD] + judge[(int)LevelManager.eJudge.PERFECT] ) / (float)iTotalButton;
			}

			// Bonuses are truncated; for example, bonus_berry 30 at a rate of 0.5 adds 15 to
			// win_berry.
			result.m_iGrowPower = stage.win_power + (int)( stage.bonus_power * fRate );
			result.m_iBerry = stage.win_berry + (int)( stage.bonus_berry * fRate );
			result.m_iDancePoint = stage.win_point;

			Debug.Log( "fRate = " + fRate.ToString() );
			Debug.Log( "stage.win_power = " + stage.win_power.ToString() );
			Debug.Log( "stage.win_berry = " + stage.win_berry.ToString() );
			Debug.Log( "stage.bonus_power = " + stage.bonus_power.ToString() );
			Debug.Log( "stage.bonus_berry = " + stage.bonus_berry.ToString() );

			// Counts trophy thresholds in order and stops at the first one the score misses. For
			// example, thresholds {1000, 5000, 9000} and a score of 6000 give 2.
			int iTrophy = 0;
			for( int i = 0; i < stage.trophy.Length; i++ )
			{
				if( result.m_lScore < stage.trophy[i] )
				{
					break;
				}

				iTrophy++;
			}
			// Rebuilds the drop list. IDs of zero or below are skipped, and each remaining ID
			// becomes a new character with zero experience.
			result.m_aGetList.Clear();
			for( int i = 0; i < BattleGlobalInterface.DropManager.GetCharacterIDList().Count; i++ )
			{
				if( BattleGlobalInterface.DropManager.GetCharacterIDList()[i] <= 0 )
				{
					continue;
				}
				UserDataStructures.Character character = new UserDataStructures.Character();
				character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( BattleGlobalInterface.DropManager.GetCharacterIDList()[i] );
				character.SetExperience( 0 );

				UserDataStructures.Present.GetCharacterInfo info = new UserDataStructures.Present.GetCharacterInfo();
				info.m_Character = character;
				result.m_aGetList.Add( info );
			}

			// チュートリアルだったらシーン終了時にリーダーカードを入手
			if( TutorialManager.IsTutorial() == true )
			{
				// If no leader dropped, the tutorial awards the stage's enemy character and
				// replaces the score with enemy_get_score. The trophy count above was already
				// computed from the earlier score.
				int leader_character_id = BattleGlobalInterface.DropManager.GetLeaderCharacterID();
				if( leader_character_id <= 0 )
				{
					result.m_lScore = BattleGlobalInterface.Parameter.GetStageParameter().enemy_get_score;
					leader_character_id = BattleGlobalInterface.Parameter.GetStageParameter().enemy_characterID;
				}
				if( leader_character_id > 0 )
				{
					UserDataStructures.Character character = new UserDataStructures.Character();
					character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( leader_character_id );
					character.SetExperience( 0 );

					UserDataStructures.Present.GetCharacterInfo info = new UserDataStructures.Present.GetCharacterInfo();
					info.m_Character = character;
					result.m_aGetList.Add( info );
				}
				// Only in the tutorial is the trophy count written straight into the saved stage
				// record, and only if that record exists.
				UserDataStructures.Stage save = UserDataManager.GetStageFromStageID( stage.StageID );
				if( save != null )
				{
					save.m_iTrophy = iTrophy;
				}
			}
			result.m_iTrophy = iTrophy;
			break;

		case Constant.eResult.LOSE:
			result.m_eResult = Constant.eResult.LOSE;
			result.m_iExperience = stage.lose_exp;
			result.m_iGrowPower = stage.lose_power;
			result.m_iBerry = stage.lose_berry;
			result.m_iDancePoint = stage.lose_point;
			break;
		}
		result.m_iCombo = BattleGlobalInterface.Parameter.GetComboMax();
		judge.CopyTo( result.m_aiJudge, 0 );
		// Uses the same condition as SpeedBonusCheck, but is recorded for both wins and losses.
		int speed_bonus_turn = BattleGlobalInterface.Parameter.GetStageParameter().speed_bonus_turn;
		if( speed_bonus_turn > 0 &&
			BattleGlobalInterface.Parameter.GetAttackTurnTotal() <= speed_bonus_turn )
		{
			result.m_bSpeedBonus = true;
		}
		else
		{
			result.m_bSpeedBonus = false;
		}

		// プレイヤーキャラ情報
		result.m_User = new UserDataStructures.User();
		// A new User holds the projected totals: current experience and berry plus this battle's
		// gains. The stored user is only read here.
		result.m_User.SetExperience( UserDataManager.GetUser().GetExperience() + result.m_iExperience );
		result.m_User.m_iBerry = UserDataManager.GetUser().m_iBerry + result.m_iBerry;

		UserDataStructures.Character pchar = new UserDataStructures.Character();
		// The player character is looked up again by its ID and given its total experience plus
		// the experience earned here.
		pchar.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( BattleGlobalInterface.Player.GetCharacter().m_Character.charaID );
		pchar.SetExperience( BattleGlobalInterface.Player.GetCharacter().m_iExperienceTotal + result.m_iExperience );
		result.m_Character = pchar;

		UserDataStructures.BattleResult.Log log = new UserDataStructures.BattleResult.Log();
		log.m_iStageID = stage.StageID;
		log.m_iLeaderCharacterID = stage.enemy_characterID;
		log.m_eResult = result.m_eResult;
		log.m_iAttackTurn = BattleGlobalInterface.Parameter.GetAttackTurnTotal();
		// The log list is not cleared here, so each battle appends one entry.
		result.m_aLogList.Add( log );

		// Keeps only skills the user data knows about; IDs it returns null for are skipped.
		result.m_aCombinationSkill.Clear();
		List<CombinationSkill> aCombinationSkillList = BattleGlobalInterface.LogManager.GetCombinationSkillList();
		for( int i = 0; i < aCombinationSkillList.Count; i++ )
		{
			UserDataStructures.CombinationSkill skill = UserDataManager.GetCombinationSkill( aCombinationSkillList[i].combinationSkillID );
			if( skill == null )
			{
				continue;
			}
			result.m_aCombinationSkill.Add( skill );
		}

		// チュートリアルの場合
		if( TutorialManager.IsTutorial() == true )
		{
			// チュートリアルダンス終了を見る
			while( true )
			{
				// Advances the tutorial script, at least once, until the command just passed marks
				// the end of the ending dance, then advances one more step.
				TutorialScriptParser.CommandList scriptlist = TutorialManager.ScriptParser.GetCommandList();
				TutorialManager.ScriptParser.Next();
				if( scriptlist.IsTimingEndingDanceEnd() == true )
				{
					break;
				}
			}
			TutorialManager.ScriptParser.Next();
		}
		else
		{
			// 通信リクエスト作成
			while( true )
			{
				// Builds the result request from the battle type and, for ordinary battles, from
				// the stage type. The inner loop then polls it once per frame.
				UserDataStructures.Transition transition = UserDataManager.GetTransition();
				switch( transition.m_eBattleType )
				{
				case Constant.eBattleType.DANCE_HALL:
					m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( NetworkManager.eAPI.HALL_RESULT );
					break;

				case Constant.eBattleType.EVENT_DANCE_HALL:
					m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( NetworkManager.eAPI.HALL_EVENT_RESULT );
					break;

				default:
					switch( stage.type )
					{
					case Stage.eType.DAYS:
						m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( NetworkManager.eAPI.STAGE_WEEK_RESULT );
						break;

					case Stage.eType.GUERRILLA:
						m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( NetworkManager.eAPI.STAGE_GUERRILLA_RESULT );
						break;

					default:
						m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( NetworkManager.eAPI.STAGE_RESULT );
						break;
					}
					break;
				}

				// 通信終了待ち
				while( true )
				{
					// さっきの通信に失敗していたら、通信をリトライする
					bool bRetry = false;

					// 通信が終わったら
					if( m_NetworkRequest.IsEnd() == true )
					{
						// 結果によって終了通知を行える方法を変える
						switch( m_NetworkRequest.GetResult() )
						{
						// 通信失敗のときはタイトルに飛ばす
						case NetworkRequest.eResult.RETURN_TITLE:
							// RETURN_* results replace the next scene and SUCCESS keeps it. Any
							// other finished result falls through to the retry below.
							m_eOverrideNextScene = SceneManager.eScene.Title;
							yield break;

						case NetworkRequest.eResult.RETURN_SELECT_STAGE:
							m_eOverrideNextScene = SceneManager.eScene.SelectStage;
							yield break;

						case NetworkRequest.eResult.RETURN_DANCE_HALL:
							m_eOverrideNextScene = SceneManager.eScene.DanceHall;
							yield break;

						case NetworkRequest.eResult.SUCCESS:
							yield break;
						}
	
						bRetry = true;
					}

					if( bRetry == true )
					{
						// Destroys the finished request and breaks to the outer loop, which
						// creates a fresh request of the same kind.
						Destroy( m_NetworkRequest );
						break;
					}

					yield return null;
				}
			}
		}

		yield break;
	}

	//
	// 終了待機
	//
	public override IEnumerator OnDestroyCB()
	{
		// Switches the tutorial back to its normal table and runs the base teardown. It then stops
		// all sound, uninitializes the shared battle interface and deletes this battle's save.
		if( TutorialManager.IsTutorial() == true )
		{
			TutorialManager.ScriptParser.Switch( TutorialScriptParser.eTable.NORMAL );
		}

		yield return StartCoroutine( base.OnDestroyCB() );

		SingletonMonoBehaviour<SoundManager>.Instance.StopMusic();
		SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();

		BattleGlobalInterface.Instance.UnInitialize();

		// セーブデータを消す
		BattleSaveData.Delete();

		// Restores the tap effect turned off in Setup.
		SingletonMonoBehaviour<GlobalInterface>.Instance.SetEnableEffTap( true );

		yield break;
	}

	// チュートリアル制御
	// 処理方法
	// １．セリフのセット
	// ２．次の状態に進む
	//
	// ３．メッセージがある場合
	// continueがtrueの場合は、メッセージも切り替わる
	// それ以外はメッセージを非表示
	//
	// ４．OKメッセージがある場合
	// continueがtrueの場合は、次のメッセージに進んでも継続して表示
	// それ以外は次のメッセージに切り替える前に非表示にする
	public IEnumerator Tutorial( string timing )
	{
		// Returns at once unless the current script command is for this timing. Dance-turn
		// commands also need their turn number to match the current dance turn, and gauge-max
		// commands need the player's special skill to be usable.
		TutorialScriptParser.CommandList scriptlist = TutorialManager.ScriptParser.GetCommandList();

		// 指定のタイミングならば
		if( scriptlist.IsTiming( timing ) == false )
		{
			yield break;
		}

		// リズムデータ
		if( scriptlist.IsTimingPlayerDanceTurn() == true )
		{
			TutorialScriptParser.CommandDanceTurn dance_turn = scriptlist.GetDanceTurn();
			if( dance_turn == null ||
				dance_turn.m_iTurn != BattleGlobalInterface.Parameter.GetDanceTurn() )
			{
				yield break;
			}
		}

		// スペシャル
		if( scriptlist.IsTimingSpecialSkillGaugeMax() == true &&
			BattleGlobalInterface.Player.IsEnableSpecialSkillUse() == false )
		{
			yield break;
		}

		while( true )
		{
			scriptlist = TutorialManager.ScriptParser.GetCommandList();

			if( m_TutorialDanceTurn == null )
			{
				m_TutorialDanceTurn = scriptlist.GetDanceTurn();
			}

			TutorialScriptParser.CommandMessage message = scriptlist.GetMessage();
			if( message != null )
			{
				// The skip-button flag is passed only outside the prelude, and only when the
				// command itself allows skipping.
				TutorialManager.UITutorials.SetMessageType( message.m_eMessageType, scriptlist.IsTimingPrelude()==false && scriptlist.IsCommandSkip() );
				TutorialManager.UITutorials.SetMessage( message.GetMessage() );

				// 次のメッセージがない場合は、メッセージ終了を検知するまでループさせる
				if( scriptlist.IsNextMessagesEnd() == false )
				{
					// Advances and returns without hiding the message, so the battle carries on
					// while it stays on screen.
					TutorialManager.ScriptParser.Next();
					yield break;
				}

				// メッセージ終了ループ
				while( true )
				{
					// スキップボタンが押されたら終了
					if( TutorialManager.UITutorials.IsClickSkipButton() == true )
					{
						// Skip hides the message and advances past every consecutive skippable
						// command that has no scene target. If a gauge-max command is met on the
						// way, it fills the special gauge and enables the buttons.
						TutorialManager.UITutorials.SetMessageType( UITutorials.eMessageType.NONE );
						while( true )
						{
							scriptlist = TutorialManager.ScriptParser.GetCommandList();
							if( scriptlist.IsTimingSpecialSkillGaugeMax() == true )
							{
								BattleGlobalInterface.Player.SetSpecialSkillGaugeMax( BattleCharacter.SPECIAL_GAUGE_MAX );
								BattleGlobalInterface.UIBottom.SetEnableButton( true );
							}
							if( scriptlist.IsCommandSkip() == true &&
								scriptlist.GetScene() == SceneManager.eScene.Invalid )
							{
								TutorialManager.ScriptParser.Next();
							}
							else
							{
								break;
							}
						}
						yield break;
					}
					// 背景タッチで今のページを終了
					else if( TutorialManager.UITutorials.IsClickBGFadeButton() == true )
					{
						// A background press advances one command and leaves the wait loop to
						// finish this message.
						TutorialManager.ScriptParser.Next();
						break;
					}
					else
					{
						// Waits one frame for a press.
						yield return null;
					}
				}

				// Enables the buttons when a gauge-max message is dismissed by a background press.
				if( scriptlist.IsTimingSpecialSkillGaugeMax() == true )
				{
					BattleGlobalInterface.UIBottom.SetEnableButton( true );
				}

				// フェードを残す必要がない場合はここで非表示にする
				if( message.m_bContinue == false )
				{
					TutorialManager.UITutorials.SetMessageType( UITutorials.eMessageType.NONE );
				}
			}
			// バトル中断コマンドでなければ終了
			if( scriptlist.IsCommandBattleSuspend() == false )
			{
				// These checks use the command just shown, not the one after Next. The loop
				// repeats only inside a battle-suspend sequence, showing message after message
				// until its end command.
				break;
			}
			// バトル中断終了
			if( scriptlist.IsCommandBattleSuspendEnd() == true )
			{
				break;
			}

			yield return null;
		}
		yield break;
	}

	// 60fps設定
	public override int GetDefaultFPS()
	{
		// One-frame state steps in Execute scale with this rate. Waits measured with
		// Time.deltaTime do not.
		return 60;
	}
}
