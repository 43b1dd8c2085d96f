/*
 * Runs one coin purchase as a state machine that RunCoroutine advances once per frame. The steps
 * are: age check with an optional agreement screen, parental consent for users under 20, a pass
 * through InAppPurchaseRestore, a server check, Unibill initialization, the purchase, server
 * verification and a result dialog. The caller passes a scene and article to Initialize, then
 * polls IsEnd until the state returns to NONE. Server calls go through SetNetworkState, which
 * parks the machine in NETWORK with a state to resume for a WARNING_PREV result and one for any
 * other result. The Unibill callback OnPurchaseSuccess fills m_PurchaseData and
 * m_bOnPurchaseSuccess, which the wait and purchase states poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム内課金.
/// </summary>
public class InAppPurchase : BaseMonoBehaviour
{
	private const float INITIALIZE_WAIT = 1.5f;
	private const float INITIALIZE_TIME_OUT = 10.0f;

	/// <summary>
	/// Input given by the caller. The scene's game object hosts every UI and restore component this
	/// class adds, and the article supplies the product ID and price.
	/// </summary>
	public class InitializeInfo
	{
		public SceneBase m_Scene;										// シーン
		public UserDataStructures.Shop.Coin.Article m_Article;			// コイン商品
	}

	/// <summary>
	/// Null until Initialize succeeds; most states dereference it, so the machine must not leave
	/// NONE before Initialize has been called.
	/// </summary>
	protected InitializeInfo m_Initialize;								// 初期化情報

	protected enum eState
	{
		NONE = 0,

		START,

		// 年齢チェック
		AGE_CHECK_START,

		// 年齢チェック入力
		AGE_CHECK,

		// BNG利用規約開始
		AGE_CHECK_AGREEMENT_START,

		// BNG利用規約
		AGE_CHECK_AGREEMENT,

		// BNG利用規約終了
		AGE_CHECK_AGREEMENT_END,

		// 年齢チェック入力エラー開始
		AGE_CHECK_INPUT_ERROR_START,

		// 年齢チェック入力エラー
		AGE_CHECK_INPUT_ERROR,

		// 年齢チェック入力エラー終了
		AGE_CHECK_INPUT_ERROR_END,

		// 年齢チェック確認開始
		AGE_CHECK_INPUT_CONFIRM_START,

		// 年齢チェック確認
		AGE_CHECK_INPUT_CONFIRM,

		// 年齢チェック確認終了
		AGE_CHECK_INPUT_CONFIRM_END,

		// 保護者承認開始
		AGE_CHECK_PARENT_START,

		// 保護者承認
		AGE_CHECK_PARENT,

		// 保護者承認終了
		AGE_CHECK_PARENT_END,

		AGE_CHECK_END,

		CHECK,

		// リストア開始
		RESTORE_START,

		// リストア
		RESTORE,
		
		// リストア終了
		RESTORE_END,

		// 初期化開始
		INITIALIZE_START,

		// 初期化
		INITIALIZE,

		// 初期化待ち
		INITIALIZE_WAIT,

		// 初期化終了
		INITIALIZE_END,

		// 購入確認開始
		INITIALIZE_RESTORE_START,

		// 購入確認
		INITIALIZE_RESTORE,

		// 購入確認終了
		INITIALIZE_RESTORE_END,

		// 購入開始
		PURCHASE_START,

		// 購入
		PURCHASE,

		// 認証
		PURCHASE_VERIFY,

		// 購入終了
		PURCHASE_END,

		ERROR_START,

		ERROR,

		ERROR_END,

		CANCEL_START,

		CANCEL,

		CANCEL_END,

		SUCCESS_START,

		SUCCESS,

		SUCCESS_END,

		END,

		NETWORK,
	}

	protected eState m_ePrevState;										// 前回の状態
	protected eState m_eNextState;										// 次回の状態
	protected eState m_eState;											// 状態
	protected eState m_eAgreementNextState;								// 利用規約後の状態
	/// <summary>
	/// Set by OnPurchaseSuccess and cleared, together with m_PurchaseData, once the token has been
	/// reported to Unibill as sent to the server.
	/// </summary>
	protected bool m_bOnPurchaseSuccess;								// 通知完了
	/// <summary>
	/// Set when a network request returns WARNING_SKIP; PURCHASE_END then goes straight to
	/// SUCCESS_END without showing the success dialog.
	/// </summary>
	protected bool m_bPurchaseSkip;										// 警告スキップ
	protected UnibillSystem.PurchaseData m_PurchaseData;				// 購入データ
	/// <summary>
	/// Start of the post-initialization wait; it is compared with the INITIALIZE_WAIT constant.
	/// </summary>
	protected float m_fTime;											// Time
	/// <summary>
	/// Time at which Unibill initialization was requested; the INITIALIZE state fails once
	/// INITIALIZE_TIME_OUT seconds have passed since then.
	/// </summary>
	protected float m_fTimeout;											// タイムアウト
	protected InAppPurchaseRestore m_InAppPurchaseRestore;

	protected UIAgeInput m_AgeInput;									// 年齢チェック入力
	protected UIAgeConfirm m_AgeConfirm;								// 年齢チェック確認
	protected UIAgeError m_AgeError;									// 年齢チェックエラー
	protected UIParentsConfirm m_ParentsConfirm;						// 保護者承認
	protected UIBNGAgreement m_GARRIREXAgreement;							// BNG利用規約

	protected NetworkRequest m_NetworkRequest;							// ネットワークリクエスト
	protected NetworkManager.eAPI m_eAPI;								// ネットワーク用の設定

	/// <summary>
	/// 終了しているか.
	/// </summary>
	public bool IsEnd()
	{
		// NONE is both the default state before Initialize and the state reached after END, so
		// IsEnd is also true before Initialize has been called.
		return (m_eState == eState.NONE);
	}

	/// <summary>
	/// 初期化情報構築.
	/// </summary>
	public bool Initialize(InitializeInfo initialize)
	{
		// A null argument leaves the state unchanged, so the machine stays idle.
		if (initialize == null)
		{
			return false;
		}
		
		m_Initialize = initialize;
		m_eState = eState.START;

		return true;
	}

	/// <summary>
	/// コルーチン.
	/// </summary>
	protected override IEnumerator RunCoroutine()
	{
		// Each pass handles the current state once and then yields a frame. Transitions that break
		// without yielding inside the case still take effect only on the next frame.
		while (true)
		{
			switch (m_eState)
			{
				case eState.START:
					m_eState = eState.AGE_CHECK_START;
					break;
				case eState.AGE_CHECK_START:
					// A birth date already stored for the user skips input and goes straight to
					// the age calculation for parental consent.
					if (UserDataManager.GetUser().m_strBirthDate != string.Empty)
					{
						m_eState = eState.AGE_CHECK_PARENT_START;
						break;
					}
					yield return StartCoroutine(CreateAgeInput());
					m_eState = eState.AGE_CHECK;
					break;

				case eState.AGE_CHECK:
					if (m_AgeInput.IsClickAgreementButton())
					{
						// Remembers which screen opened the agreement so that
						// AGE_CHECK_AGREEMENT_END returns there. The age input component is still
						// alive, so its buttons are polled again.
						m_eAgreementNextState = eState.AGE_CHECK;
						m_eState = eState.AGE_CHECK_AGREEMENT_START;
						break;
					}
					if (m_AgeInput.IsClickCloseButton())
					{
						m_AgeInput.SetOut(false);
						Utility.WaitForTime(0.5f);
						m_eState = eState.END;
						break;
					}
					if (m_AgeInput.IsClickNextButton())
					{
						m_AgeInput.SetOut(false);
						// An invalid date shows the error dialog. After the OK button,
						// AGE_CHECK_INPUT_ERROR_END goes back to AGE_CHECK_START, which rebuilds
						// the input screen.
						if (m_AgeInput.IsValid() == false)
						{
							m_eState = eState.AGE_CHECK_INPUT_ERROR_START;
							break;
						}
						m_eState = eState.AGE_CHECK_INPUT_CONFIRM_START;
						break;
					}
					break;

				case eState.AGE_CHECK_AGREEMENT_START:
					yield return StartCoroutine(CreateGARRIREXAgreement());
					m_eState = eState.AGE_CHECK_AGREEMENT;
					break;
				case eState.AGE_CHECK_AGREEMENT:
					if (m_GARRIREXAgreement.IsClickCloseButton())
					{
						m_GARRIREXAgreement.SetOut(false);
						m_eState = eState.AGE_CHECK_AGREEMENT_END;
						break;
					}
					break;
				case eState.AGE_CHECK_AGREEMENT_END:
					m_eState = m_eAgreementNextState;
					break;

				case eState.AGE_CHECK_INPUT_ERROR_START:
					yield return StartCoroutine(CreateAgeError());
					m_eState = eState.AGE_CHECK_INPUT_ERROR;
					break;
				case eState.AGE_CHECK_INPUT_ERROR:
					if (m_AgeError.IsClickOKButton())
					{
						m_AgeError.SetOut(false);
						m_eState = eState.AGE_CHECK_INPUT_ERROR_END;
						break;
					}
					break;
				case eState.AGE_CHECK_INPUT_ERROR_END:
					m_eState = eState.AGE_CHECK_START;
					break;
					
				case eState.AGE_CHECK_INPUT_CONFIRM_START:
					yield return StartCoroutine(CreateAgeConfirm(m_AgeInput.GetBirthDate()));
					m_eState = eState.AGE_CHECK_INPUT_CONFIRM;
					break;
				case eState.AGE_CHECK_INPUT_CONFIRM:
					if (m_AgeConfirm.IsClickYesButton())
					{
						// The chosen date is written to the temp user data before the
						// PLAYER_BIRTHDATE request is made. On WARNING_PREV the confirm screen
						// stays up for another try.
						UserDataManager.GetTemp().m_strBirthDate = m_AgeInput.GetBirthDate();
						SetNetworkState(NetworkManager.eAPI.PLAYER_BIRTHDATE, eState.AGE_CHECK_INPUT_CONFIRM, eState.AGE_CHECK_INPUT_CONFIRM_END);
						break;
					}
					if (m_AgeConfirm.IsClickNoButton())
					{
						m_AgeConfirm.SetOut(false);
						m_eState = eState.AGE_CHECK_START;
						break;
					}
					break;
				case eState.AGE_CHECK_INPUT_CONFIRM_END:
					// The confirm dialog is dismissed only after the request has finished, so it
					// stays visible while NETWORK runs.
					m_AgeConfirm.SetOut(false);
					m_eState = eState.AGE_CHECK_PARENT_START;
					break;
					
				case eState.AGE_CHECK_PARENT_START:
					System.DateTime now = UserDataManager.GetEtc().GetTime();
					// The stored date goes through GetBirthDateTime, which returns 1 Jan 1970 for
					// any string not exactly eight characters long.
					System.DateTime birthdatetime = GetBirthDateTime(UserDataManager.GetUser().m_strBirthDate);
					
					// Whole years of age. Example: born in month 5 on day 10, checked twenty years
					// later in month 5 on day 9, gives 20 minus 1 = 19, so the consent screen is
					// shown; a day later it gives 20 and consent is skipped.
					int age = (now.Year - birthdatetime.Year);
					// 年を取っても誕生日が来ていない場合マイナス1
					if (now.Month < birthdatetime.Month || (now.Month == birthdatetime.Month && now.Day < birthdatetime.Day))
					{
						--age;
					}
					// ２０歳以上ならば
					if (age >= 20)
					{
						// 保護者認証をスキップ
						m_eState = eState.AGE_CHECK_END;
						break;
					}
					
					yield return StartCoroutine(CreateParentsConfirm());
					m_eState = eState.AGE_CHECK_PARENT;
					break;
				case eState.AGE_CHECK_PARENT:
					if (m_ParentsConfirm.IsClickAgreementButton())
					{
						m_eAgreementNextState = eState.AGE_CHECK_PARENT;
						m_eState = eState.AGE_CHECK_AGREEMENT_START;
						break;
					}
					if (m_ParentsConfirm.IsClickBuyButton())
					{
						// PLAYER_CONSENT is sent when the buy button is clicked. WARNING_PREV
						// returns to this screen, and any other result closes it in
						// AGE_CHECK_PARENT_END.
						SetNetworkState(NetworkManager.eAPI.PLAYER_CONSENT, eState.AGE_CHECK_PARENT, eState.AGE_CHECK_PARENT_END);
					}
					if (m_ParentsConfirm.IsClickCloseButton())
					{
						m_ParentsConfirm.SetOut(false);
						Utility.WaitForTime(0.5f);
						m_eState = eState.END;
					}
					break;
				case eState.AGE_CHECK_PARENT_END:
					m_ParentsConfirm.SetOut(false);
					m_eState = eState.AGE_CHECK_END;
					break;
				case eState.AGE_CHECK_END:
					m_eState = eState.RESTORE_START;
					break;


				case eState.RESTORE_START:
					// Restore runs as a separate component on the scene object and is polled here
					// until its own machine reaches NONE. It is destroyed in RESTORE_END.
					m_InAppPurchaseRestore = m_Initialize.m_Scene.gameObject.AddComponent<InAppPurchaseRestore>();
					m_InAppPurchaseRestore.Initialize();
					m_eState = eState.RESTORE;
					break;
				case eState.RESTORE:
					if (m_InAppPurchaseRestore.IsEnd() == false)
					{
						break;
					}
					m_eState = eState.RESTORE_END;
					break;
				case eState.RESTORE_END:
					Destroy(m_InAppPurchaseRestore);
					m_InAppPurchaseRestore = null;
					m_eState = eState.CHECK;
					break;

				case eState.CHECK:
					// Copies the article into shop temp data before the SHOP_ANDROIDCHECK request.
					// A WARNING_PREV result ends the whole flow, and any other result continues to
					// initialization.
					UserDataManager.GetShop().m_Temp.m_CoinArticle = m_Initialize.m_Article;
					SetNetworkState(NetworkManager.eAPI.SHOP_ANDROIDCHECK, eState.END, eState.INITIALIZE_START);
					break;
				case eState.INITIALIZE_START:
					// 課金初期化
					UnibillSystem.Instance.Initialize(this.OnPurchaseSuccess);
					m_fTimeout = Time.time;
					m_eState = eState.INITIALIZE;
					break;
				case eState.INITIALIZE:
					// The 10-second limit covers initialization only. Reaching it, or finishing in
					// any state other than UNIBILL_RUNNING, shows the error dialog.
					if (Time.time - m_fTimeout >= INITIALIZE_TIME_OUT)
					{
						Debug.LogWarning("InAppPurchase unibill initialize time out.");
						m_eState = eState.ERROR_START;
						break;
					}
					Debug.Log("InAppPurchase unibill initialize state = " + UnibillSystem.Instance.InitializeStat);
					if (UnibillSystem.Instance.InitializeStat != UnibillSystem.InitState.finished)
					{
						break;
					}
					if (UnibillSystem.Instance.UnibillState != UnibillState.UNIBILL_RUNNING)
					{
						Debug.LogWarning("InAppPurchase unibill state = " + UnibillSystem.Instance.UnibillState);
						m_eState = eState.ERROR_START;
						break;
					}
					m_fTime = Time.time;
					m_eState = eState.INITIALIZE_WAIT;
					break;
				// Waits for a purchase callback. Inside this case the bare name INITIALIZE_WAIT is
				// the 1.5-second constant, not the enum member.
				case eState.INITIALIZE_WAIT:
					// 通知完了
					if (m_bOnPurchaseSuccess)
					{
						// 購入情報
						if (m_PurchaseData != null)
						{
							m_eState = eState.INITIALIZE_RESTORE_START;
							break;
						}
						Debug.LogWarning("InAppPurchase m_PurchaseData is null");
					}
					// Waits until more than 1.5 seconds have passed since initialization finished.
					// A callback arriving in that window redirects to verifying that leftover
					// purchase before the new one.
					if (Time.time - m_fTime <= INITIALIZE_WAIT)
					{
						break;
					}
					m_eState = eState.INITIALIZE_END;
					break;
				case eState.INITIALIZE_END:
					m_eState = eState.PURCHASE_START;
					break;

				case eState.INITIALIZE_RESTORE_START:
					SetNetworkPurchaseData(m_PurchaseData);
					// Its previous state is itself, so a WARNING_PREV result resends the same
					// receipt; any other result goes on to INITIALIZE_RESTORE.
					SetNetworkState(NetworkManager.eAPI.SHOP_ANDROIDVERIFY, eState.INITIALIZE_RESTORE_START, eState.INITIALIZE_RESTORE);
					Debug.Log("InAppPurchase unibill restore start.");
					break;
				case eState.INITIALIZE_RESTORE:
					m_eState = eState.INITIALIZE_RESTORE_END;
					break;
				case eState.INITIALIZE_RESTORE_END:
					// 購入情報
					UnibillSystem.Instance.SucceedSendPurchaseInfoToGameServer((m_PurchaseData != null) ? m_PurchaseData.Token : string.Empty);
					m_PurchaseData = null;
					m_bOnPurchaseSuccess = false;
					Debug.Log("InAppPurchase SucceedSendPurchaseInfoToGameServer.");
					m_eState = eState.PURCHASE_START;
					break;

				case eState.PURCHASE_START:
					List<PurchasableItem> purchaseList = UnibillSystem.Instance.GetPurchaseItem();
					if (purchaseList == null)
					{
						Debug.LogWarning("InAppPurchase purchaseList is null.");
						m_eState = eState.ERROR_START;
						break;
					}
					// 購入する商品を探す
					var buy = purchaseList.Find(item => { return item.Id == m_Initialize.m_Article.m_strProductID; });
					if (buy == null)
					{
						foreach (var i in purchaseList)
						{
							Debug.LogWarning("product_id = " + i.Id);
						}
						Debug.LogWarning(m_Initialize.m_Article.m_strProductID + " is not found.");
						m_eState = eState.ERROR_START;
						break;
					}
					
					// 購入する
					UnibillSystem.Instance.PurchaseItem(buy, UserDataManager.GetShop().m_Temp.m_strToken, this, m_Initialize.m_Article.m_iPrice.ToString());
					m_eState = eState.PURCHASE;
					break;
				case eState.PURCHASE:
					switch (UnibillSystem.Instance.PurchaseStat)
					{
						// A purchased state alone is not enough; the machine keeps polling until
						// OnPurchaseSuccess has also set the flag, then verifies with the server.
						case UnibillSystem.PurchaseState.purchased:
							// 通知完了
							if (m_bOnPurchaseSuccess)
							{
								// 購入情報
								if (m_PurchaseData == null)
								{
									Debug.LogWarning("InAppPurchase m_PurchaseData is null");
									m_eState = eState.ERROR_START;	// 暫定
									break;
								}
								m_eState = eState.PURCHASE_VERIFY;
							}
							Debug.Log("InAppPurchase unibill purchase state = " + UnibillSystem.Instance.PurchaseStat);
							break;
						case UnibillSystem.PurchaseState.cancelled:		// キャンセル
							m_eState = eState.CANCEL_START;
							Debug.Log("InAppPurchase unibill purchase state = " + UnibillSystem.Instance.PurchaseStat);
							break;
						case UnibillSystem.PurchaseState.failed:		// エラー
							m_eState = eState.ERROR_START;
							Debug.Log("InAppPurchase unibill purchase state = " + UnibillSystem.Instance.PurchaseStat);
							break;
						default:
							Debug.Log("InAppPurchase unibill purchase state = " + UnibillSystem.Instance.PurchaseStat);
							break;
					}
					break;
				case eState.PURCHASE_VERIFY:
					SetNetworkPurchaseData(m_PurchaseData);
					// A WARNING_PREV result ends the flow from here without reporting the token to
					// Unibill; any other result goes to PURCHASE_END.
					SetNetworkState(NetworkManager.eAPI.SHOP_ANDROIDVERIFY, eState.END, eState.PURCHASE_END);
					break;
				case eState.PURCHASE_END:
					// 購入情報
					UnibillSystem.Instance.SucceedSendPurchaseInfoToGameServer((m_PurchaseData != null) ? m_PurchaseData.Token : string.Empty);
					m_PurchaseData = null;
					m_bOnPurchaseSuccess = false;
					Debug.Log("InAppPurchase SucceedSendPurchaseInfoToGameServer.");
					if (m_bPurchaseSkip)
					{
						m_eState = eState.SUCCESS_END;
						break;
					}
					m_eState = eState.SUCCESS_START;
					break;

				case eState.ERROR_START:
					// The same OK dialog pattern is used for error and cancel, with only the
					// message ID differing. END follows once OK is clicked.
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(916));
					GlobalInterface.UIDialogConfirm.SetIn(false);
					m_eState = eState.ERROR;
					break;
				case eState.ERROR:
					if (GlobalInterface.UIDialogConfirm.IsClickOKButton())
					{
						GlobalInterface.UIDialogConfirm.SetOut(false);
						m_eState = eState.ERROR_END;
					}
					break;
				case eState.ERROR_END:
					m_eState = eState.END;
					break;

				case eState.CANCEL_START:
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(908));
					GlobalInterface.UIDialogConfirm.SetIn(false);
					m_eState = eState.CANCEL;
					break;
				case eState.CANCEL:
					if (GlobalInterface.UIDialogConfirm.IsClickOKButton())
					{
						GlobalInterface.UIDialogConfirm.SetOut(false);
						m_eState = eState.CANCEL_END;
					}
					break;
				case eState.CANCEL_END:
					m_eState = eState.END;
					break;

				case eState.SUCCESS_START:
					GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(907)/*コインを購入できました。*/);
					GlobalInterface.UIDialogNotice.SetIn(false);
					SoundManager.Instance.PlaySE("se047");
					m_eState = eState.SUCCESS;
					break;
				case eState.SUCCESS:
					if (GlobalInterface.UIDialogNotice.IsClickCloseButton())
					{
						GlobalInterface.UIDialogNotice.SetOut(false);
						m_eState = eState.SUCCESS_END;
					}
					break;
				case eState.SUCCESS_END:
					m_eState = eState.END;
					break;

				case eState.NETWORK:
					// The request is created on the first frame spent in NETWORK and polled on
					// later frames. It is destroyed and nulled once finished, so the next
					// SetNetworkState starts a new one.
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
							case NetworkRequest.eResult.WARNING_SKIP:
								m_bPurchaseSkip = true;
								m_eState = m_eNextState;
								break;
							case NetworkRequest.eResult.RETURN_TITLE:
								// The coroutine stops here with the state still NETWORK, so IsEnd
								// never becomes true after a title transition.
								SceneManager.Instance.RequestTransition(SceneManager.eScene.Title, null);
								yield break;
							default:
								m_eState = m_eNextState;
								break;
						}
						Destroy(m_NetworkRequest);
						m_NetworkRequest = null;
						break;
					}
					break;

				case eState.END:
					// NONE is held back while Utility.IsWaitForTime reports true, which covers the
					// 0.5-second wait started when the age input or consent screen is closed.
					if (Utility.IsWaitForTime())
					{
						break;
					}
					m_eState = eState.NONE;
					break;
			}
			Debug.Log("InAppPurchase eState = " + m_eState);
			yield return null;
		}
	}

	/// <summary>
	/// 購入成功通知.
	/// </summary>
	private void OnPurchaseSuccess(UnibillSystem.PurchaseData data)
	{
		m_PurchaseData = data;
		m_bOnPurchaseSuccess = true;
		Debug.Log("InAppPurchase OnPurchaseSuccess.");
	}

	/// <summary>
	/// ネットワークに送る購入情報の設定.
	/// </summary>
	private void SetNetworkPurchaseData(UnibillSystem.PurchaseData data)
	{
		if (data == null)
		{
			return;
		}
		UserDataStructures.Shop shop = UserDataManager.GetShop();
		shop.m_Temp.m_strReceipt = data.Token;
	}

	/// <summary>
	/// 次回の状態を設定.
	/// </summary>
	private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next)
	{
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}

	/// <summary>
	/// 年齢入力生成.
	/// </summary>
	private IEnumerator CreateAgeInput()
	{
		Destroy(m_AgeInput);
		m_AgeInput = m_Initialize.m_Scene.gameObject.AddComponent<UIAgeInput>();
		yield return StartCoroutine(m_AgeInput.Initialize());
		yield return null;
		m_AgeInput.SetIn(false);
	}

	/// <summary>
	/// 年齢エラー生成.
	/// </summary>
	private IEnumerator CreateAgeError()
	{
		Destroy(m_AgeError);
		m_AgeError = m_Initialize.m_Scene.gameObject.AddComponent<UIAgeError>();
		yield return StartCoroutine(m_AgeError.Initialize());
		yield return null;
		m_AgeError.SetIn(false);
	}

	/// <summary>
	/// 年齢確認生成.
	/// </summary>
	private IEnumerator CreateAgeConfirm(string birthdate)
	{
		Destroy(m_AgeConfirm);
		m_AgeConfirm = m_Initialize.m_Scene.gameObject.AddComponent<UIAgeConfirm>();
		yield return StartCoroutine(m_AgeConfirm.Initialize());
		yield return null;
		m_AgeConfirm.SetBirthDate(birthdate);
		m_AgeConfirm.SetIn(false);
	}

	/// <summary>
	///保護者承認生成.
	/// </summary>
	private IEnumerator CreateParentsConfirm()
	{
		Destroy(m_ParentsConfirm);
		m_ParentsConfirm = m_Initialize.m_Scene.gameObject.AddComponent<UIParentsConfirm>();
		yield return StartCoroutine(m_ParentsConfirm.Initialize());
		yield return null;
		m_ParentsConfirm.SetIn(false);
	}

	/// <summary>
	/// BNG利用規約生成.
	/// </summary>
	private IEnumerator CreateGARRIREXAgreement()
	{
		Destroy(m_GARRIREXAgreement);
		m_GARRIREXAgreement = m_Initialize.m_Scene.gameObject.AddComponent<UIBNGAgreement>();
		yield return StartCoroutine(m_GARRIREXAgreement.Initialize());
		yield return null;
		m_GARRIREXAgreement.SetIn(false);
	}

	/// <summary>
	/// 生年月日を DateTime 型に変換.
	/// </summary>
	private System.DateTime GetBirthDateTime(string birthdate)
	{
		// Expects an eight-character yyyyMMdd string. For example, a string made of a four-digit
		// year, two-digit month and two-digit day becomes year/month/day for DateTime.Parse.
		if (birthdate.Length != 8)
		{
			return new System.DateTime(1970, 1, 1);
		}
		return System.DateTime.Parse(birthdate.Substring(0, 4) + "/" + birthdate.Substring(4, 2) + "/" + birthdate.Substring(6, 2));
	}

	/// <summary>
	/// Removes every helper component and network request still held if this component is destroyed
	/// before the flow ends.
	/// </summary>
	private void OnDestroy()
	{
		Destroy(m_InAppPurchaseRestore);
		Destroy(m_AgeInput);
		Destroy(m_AgeConfirm);
		Destroy(m_AgeError);
		Destroy(m_ParentsConfirm);
		Destroy(m_GARRIREXAgreement);
		Destroy(m_NetworkRequest);
	}
}
