/*
 * Runs the tutorial scene as a frame-by-frame state machine driven by the tutorial script. Setup
 * picks the background music and initializes the tutorial UI. Outside the tutorial, it also
 * downloads missing resources in batches, with retry and quit dialogs, before loading parameters
 * and user data; it ends by setting the state to START. Execute then reads one command list at a
 * time from TutorialManager.ScriptParser and branches into a message, a character draw with its
 * result and detail screens, or user registration through a network request, returning to
 * SCRIPT_CHECK_START after each. The scene leaves when a command names another scene or the script
 * ends, and OnDestroyCB then sends TUTORIAL_REGIST to the server.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// チュートリアルシーン
/// </summary>
public class TutorialScene : SceneBase {
	/// <summary>
	/// Steps of the resource download loop in Setup; START is the default value, so a fresh scene
	/// begins by fetching the download list.
	/// </summary>
	public enum eDownloadState
	{
		START,

		RUN,

		CONTINUE_START,

		CONTINUE,

		CONTINUE_END,

		QUIT_START,

		QUIT,

		QUIT_END,

				END,
	}

	// シーンのステート
	public enum eState {
		NONE = 0,

		START,                                  // 開始
		SCRIPT_CHECK_START,						// スクリプト調査開始
		SCRIPT_CHECK,							// スクリプト調査
		SCRIPT_CHECK_END,						// スクリプト調査終了
		MESSAGE_START,
		MESSAGE,
		MESSAGE_END,
		SUPPORT_DRAWING_START,
		SUPPORT_DRAWING,
		SUPPORT_DRAWING_RESULT_START,
		SUPPORT_DRAWING_RESULT,
		SUPPORT_DRAWING_RESULT_END,
		SUPPORT_DRAWING_END,
		CHARACTER_INFORMATION_START,
		CHARACTER_INFORMATION,
		CHARACTER_INFORMATION_END,
		USER_REGIST_START,
		USER_REGIST,
		USER_REGIST_NOTICE_START,
		USER_REGIST_NOTICE,
		USER_REGIST_NOTICE_END,
		USER_REGIST_INVITE_NOTICE_START,
		USER_REGIST_INVITE_NOTICE,
		USER_REGIST_INVITE_NOTICE_END,
		USER_REGIST_END,
		END,									// 終了

		NETWORK,								// 通信中
	}

	// コマンドリスト
	private TutorialScriptParser.CommandList m_CommandList;

	// メッセージコマンド
	private TutorialScriptParser.CommandMessage m_CommandMessage;

	// 支援抽選コマンド
	private TutorialScriptParser.CommandSupportDrawing m_CommandSupportDrawing;

	// アクティブなリザルト情報
	private UITutorials.ResultInfo m_ResultActive = null;

	// 終了判定
	private bool m_bEnd = false;

	/// <summary>
	/// Only Setup reads and writes this, and only outside the tutorial.
	/// </summary>
	private TutorialScene.eDownloadState m_eDownloadState;

	// ステート
	private TutorialScene.eState m_eState = TutorialScene.eState.NONE;
	/// <summary>
	/// Where the NETWORK state returns on a WARNING_PREV result; SetNetworkState sets it together
	/// with m_eNextState.
	/// </summary>
	private TutorialScene.eState m_ePrevState = TutorialScene.eState.NONE;
	/// <summary>
	/// Where the NETWORK state goes on any result other than WARNING_PREV or RETURN_TITLE.
	/// </summary>
	private TutorialScene.eState m_eNextState = TutorialScene.eState.NONE;

	// 抽選キャラクター
	private UserDataStructures.Character m_DrawingCharacter = new UserDataStructures.Character();

	/// <summary>
	/// Prepares the scene before Execute runs; it must finish so m_eState moves from NONE to START,
	/// since Execute has no case for NONE and would only keep yielding.
	/// </summary>
	public override System.Collections.IEnumerator Setup( System.Collections.Hashtable args ) {
		if (TutorialManager.IsTutorial()) {
			var list = TutorialManager.ScriptParser.GetCommandList();
			// The part of the step name before the first underscore picks the music, so a step of
			// "8_2" gives "8"; a step without an underscore is used whole.
			var split = list.m_strStep.Split("_"[0]);
			switch (split[0]) {
			case "8":
				SoundManager.Instance.PlayBGM("bgmSkitBefore", "bgm_skit_before");
				break;
			case "10":
				SoundManager.Instance.PlayBGM("bgmSkitAfter", "bgm_skit_after");
				break;
			default:
				SoundManager.Instance.PlayBGM("bgmGalmetroCard", "bgm_vivrecard");
				break;
			}
		} else {
			SoundManager.Instance.PlayBGM("bgmGalmetroCard", "bgm_vivrecard");
		}

		// グローバルインターフェース
		TutorialGlobalInterface.CreateInstance(this);
		// The download, character and name screens used later come from this interface, so its
		// initialization is awaited first.
		yield return StartCoroutine(TutorialGlobalInterface.Instance.Initialize(this));


		if (!TutorialManager.IsTutorial()) {
			// Downloading runs only outside the tutorial and only when
			// ApplicationSettings.Resource.m_LoadResources is false.
			if (!ApplicationSettings.Resource.m_LoadResources) {
				System.Collections.Generic.List<string> downloadList = null;


				bool bEnd = false;
				// Each pass handles one download state and then waits a frame, so the dialog
				// states poll their buttons once per frame.
				while (!bEnd) {
					switch (this.m_eDownloadState) {
					case TutorialScene.eDownloadState.START:
						yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.GetDownLoadList(delegate(System.Collections.Generic.List<string> ret) {
							downloadList = ret;
						}, true));
						// An empty list goes straight to END, so RUN never divides by a zero file
						// count.
						if (downloadList.Count <= 0) {
							this.m_eDownloadState = TutorialScene.eDownloadState.END;
						} else {
							this.m_eDownloadState = TutorialScene.eDownloadState.RUN;
						}
						break;
					case TutorialScene.eDownloadState.RUN: {
						GlobalInterface.UINowLoading.NowLoadingEnd();

						yield return StartCoroutine(TutorialGlobalInterface.Instance.CreateDownLoad());

						int filenum = downloadList.Count;
						int index = 0;
						System.Collections.Generic.List<NetworkElement_resource> resourceList = new System.Collections.Generic.List<NetworkElement_resource>();
						// Keeps looping until every file has been queued and the network manager
						// reports it is done, so the last requests are awaited too.
						while ((index < downloadList.Count) || (!NetworkManager.Instance.IsEnd())) {
							// Tops the queue up to at most 5 requests in flight: with 2 pending, 3
							// more are added, stopping early when the list runs out.
							if ((index < filenum) && (NetworkManager.Instance.GetRequestCount() < 5)) {
								int post = 5 - NetworkManager.Instance.GetRequestCount();
								for (int i = 0; i < post; i++) {
									NetworkElement_resource resource = NetworkManager.Instance.gameObject.AddComponent<NetworkElement_resource>();
									resource.SetURL(downloadList[index]);
									NetworkManager.Instance.Request(resource);
									resourceList.Add(resource);
									index++;
									if (index >= filenum) {
										break;
									}
								}
							}


							// Progress counts queued files, not finished ones: 6 of 12 queued
							// shows 0.5 even before any has completed.
							float progress = (float)index / filenum;
							TutorialGlobalInterface.DownLoad.SetProgress(progress);
							yield return null;
						}

						TutorialGlobalInterface.DownLoad.SetOut(false);

						// A single failed request sends the loop to the retry dialog; if all
						// succeeded the loop ends.
						if (resourceList.FindIndex((NetworkElement_resource resource) => {
							return !resource.IsSuccess();
						}) >= 0) {
							this.m_eDownloadState = TutorialScene.eDownloadState.CONTINUE_START;
						} else {
							this.m_eDownloadState = TutorialScene.eDownloadState.END;
						}
						break;
					}
					case TutorialScene.eDownloadState.CONTINUE_START:
						// Waits out the half-second delay set when the quit dialog was declined,
						// so one dialog closes before the next opens.
						if (Utility.IsWaitForTime()) {
							break;
						}
						GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
						GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogContainMessage(9908, null), UIManager.GetDialogContainMessage(9800, null));
						GlobalInterface.UIDialogConfirm.SetIn(false);
						this.m_eDownloadState = TutorialScene.eDownloadState.CONTINUE;
						break;
					case TutorialScene.eDownloadState.CONTINUE:
						if (GlobalInterface.UIDialogConfirm.IsClickYesButton()) {
							GlobalInterface.UIDialogConfirm.SetOut(false);
							this.m_eDownloadState = TutorialScene.eDownloadState.CONTINUE_END;
						} else if (GlobalInterface.UIDialogConfirm.IsClickNoButton()) {
							GlobalInterface.UIDialogConfirm.SetOut(false);
							// Declining the retry pauses half a second and then asks whether to
							// quit.
							Utility.WaitForTime(0.5f);
							this.m_eDownloadState = TutorialScene.eDownloadState.QUIT_START;
						} else {
							break;
						}
						break;
					case TutorialScene.eDownloadState.CONTINUE_END:
						// Retrying restarts at START, which asks ResourceManager for a fresh list
						// instead of reusing the earlier requests.
						this.m_eDownloadState = TutorialScene.eDownloadState.START;
						break;
					case TutorialScene.eDownloadState.QUIT_START:
						if (Utility.IsWaitForTime()) {
							break;
						}
						GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
						GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogContainMessage(9908, null), UIManager.GetDialogContainMessage(9801, null));
						GlobalInterface.UIDialogConfirm.SetIn(false);
						this.m_eDownloadState = TutorialScene.eDownloadState.QUIT;
						break;
					case TutorialScene.eDownloadState.QUIT:
						if (GlobalInterface.UIDialogConfirm.IsClickYesButton()) {
							GlobalInterface.UIDialogConfirm.SetOut(false);
							this.m_eDownloadState = TutorialScene.eDownloadState.QUIT_END;
						} else if (GlobalInterface.UIDialogConfirm.IsClickNoButton()) {
							GlobalInterface.UIDialogConfirm.SetOut(false);
							Utility.WaitForTime(0.5f);
							// Declining to quit goes back to the retry question after the same
							// half-second delay.
							this.m_eDownloadState = TutorialScene.eDownloadState.CONTINUE_START;
						} else {
							break;
						}
						break;
					case TutorialScene.eDownloadState.QUIT_END:
						// The state stays QUIT_END, so Quit is called again on each frame while
						// this loop keeps running.
						UnityEngine.Application.Quit();
						break;
					case TutorialScene.eDownloadState.END:
						bEnd = true;
						break;
					}
					yield return null;
				}


				downloadList = null;
				// The loading display is shown again before the remaining data loads.
				GlobalInterface.UINowLoading.NowLoadingStart(0f);

				SingletonMonoBehaviour<ResourceManager>.Instance.DeletePackList();
				SoundManager.Instance.AddDefaultCueSheet();
				ParameterManager.Instance.Load();
				UserDataManager.Instance.Initialize();
			}
		}

		// Execute reaches the script and tutorial UI through TutorialManager, so its
		// initialization is awaited before the state becomes START.
		TutorialManager.CreateInstance();
		yield return StartCoroutine(TutorialManager.Instance.Initialize());

		m_eState = TutorialScene.eState.START;
		yield break;
	}

	/// <summary>
	/// Runs one state step per frame. If SceneManager reports a transition in progress, the
	/// coroutine stops and this scene no longer advances.
	/// </summary>
	public override IEnumerator Execute( System.Collections.Hashtable args ) {
		while( true ) {
			if( SceneManager.Instance.IsTransitioning() == true ) {
				// 遷移中はこのシーンは動かない
				yield break;
			}

			switch( m_eState ) {
			case eState.START:
				m_eState = eState.SCRIPT_CHECK_START;
				break;
			case eState.SCRIPT_CHECK_START:
				{
					// m_bEnd was set in SCRIPT_CHECK from the previous command list, so the script
					// ends only after that last command's message, draw or registration has been
					// handled.
					if (m_bEnd) {
						m_eState = eState.END;
					} else {
						m_CommandList = TutorialManager.ScriptParser.GetCommandList();


						SceneManager.eScene eNextScene = m_CommandList.GetScene();
						// A command naming any scene other than Invalid or Tutorial hands control
						// to that scene and stops here, without advancing the parser past it.
						switch (eNextScene) {
						case SceneManager.eScene.Invalid:
						case SceneManager.eScene.Tutorial:
							break;
						default:
							SceneManager.Instance.RequestTransition(eNextScene, null);
							yield break;
						}


						string motion_name = m_CommandList.GetMotion();
						if (motion_name != string.Empty) {
							TutorialGlobalInterface.Character.PlayMotion(motion_name);
						}

						// The parser moves on at once, so m_CommandList keeps the current command
						// while the parser already points at the next one.
						TutorialManager.ScriptParser.Next(true);

						m_eState = eState.SCRIPT_CHECK;
					}
				}
				break;
			case eState.SCRIPT_CHECK:
				m_bEnd = this.m_CommandList.IsCommandEnd();


				// The character shown is m_DrawingCharacter from the last draw, or an empty
				// Character if no draw has happened yet.
				if (m_CommandList.IsCommandSupportShow()) {
					yield return StartCoroutine(TutorialManager.UITutorials.SetCharacter(m_DrawingCharacter));
				} else {
					TutorialManager.UITutorials.DeleteCharacter();
				}


				TutorialScriptParser.CommandItem item = this.m_CommandList.GetItem();
				if (item != null) {
					// An item on the command is granted as soon as the command is read, before its
					// message or draw.
					UserDataManager.AddItem(item.m_eItemID, item.m_iNumber);
					Debug.Log("item id = " + ((int)item.m_eItemID).ToString() + " number = " + item.m_iNumber.ToString());
				}


				// Registration takes priority over a message, and a message over a draw. If none
				// are present the next command is checked.
				if (m_CommandList.IsCommandUserRegist()) {
					m_eState = eState.USER_REGIST_START;
				} else {
					m_CommandMessage = m_CommandList.GetMessage();
					if (m_CommandMessage != null) {
						m_eState = eState.MESSAGE_START;
					} else {
						m_CommandSupportDrawing = m_CommandList.GetSupportDrawing();
						if (m_CommandSupportDrawing != null) {
							m_eState = eState.SUPPORT_DRAWING_START;
						} else {
							m_eState = eState.SCRIPT_CHECK_START;
						}
					}
				}
				break;
			case eState.SCRIPT_CHECK_END:
				m_eState = eState.END;
				break;
			case eState.MESSAGE_START:
				// メッセージウインドウのセット
				TutorialManager.UITutorials.SetMessageType(m_CommandMessage.m_eMessageType, m_CommandList.IsCommandSkip());
				TutorialManager.UITutorials.SetMessage(m_CommandMessage.GetMessage());
				m_eState = eState.MESSAGE;
				break;
			case eState.MESSAGE:
				if (TutorialManager.UITutorials.IsClickSkipButton()) {

					// Skip consumes each following command marked skippable, playing its motion,
					// and stops at the first that is not skippable or names a scene; that command
					// was never passed to Next, so SCRIPT_CHECK_START reads it.
					while (true) {

						this.m_CommandList = TutorialManager.ScriptParser.GetCommandList();
						if (!this.m_CommandList.IsCommandSkip() || (this.m_CommandList.GetScene() != SceneManager.eScene.Invalid)) {
							break;
						}

						string motion_name = this.m_CommandList.GetMotion();
						if (motion_name != string.Empty) {
							TutorialGlobalInterface.Character.PlayMotion(motion_name);
						}

						TutorialManager.ScriptParser.Next(true);
					}

					TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE);
					m_eState = eState.MESSAGE_END;
				}

				// A background click also ends the message; MESSAGE_END then keeps the window only
				// when the message continues into the next command.
				if (TutorialManager.UITutorials.IsClickBGFadeButton()) {
					m_eState = eState.MESSAGE_END;
				}
				break;
			case eState.MESSAGE_END:
				if (m_CommandMessage.m_bContinue == false) {
					TutorialManager.UITutorials.SetMessageType(UITutorials.eMessageType.NONE);
				}
				m_eState = eState.SCRIPT_CHECK_START;
				break;
			case eState.SUPPORT_DRAWING_START:
				// White-out plus a one-second timer; SUPPORT_DRAWING waits for the timer before
				// choosing.
				TutorialManager.UITutorials.WhiteOut();
				m_eState = eState.SUPPORT_DRAWING;
				Utility.WaitForTime(1.0f);
				break;
			case eState.SUPPORT_DRAWING:
				if (Utility.IsWaitForTime()) {
					break;
				}

				// 抽選
				int row = m_CommandSupportDrawing.m_DrawingCSV.GetRowNumber();
				// One value per CSV row, taken from the rank letter in column 1: S gives 10, R 30,
				// N 60, anything else stays 0. Rows S, N, N give {10, 60, 60}; the index
				// RandomChoose returns selects the row whose column 0 holds the character ID.
				float[] probs = new float[row];
				for (int i = 0; i < row; ++i) {
					string probability = m_CommandSupportDrawing.m_DrawingCSV.GetString(1, i);
					switch (probability) {
					case "S":
						probs[i] = 10.0f;
						break;
					case "R":
						probs[i] = 30.0f;
						break;
					case "N":
						probs[i] = 60.0f;
						break;
					}
				}
				int index = Utility.RandomChoose(probs);
				int character_id = m_CommandSupportDrawing.m_DrawingCSV.GetInteger(0, index);
				// Only the Character inside the shared m_DrawingCharacter changes, and that same
				// object is then passed to the result and to UserDataManager.AddCharacter.
				m_DrawingCharacter.m_Character = ParameterManager.Instance.GetCharacter(character_id);

				m_eState = eState.SUPPORT_DRAWING_RESULT_START;
				break;
			case eState.SUPPORT_DRAWING_RESULT_START:
				// リザルトを作成して所持キャラに入れる
				UITutorials.ResultInfo result = new UITutorials.ResultInfo();
				{
					result.m_Character = m_DrawingCharacter;
					result.m_eAddCharacterResult = UserDataManager.AddCharacter(m_DrawingCharacter);

					// リザルトのセット
					TutorialManager.UITutorials.SetGalmetroCardResultIn(result);

					// チュートリアルコマンドの引数のパーティを使用
					TutorialScriptParser.CommandTutorialFlag flag = m_CommandList.GetTutorialFlag();
					if (flag != null) {
						// The tutorial flag's value picks the party that gets the drawn character;
						// without a flag only an error is logged and the draw still goes on.
						TutorialManager.Instance.AddDrawingCharacter(flag.m_iValue, m_DrawingCharacter);
					} else {
						Debug.LogError("flag is null.");
					}
					UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
					// The selected team's support slot at index 2 is overwritten with the drawn
					// character's ID.
					team.m_aiSupportCharacterID[2] = m_DrawingCharacter.m_Character.charaID;
				}

				m_eState = eState.SUPPORT_DRAWING_RESULT;
				break;
			case eState.SUPPORT_DRAWING_RESULT:
				// キャラクター情報表示のリクエストがあったか
				UITutorials.ResultInfo active = TutorialManager.UITutorials.GetResultActive();
				// A character picked in the result opens its detail screen after half a second;
				// otherwise OK closes the result only once the result display reports it has
				// ended.
				if (active != null) {
					m_ResultActive = active;
					m_eState = eState.CHARACTER_INFORMATION_START;
					Utility.WaitForTime(0.5f);
				} else {
					if (TutorialManager.UITutorials.IsClickGalmetroCardResultOKButton() && TutorialManager.UITutorials.IsResultEnd()) {
						TutorialManager.UITutorials.SetGalmetroCardResultOut();
						m_eState = eState.SUPPORT_DRAWING_RESULT_END;
					}
				}
				break;
			case eState.SUPPORT_DRAWING_RESULT_END:
				TutorialManager.UITutorials.WhiteIn();
				Utility.WaitForTime(1.0f);
				m_eState = eState.SUPPORT_DRAWING_END;
				break;
			case eState.SUPPORT_DRAWING_END:
				if (Utility.IsWaitForTime()) {
					break;
				}
				m_eState = eState.SCRIPT_CHECK_START;
				break;
			case eState.CHARACTER_INFORMATION_START:
				if (Utility.IsWaitForTime()) {
					break;
				}
				// The result panel is hidden by alpha rather than closed, so
				// CHARACTER_INFORMATION_END can show and resume it again.
				TutorialManager.UITutorials.SetGalmetroCardResultAlpha(0.0f);
				yield return StartCoroutine(TutorialGlobalInterface.Instance.CreateCharacterInformation(m_ResultActive.m_Character));
				m_eState = eState.CHARACTER_INFORMATION;
				break;
			case eState.CHARACTER_INFORMATION:
				if (TutorialGlobalInterface.CharacterInformation.IsClickCloseButton()) {
					m_eState = eState.CHARACTER_INFORMATION_END;
				}
				break;
			case eState.CHARACTER_INFORMATION_END:
				TutorialGlobalInterface.CharacterInformation.SetOut(false);
				TutorialManager.UITutorials.SetGalmetroCardResultAlpha(1.0f);
				TutorialManager.UITutorials.SetGalmetroCardResultResume();
				m_eState = eState.SUPPORT_DRAWING_RESULT;
				break;
			case eState.USER_REGIST_START:
				{
					yield return StartCoroutine(TutorialGlobalInterface.Instance.CreateUserNameDialogs());

					m_eState = eState.USER_REGIST;
				}
				break;
			case eState.USER_REGIST:
				if (TutorialGlobalInterface.UserNameDialogs.IsClickOKButton()) {
					TutorialGlobalInterface.UserNameDialogs.SetOut(false);

					// The name and invite code are stored in the temporary user data before the
					// registration request is made.
					UserDataManager.GetUser().m_Temp.m_strUserName = TutorialGlobalInterface.UserNameDialogs.GetUserName();
					UserDataManager.GetInvite().m_Temp.m_strInviteCode = TutorialGlobalInterface.UserNameDialogs.GetInvitesID();

					// A WARNING_PREV result reopens the name dialogs through USER_REGIST_START;
					// any other result except RETURN_TITLE goes on to the notice.
					SetNetworkState(NetworkManager.eAPI.PLAYER_REGIST, eState.USER_REGIST_START, eState.USER_REGIST_NOTICE_START);
				}
				break;
			case eState.USER_REGIST_NOTICE_START:
				GlobalInterface.UIDialogConfirm.SetIn(false);
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(80));

				GameManager.Instance.CheatCheck();

				m_eState = eState.USER_REGIST_NOTICE;
				break;
			case eState.USER_REGIST_NOTICE:
				if (GlobalInterface.UIDialogConfirm.IsClickOKButton()) {
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.USER_REGIST_NOTICE_END;
				}
				break;
			case eState.USER_REGIST_NOTICE_END:
				// An empty invite code skips the invite notice; otherwise a half-second gap
				// separates the two dialogs.
				if (TutorialGlobalInterface.UserNameDialogs.GetInvitesID() == string.Empty) {
					m_eState = eState.USER_REGIST_END;
					break;
				}
				Utility.WaitForTime(0.5f);
				m_eState = eState.USER_REGIST_INVITE_NOTICE_START;
				break;
			case eState.USER_REGIST_INVITE_NOTICE_START:
				if (Utility.IsWaitForTime()) {
					break;
				}
				GlobalInterface.UIDialogConfirm.SetIn(false);
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(81));
				m_eState = eState.USER_REGIST_INVITE_NOTICE;
				break;
			case eState.USER_REGIST_INVITE_NOTICE:
				if (GlobalInterface.UIDialogConfirm.IsClickOKButton()) {
					GlobalInterface.UIDialogConfirm.SetOut(false);

					m_eState = eState.USER_REGIST_INVITE_NOTICE_END;
				}
				break;
			case eState.USER_REGIST_INVITE_NOTICE_END:
				m_eState = eState.USER_REGIST_END;
				break;
			case eState.USER_REGIST_END:
				// The name dialogs stay open behind both notices and are closed only here.
				TutorialGlobalInterface.UserNameDialogs.SetOut(false);
				m_eState = eState.SCRIPT_CHECK_START;
				break;
			case eState.END:
				SceneManager.Instance.RequestTransition(SceneManager.eScene.Title, null);
				yield break;
			case eState.NETWORK: {
					if (m_NetworkRequest == null) {
						// The request is created on the first frame in this state and polled on
						// each frame after that.
						m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(m_eAPI);
					}

					if (m_NetworkRequest.IsEnd() == true) {
						switch (m_NetworkRequest.GetResult()) {
						case NetworkRequest.eResult.WARNING_PREV:
							m_eState = m_ePrevState;
							break;
                        case NetworkRequest.eResult.RETURN_TITLE:
                            SceneManager.Instance.RequestTransition(SceneManager.eScene.Tutorial, null);
                            yield break;
						default:
							m_eState = m_eNextState;
							break;
						}
						Object.Destroy(m_NetworkRequest);
						// Clearing the field lets the next visit to NETWORK create a fresh
						// request.
						m_NetworkRequest = null;
					}
				}
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Puts the scene into NETWORK for the given API; Execute creates the request on its next pass
	/// and then moves to next, or back to prev on WARNING_PREV.
	/// </summary>
	private void SetNetworkState( NetworkManager.eAPI api, eState prev, eState next ) {
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	/// <summary>
	/// When the script has ended, advances the parser past the last command, sends TUTORIAL_REGIST
	/// and waits for it; any result other than SUCCESS overrides the next scene with Title.
	/// </summary>
	public override System.Collections.IEnumerator OnDestroyCB()
    {
	    TutorialManager.UITutorials.DeleteCharacter();

		// チュートリアル終了
		if( this.m_bEnd ) {
			TutorialManager.ScriptParser.Next(true);

			NetworkRequest request = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(NetworkManager.eAPI.TUTORIAL_REGIST);
			while (true) {
				if (request.IsEnd()) {
					switch (request.GetResult()) {
					case NetworkRequest.eResult.SUCCESS:
						break;
					default:
						SetOverrideNextScene(SceneManager.eScene.Title);
						break;
					}
					break;
				}
				yield return null;
			}
			Object.Destroy(request);

			// This bookkeeping runs whether or not the registration succeeded.
			TutorialManager.Instance.UnInitialize();

			//trace send tutorial state msg
			FoxPlugin.sendLtv(3045);

			UserDataManager.GetManagement().m_bUpdate = true;
		}

		yield return StartCoroutine(base.OnDestroyCB());
		// The tutorial interface is uninitialized only after the base teardown has finished.
		TutorialGlobalInterface.Instance.UnInitialize();
	    yield break;
    }
}
