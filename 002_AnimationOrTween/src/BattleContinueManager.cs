/*
 * Runs the continue sequence after a battle loss as a per-frame state machine inside a coroutine.
 * The screen whites out, a shutter closes, and the user's pirate coins are compared with the
 * continue cost. With enough coins, a yes/no dialog can send a continue request to the server,
 * revive the player and run a countdown. With too few, the user can open a coin shop and be
 * checked again. The coroutine idles in NONE until StartContinueProcess sets START, and the caller
 * polls GetResult, which stays NONE until the sequence settles.
 */
using UnityEngine;
using System.Collections;

public class BattleContinueManager : BaseMonoBehaviour
{	//=========================================================================================
	//	定数2
	//=========================================================================================
	public enum eResult
	{
		NONE,			// ニュートラル.
		CONTINUE,		// コンティニュー.
		RETIRE,			// リタイアゲーム終了.
		RETURN_TITLE,	// タイトルに戻る.
	};

	//=========================================================================================
	//	非公開定数.
	//=========================================================================================
	private enum eState
	{
		NONE,

		START,									// 開始.

		WHITE_OUT_START,						// ホワイトアウト開始.
		WHITE_OUT,								// ホワイトアウト.
		WHITE_OUT_END,							// ホワイトアウト終了.

		SHUTTER_START,							// シャッター開始.
		SHUTTER,								// シャッター制御.
		SHUTTER_END,							// シャッター終了.

		PIRATE_COIN_CHECK,                      // 海賊団コイン所持確認.
		
		// 海賊団コイン持っている.
		CONTINUE_CONFIRM_START,					// コンティニュー確認開始.
		CONTINUE_CONFIRM,						// コンティニュー確認.
		CONTINUE_CONFIRM_END,					// コンティニュー確認終了.

		CONTINUE_DROPCHARACTER_CONFIRM_START,	// ドロップキャラ確認開始.
		CONTINUE_DROPCHARACTER_CONFIRM,			// ドロップキャラ確認.
		CONTINUE_DROPCHARACTER_CONFIRM_END,		// ドロップキャラ確認終了.

		CONTINUE_NETWORK_START,					// ネットワーク開始.
		CONTINUE_NETWORK,						// ネットワーク.
		CONTINUE_NETWORK_END,					// ネットワーク終了.

		CONTINUE_COUNT_DOWN_START,				// カウントダウン開始.
		CONTINUE_COUNT_DOWN,					// カウントダウン実行.
		CONTINUE_COUNT_DOWN_END,				// カウントダウン終了.

		// 海賊団コイン持っていない.
		BUY_CONFIRM_START,						// コイン購入開始.
		BUY_CONFIRM,							// コイン購入確認.
		BUY_CONFIRM_END,						// コイン購入終了.

		BUY_DROPCHARACTER_CONFIRM_START,		// コイン購入時ドロップ確認開始.
		BUY_DROPCHARACTER_CONFIRM,				// コイン購入時ドロップ確認.
		BUY_DROPCHARACTER_CONFIRM_END,			// コイン購入時ドロップ確認終了.

		BUY_SHOP_START,							// コイン購入ショップ開始.
		BUY_SHOP,								// コイン購入ショップ.
		BUY_SHOP_END,							// コイン購入ショップ終了.

		END,									// 終了.
	};

	//=========================================================================================
	//	メンバ変数.
	//=========================================================================================
	private CoinShopProcess m_CoinShopProcess;	// コイン購入ショッププロセス.
	/// <summary>
	/// Created in CONTINUE_NETWORK_START and destroyed as soon as it reports an end, so at most one
	/// request exists at a time.
	/// </summary>
	private NetworkRequest m_NetworkRequest;	// コンティニュー通信リク.
	/// <summary>
	/// Reset to NONE by StartContinueProcess and set once per run to CONTINUE, RETIRE or
	/// RETURN_TITLE.
	/// </summary>
	private eResult m_eResult;					// 結果.
	private eState m_eState;					// ステート.

	//=========================================================================================
	//	メンバ変数アクセス.
	//=========================================================================================
	public eResult GetResult()	{ return m_eResult; }

	//=========================================================================================
	//	実行関数.
	//=========================================================================================
	protected override IEnumerator RunCoroutine()
	{
		// The loop never exits. Each pass handles one state and then yields a frame, so a state
		// change made this frame is acted on next frame. NONE has no case, so the coroutine just
		// yields every frame until StartContinueProcess sets START.
		while( true )
		{
			switch( m_eState )
			{
				case eState.START:					// 開始.
				{
					m_eState = eState.WHITE_OUT_START;
				}
				break;

				case eState.WHITE_OUT_START:
				{
					BattleGlobalInterface.UICenter.WhiteOut();
					// Incrementing depends on the enum's declaration order, WHITE_OUT_START then
					// WHITE_OUT then WHITE_OUT_END then SHUTTER_START, so reordering eState would
					// change this path.
					m_eState++;
					Utility.WaitForTime( 2.0f );
				}
				break;

				case eState.WHITE_OUT:
				{
					// Stays in WHITE_OUT while the 2 second timer set in WHITE_OUT_START is still
					// running.
					if( Utility.IsWaitForTime() == true ) break;
					m_eState++;
				}
				break;

				case eState.WHITE_OUT_END:
				{
					m_eState++;
				}
				break;

				case eState.SHUTTER_START:
				{
					BattleGlobalInterface.UIShutter.CloseShutter();
					m_eState = eState.SHUTTER;
					Utility.WaitForTime( 1.0f );
				}
				break;

				case eState.SHUTTER:
				{
					// Waits out the 1 second shutter timer, then stops the BGM and whites back in
					// behind the closed shutter.
					if( Utility.IsWaitForTime() == true ) break;

					SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
					BattleGlobalInterface.UICenter.WhiteIn();
					m_eState = eState.SHUTTER_END;
				}
				break;

				case eState.SHUTTER_END:
				{
					m_eState = eState.PIRATE_COIN_CHECK;
				}
				break;

				case eState.PIRATE_COIN_CHECK:  // 海賊団コイン所持確認.
				{
					UserDataStructures.User user = UserDataManager.GetUser();

					// Reached again after the coin shop and after declining to drop characters, so
					// the branch is re-chosen with the current coin count. For example, with a
					// cost of 5, a user holding 5 goes to the continue dialog and a user holding 4
					// goes to the buy dialog.
					if( user.m_iPirateCoin >= BalanceAdjustingManager.System.m_ContinueCoin )
					{	// 海賊団コイン足りてる.
						m_eState = eState.CONTINUE_CONFIRM_START;
					}
					else
					{	// 海賊団コイン足りてない.
						m_eState = eState.BUY_CONFIRM_START;
					}
					// The buy path does not set the dialog type itself, so it relies on the YES_NO
					// set here.
					GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
				}
				break;

				case eState.CONTINUE_CONFIRM_START:
				{
					GlobalInterface.UIDialogConfirm.SetButtonSE( 2, "se047" );
					GlobalInterface.UIDialogConfirm.SetType( UIDialogConfirm.eType.YES_NO );
					GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9901 ), UIManager.GetDialogMessage( 103 ) );
					GlobalInterface.UIDialogConfirm.SetIn( false );
					m_eState = eState.CONTINUE_CONFIRM;
				}
				break;

				case eState.CONTINUE_CONFIRM:
				{
					// Polled every frame. With no button pressed, the state is unchanged and the
					// dialog stays up.
					if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
					{
						GlobalInterface.UIDialogConfirm.SetOut( false );
						m_eState = eState.CONTINUE_NETWORK_START;
					}
					else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
					{
						GlobalInterface.UIDialogConfirm.SetOut( false );
						m_eState = eState.CONTINUE_DROPCHARACTER_CONFIRM_START;
					}
					else break;
				}
				break;

				case eState.CONTINUE_CONFIRM_END:
				{
				}
				break;

				case eState.CONTINUE_NETWORK_START:
				{
					// Hall battles use the hall continue API, and every other battle type uses the
					// stage continue API.
					switch( UserDataManager.GetTransition().m_eBattleType )
					{
						case Constant.eBattleType.DANCE_HALL:
						case Constant.eBattleType.EVENT_DANCE_HALL:
						{
							m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( NetworkManager.eAPI.HALL_CONTINUE );
						}
						break;

						default:
						{
							m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest( NetworkManager.eAPI.STAGE_CONTINUE );
						}
						break;
					}

					m_eState = eState.CONTINUE_NETWORK;
				}
				break;

				case eState.CONTINUE_NETWORK:
				{
					// IsEnd is polled each frame. The request is destroyed once it ends, whatever
					// the result, so a retry after WARNING_PREV builds a fresh request when
					// CONTINUE_NETWORK_START runs again.
					if( m_NetworkRequest.IsEnd() == true )
					{
						switch( m_NetworkRequest.GetResult() )
						{
							case NetworkRequest.eResult.WARNING_PREV:
							{	// エラー.
								// A warning sends the user back to the continue dialog rather than
								// ending the process.
								m_eState = eState.CONTINUE_CONFIRM_START;
							}
							break;

							case NetworkRequest.eResult.RETURN_TITLE:
							{	// タイトルに戻る.
								m_eResult = eResult.RETURN_TITLE;
								// Goes straight to NONE without passing through END, so the
								// coroutine idles with RETURN_TITLE as the result.
								m_eState = eState.NONE;
							}
							break;

							default:
							{	// 成功.
								m_eState = eState.CONTINUE_NETWORK_END;
							}
							break;
						}

						Object.Destroy( m_NetworkRequest );
					}
				}
				break;

				case eState.CONTINUE_NETWORK_END:
				{
					// Only reached after the server accepts the continue. The camera switches, the
					// player's revival is requested and the battle save data is written before the
					// shutter reopens.
					BattleGlobalInterface.CameraManager.Switch( BattleCameraManager.eType.ENEMY );
					BattleGlobalInterface.Player.RequestRevivalAction();
					BattleSaveData.Save();

					m_eState = eState.CONTINUE_COUNT_DOWN_START;
				}
				break;

				case eState.CONTINUE_COUNT_DOWN_START:
				{
					BattleGlobalInterface.UIShutter.OpenShutter();
					BattleGlobalInterface.UIShutter.StartCountDown();

					m_eState = eState.CONTINUE_COUNT_DOWN;
					// The state waits 3 seconds here while the shutter's countdown plays, and
					// CONTINUE is reported only after that.
					Utility.WaitForTime( 3.0f );
				}
				break;
				
				case eState.CONTINUE_COUNT_DOWN:
				{
					if( Utility.IsWaitForTime() == true ) break;

					m_eState = eState.CONTINUE_COUNT_DOWN_END;
				}
				break;

				case eState.CONTINUE_COUNT_DOWN_END:
				{
					m_eResult = eResult.CONTINUE;
					m_eState = eState.END;
				}
				break;

				case eState.CONTINUE_DROPCHARACTER_CONFIRM_START:
				{
					// Characters that can be let go are the dropped characters plus one if a
					// leader ID is set. For example, 2 characters with leader ID 15 gives 3, while
					// 0 characters and leader ID 0 gives 0, which retires without asking.
					int CharacterCount = BattleGlobalInterface.DropManager.GetCharacterCount() + ( BattleGlobalInterface.DropManager.GetLeaderCharacterID() > 0 ? 1 : 0 );
					if( CharacterCount <= 0 )
					{	// ドロップ時に解雇できる仲間が 0人の場合はそのまま終了.
						m_eResult = eResult.RETIRE;
						m_eState = eState.END;
					}
					else
					{	//【@=0】人撤退してコンティニューしますか？.
						// The count is passed as the message's format argument.
						GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9901 ), UIManager.GetDialogMessage( 105, new object[] { CharacterCount } ) );
						GlobalInterface.UIDialogConfirm.SetIn( false );
						m_eState = eState.CONTINUE_DROPCHARACTER_CONFIRM;
					}
				}
				break;

				case eState.CONTINUE_DROPCHARACTER_CONFIRM:
				{
					if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
					{	// はい.
						GlobalInterface.UIDialogConfirm.SetOut( false );
						m_eResult = eResult.RETIRE;
						m_eState = eState.END;
					}
					else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
					{	// いいえ.
						GlobalInterface.UIDialogConfirm.SetOut( false );
						// Declining to let characters go returns to the coin check, which re-shows
						// the continue or buy dialog.
						m_eState = eState.PIRATE_COIN_CHECK;
					}
					else break;
				}
				break;

				case eState.CONTINUE_DROPCHARACTER_CONFIRM_END:
				{
					m_eState = eState.END;
				}
				break;

				case eState.BUY_CONFIRM_START:
				{
					GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9901 ), UIManager.GetDialogMessage( 104 ) );
					GlobalInterface.UIDialogConfirm.SetIn( false );

					m_eState = eState.BUY_CONFIRM;
				}
				break;

				case eState.BUY_CONFIRM:
				{
					if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
					{	// はい.
						GlobalInterface.UIDialogConfirm.SetOut( false );
						// Yes opens the coin shop through BUY_CONFIRM_END.
						m_eState = eState.BUY_CONFIRM_END;
					}
					else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
					{	// いいえ.
						GlobalInterface.UIDialogConfirm.SetOut( false );
						// No asks whether to retire by letting the dropped characters go.
						m_eState = eState.BUY_DROPCHARACTER_CONFIRM_START;
					}
					else break;
				}
				break;

				case eState.BUY_CONFIRM_END:
				{
					m_eState = eState.BUY_SHOP_START;
				}
				break;

				case eState.BUY_DROPCHARACTER_CONFIRM_START:
				{
					// Uses the same count rule as the continue path: dropped characters plus one
					// for a leader ID above zero.
					int CharacterCount = BattleGlobalInterface.DropManager.GetCharacterCount() + ( BattleGlobalInterface.DropManager.GetLeaderCharacterID() > 0 ? 1 : 0 );
					if( CharacterCount <= 0 )
					{	// ドロップ時に解雇できる仲間が 0人の場合はそのまま終了.
						m_eResult = eResult.RETIRE;
						m_eState = eState.END;
					}
					else
					{	//【@=0】人撤退してコンティニューしますか？.
						GlobalInterface.UIDialogConfirm.SetMessage( UIManager.GetDialogMessage( 9901 ), UIManager.GetDialogMessage( 105, new object[] { CharacterCount } ) );
						GlobalInterface.UIDialogConfirm.SetIn( false );
						// Hands off to the continue-path drop dialog handler, so Yes retires and
						// No goes back to PIRATE_COIN_CHECK.
						m_eState = eState.CONTINUE_DROPCHARACTER_CONFIRM;
					}
				}
				break;

				case eState.BUY_DROPCHARACTER_CONFIRM:
				{
					if( GlobalInterface.UIDialogConfirm.IsClickYesButton() == true )
					{	// はい.
						GlobalInterface.UIDialogConfirm.SetOut( false );
						m_eResult = eResult.RETIRE;	// 終了.
						m_eState = eState.BUY_DROPCHARACTER_CONFIRM_END;
					}
					else if( GlobalInterface.UIDialogConfirm.IsClickNoButton() == true )
					{	// いいえ.
						GlobalInterface.UIDialogConfirm.SetOut( false );
						m_eState = eState.BUY_CONFIRM_START;
					}
					else break;
				}
				break;

				case eState.BUY_DROPCHARACTER_CONFIRM_END:
				{
					m_eState = eState.END;
				}
				break;

				case eState.BUY_SHOP_START:
				{
					CoinShopProcess.InitializeInfo info = new CoinShopProcess.InitializeInfo();
					info.m_Scene = BattleGlobalInterface.Scene;
					// The shop runs as its own component on the battle scene's object. This
					// manager only polls it and destroys it.
					m_CoinShopProcess = BattleGlobalInterface.Scene.gameObject.AddComponent<CoinShopProcess>();
					m_CoinShopProcess.Initialize( info );
					m_eState = eState.BUY_SHOP;
				}
				break;

				case eState.BUY_SHOP:
				{
					// Waits every frame until the shop reports it has ended.
					if( m_CoinShopProcess.IsEnd() == true )
					{	// 終了.
						m_eState = eState.BUY_SHOP_END;
					}
				}
				break;

				case eState.BUY_SHOP_END:
				{
					// After the shop closes, coins are checked again. If the purchase covered the
					// cost, the continue dialog follows, and otherwise the buy dialog is shown
					// again.
					Object.Destroy( m_CoinShopProcess );
					m_eState = eState.PIRATE_COIN_CHECK;
				}
				break;

				case eState.END:
				{
					// END only moves to NONE. By then m_eResult is already set, and the caller
					// reads it through GetResult.
					m_eState = eState.NONE;
				}
				break;
			}
			yield return null;
		}
	}
	
	//=========================================================================================
	//	Public関数.
	//=========================================================================================
	// コンティニュー開始.
	public void StartContinueProcess()
	{
		// Clearing the result first means a caller polling GetResult sees NONE for the whole of
		// the new run. The loop picks up START on its next frame.
		m_eResult = eResult.NONE;
		m_eState = eState.START;
	}
	
	//=========================================================================================
	//	非Public関数.
	//=========================================================================================
	// ゲームコルーチン終了時.
	private void OnDestroy()
	{
		// Releases a network request or coin shop component that is still alive if this object is
		// destroyed partway through the sequence.
		Object.Destroy( m_NetworkRequest );
		Object.Destroy( m_CoinShopProcess );
	}
}
