/*
 * Runs the coin shop as a per-frame state machine: after a SHOP_LIST request it builds a
 * UICoinShop on the scene's GameObject and polls it each frame for a selected item, either
 * attention button or close. A selected item first passes a coin cap check, then goes to an
 * InAppPurchase component that this object adds, waits on and destroys before returning to the
 * shop. The two attention panels are built on first use and reused, and closing waits out a timer
 * before END turns into NONE, which IsEnd reports. OnDestroy destroys the network request, the
 * shop, both panels and any purchase component.
 */
using UnityEngine;
using System.Collections;

public class CoinShopProcess : BaseMonoBehaviour
{
	public class InitializeInfo
	{
		public SceneBase m_Scene;
	}

	public class TeamInfo
	{
		public int m_iLeaderCharacterID;
		public int[] m_aiSupportCharacterID = new int[5];	// リーダー引いて
	}

	protected InitializeInfo m_Initialize;
	protected UICoinShop m_CoinShop;
	protected UIBNGCommercialLaw m_GARRIREXCommercialLaw;
	protected UIBNGSettlementFund m_GARRIREXSettlementFund;
	protected UIShopForm.SelectedInfo m_Selected;
	protected InAppPurchase m_InAppPurchase;
	protected NetworkRequest m_NetworkRequest;
	protected NetworkManager.eAPI m_eAPI;

	protected enum eState
	{
		NONE = 0,

		START,

		SHOP_START,
		SHOP,
		SHOP_MAX_CHECK_START,
		SHOP_MAX_CHECK,
		SHOP_MAX_CHECK_END,
		SHOP_IN_APP_PURCHASE_START,
		SHOP_IN_APP_PURCHASE,
		SHOP_IN_APP_PURCHASE_END,
		SHOP_ATTENTION1_START,
		SHOP_ATTENTION1,
		SHOP_ATTENTION1_END,
		SHOP_ATTENTION2_START,
		SHOP_ATTENTION2,
		SHOP_ATTENTION2_END,
		SHOP_END,

		END,

		NETWORK,
	}
	protected eState m_ePrevState;
	protected eState m_eNextState;
	protected eState m_eState;

	// 終了したか？
	public bool IsEnd()
	{
		return m_eState == eState.NONE ? true : false;
	}

	// 初期化
	public bool Initialize(InitializeInfo initialize)
	{
		if (initialize == null) { return false; }

		m_Initialize = initialize;

		m_eState = eState.START;

		return true;
	}

	// 処理
	protected override IEnumerator RunCoroutine()
	{
		while( true )
		{
			switch (m_eState) {
			case eState.START:
				SetNetworkState(NetworkManager.eAPI.SHOP_LIST, eState.END, eState.SHOP_START);
				break;

			case eState.SHOP_START:
				yield return StartCoroutine(CreateCoinShop());

				m_eState = eState.SHOP;
				break;

			case eState.SHOP:
				// One outcome is handled per frame, checked in the order selection, attention 1,
				// attention 2, close.
				UIShopForm.SelectedInfo pSelected = m_CoinShop.GetSelected();
				if (pSelected != null) {
					m_Selected = pSelected;

					m_eState = eState.SHOP_MAX_CHECK_START;
				} else if (m_CoinShop.IsClickAttention1Button()) {
					m_eState = eState.SHOP_ATTENTION1_START;
				} else if (m_CoinShop.IsClickAttention2Button()) {
					m_eState = eState.SHOP_ATTENTION2_START;
				} else if (m_CoinShop.IsClickCloseButton()) {
					m_CoinShop.SetOut(false);
					// SHOP_END holds until Utility.IsWaitForTime reports false, so END follows the
					// wait started here.
					Utility.WaitForTime(0.5f);

					m_eState = eState.SHOP_END;
				}
				break;


			case eState.SHOP_MAX_CHECK_START:
                // Example: with 9,900 coins, an item of 200 and a cap of 10,000 the sum 10,100 is
                // over, so the OK dialog is shown and the purchase never starts.
                if (UserDataManager.GetUser().m_iPirateCoin + m_Selected.m_Coin.m_iNumber <= Constant.PIRATE_COIN_MAX)
                {
                    m_eState = eState.SHOP_IN_APP_PURCHASE_START;
                }
                else
                {
                    GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
                    GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(910, null));
                    GlobalInterface.UIDialogConfirm.SetIn(false);

                    m_eState = eState.SHOP_MAX_CHECK;
                }
				break;


			// After OK the flow goes back to SHOP with the shop still open, so another item can be
			// picked.
			case eState.SHOP_MAX_CHECK:
                if (GlobalInterface.UIDialogConfirm.IsClickOKButton())
                {
                    GlobalInterface.UIDialogConfirm.SetOut(false);

                    m_eState = eState.SHOP_MAX_CHECK_END;
                }
				break;

			case eState.SHOP_MAX_CHECK_END:
				m_eState = eState.SHOP;
				break;

			case eState.SHOP_IN_APP_PURCHASE_START:
				InAppPurchase.InitializeInfo infoIAPP = new InAppPurchase.InitializeInfo();
				// The purchase gets the scene and the selected coin article and runs on its own;
				// this state machine only waits for IsEnd.
				infoIAPP.m_Scene = m_Initialize.m_Scene;
				infoIAPP.m_Article = m_Selected.m_Coin;
				m_InAppPurchase = gameObject.AddComponent<InAppPurchase>();
				m_InAppPurchase.Initialize(infoIAPP);

				m_eState = eState.SHOP_IN_APP_PURCHASE;
				break;

			case eState.SHOP_IN_APP_PURCHASE:
				if (m_InAppPurchase.IsEnd()) {
					m_eState = eState.SHOP_IN_APP_PURCHASE_END;
				}
				break;

			case eState.SHOP_IN_APP_PURCHASE_END:
				// The purchase component is removed whatever its outcome, since nothing here reads
				// a result, and the shop takes input again.
				Destroy(m_InAppPurchase);
				m_InAppPurchase = null;
				m_eState = eState.SHOP;
				break;


			case eState.SHOP_ATTENTION1_START:
				yield return StartCoroutine(CreateGARRIREXCommercialLaw());

				m_eState = eState.SHOP_ATTENTION1;
				break;

			case eState.SHOP_ATTENTION1:
				if (m_GARRIREXCommercialLaw.IsClickCloseButton()) {
					m_GARRIREXCommercialLaw.SetOut(false);

					m_eState = eState.SHOP_ATTENTION1_END;
				}
				break;

			case eState.SHOP_ATTENTION1_END:
				m_eState = eState.SHOP;
				break;


			case eState.SHOP_ATTENTION2_START:
				yield return StartCoroutine(CreateGARRIREXSettlementFund());

				m_eState = eState.SHOP_ATTENTION2;
				break;

			case eState.SHOP_ATTENTION2:
				if (m_GARRIREXSettlementFund.IsClickCloseButton()) {
					m_GARRIREXSettlementFund.SetOut(false);

					m_eState = eState.SHOP_ATTENTION2_END;
				}
				break;

			case eState.SHOP_ATTENTION2_END:
				m_eState = eState.SHOP;
				break;


			case eState.SHOP_END:
				if (Utility.IsWaitForTime()) {
					break;
				}

				m_eState = eState.END;
				break;

			case eState.NETWORK:
				if (m_NetworkRequest == null) {
					m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(m_eAPI);
				}

				if (m_NetworkRequest.IsEnd()) {
					switch (m_NetworkRequest.GetResult()) {
					case NetworkRequest.eResult.WARNING_PREV:
						// Only START uses the network here, with END as the previous state, so a
						// warning on the shop list ends the process.
						m_eState = m_ePrevState;
						break;
					case NetworkRequest.eResult.RETURN_TITLE:
						// Stops this coroutine for good after asking for the title scene; the
						// state is left at NETWORK, so IsEnd stays false.
						SceneManager.Instance.RequestTransition(SceneManager.eScene.Title, null);
						yield break;
					default:
						m_eState = m_eNextState;
						break;
					}
					Destroy(m_NetworkRequest);
					m_NetworkRequest = null;
				}
				break;

			case eState.END:
				m_eState = eState.NONE;
				break;
			}
			yield return null;
		}
	}

	// CoinShop生成
	public IEnumerator CreateCoinShop()
	{
		// Any previous coin shop is destroyed and a new one built each time, unlike the attention
		// panels below.
		Destroy(m_CoinShop);
		m_CoinShop = m_Initialize.m_Scene.gameObject.AddComponent<UICoinShop>();
		yield return StartCoroutine(m_CoinShop.Initialize(null));

		yield return null;

		m_CoinShop.SetIn(false);
	}

	// GARRIREXCommercialLaw生成
	public IEnumerator CreateGARRIREXCommercialLaw()
	{
		// Built only on first use; later visits wait one frame and call SetIn on the existing
		// panel again.
		if (m_GARRIREXCommercialLaw == null) {
			m_GARRIREXCommercialLaw = m_Initialize.m_Scene.gameObject.AddComponent<UIBNGCommercialLaw>();
			yield return StartCoroutine(m_GARRIREXCommercialLaw.Initialize(null));
		}

		yield return null;

		m_GARRIREXCommercialLaw.SetIn(false);
	}

	// GARRIREXSettlementFund生成
	public IEnumerator CreateGARRIREXSettlementFund()
	{
		if (m_GARRIREXSettlementFund == null) {
			m_GARRIREXSettlementFund = m_Initialize.m_Scene.gameObject.AddComponent<UIBNGSettlementFund>();
			yield return StartCoroutine(m_GARRIREXSettlementFund.Initialize(null));
		}

		yield return null;

		m_GARRIREXSettlementFund.SetIn(false);
	}

	// ネットワーク設定
	private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next)
	{
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}
	
	// 破棄された時
	private void OnDestroy()
	{
		Destroy(m_NetworkRequest);
		Destroy(m_CoinShop);
		Destroy(m_GARRIREXCommercialLaw);
		Destroy(m_GARRIREXSettlementFund);
        Destroy(m_InAppPurchase);
	}
}
