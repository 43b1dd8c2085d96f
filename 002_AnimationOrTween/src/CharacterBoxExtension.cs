/*
 * Runs the flow for raising the character possession limit as a state machine stepped once per
 * frame by RunCoroutine: an optional SHOP_LIST request, a yes/no dialog given the user's coins and
 * the limit before and after, then on yes a SHOP_EXTENSION request and a closing notice.
 * Initialize moves the state to START, and IsEnd reports true once END has turned into NONE, which
 * is also the state before Initialize. Network steps go through SetNetworkState, which parks the
 * target states while the NETWORK case polls the request.
 */
using UnityEngine;
using System.Collections;

public class CharacterBoxExtension : BaseMonoBehaviour
{
	public class InitializeInfo
	{
		public bool m_bShopListAPI = true;
	}

	protected InitializeInfo m_Initialize;

	protected NetworkRequest m_NetworkRequest;
	protected NetworkManager.eAPI m_eAPI;

	protected enum eState
	{
		NONE = 0,

		START,

		CONFIRM_START,
		CONFIRM,
		CONFIRM_END,

		NOTICE_START,
		NOTICE,
		NOTICE_END,

		NETWORK,

		END,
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
				if (m_Initialize.m_bShopListAPI) {
					SetNetworkState(NetworkManager.eAPI.SHOP_LIST, eState.END, eState.CONFIRM_START);
				} else {
					m_eState = eState.CONFIRM_START;
				}
				break;

			case eState.CONFIRM_START:
				UserDataStructures.Shop pShop = UserDataManager.GetShop();
				// Only the first article in the extension list is used; with none, the limit after
				// equals the current limit and button 2 is disabled.
				UserDataStructures.Shop.Extension.Article pArticle = pShop.m_Extension.m_aArticleList.Count > 0 ? pShop.m_Extension.m_aArticleList[0] : null;

				int chara_max_now = UserDataManager.GetUser().m_iCharacterPossessionMax;
				// Example: a limit of 95 with an article adding 10 would show 100 if the cap were
				// 100, not 105.
				int chara_max_after = Mathf.Min(UserDataManager.GetUser().m_iCharacterPossessionMax + (pArticle != null ? pArticle.m_iExtensionNumber : 0), Constant.CHARACTER_POSESSION_MAX);

				object[] objs = new object[] { UserDataManager.GetUser().m_iPirateCoin, chara_max_now, chara_max_after };

				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(904, objs));
				GlobalInterface.UIDialogConfirm.SetIn(false);
				if (pArticle != null) {
					UserDataStructures.User pUser = UserDataManager.GetUser();
					if (pUser.m_iCharacterPossessionMax < Constant.CHARACTER_POSESSION_MAX) {
						// Button 2 is enabled only when an article exists, the limit is under the
						// cap and the coins cover the article's cost.
						GlobalInterface.UIDialogConfirm.SetEnableButton(2, pUser.m_iPirateCoin >= pArticle.m_iCoin ? true : false);
					} else {
						GlobalInterface.UIDialogConfirm.SetEnableButton(2, false);
					}
				} else {
					GlobalInterface.UIDialogConfirm.SetEnableButton(2, false);
				}

				m_eState = eState.CONFIRM;
				break;

			case eState.CONFIRM:
				if (GlobalInterface.UIDialogConfirm.IsClickYesButton()) {
					GlobalInterface.UIDialogConfirm.SetOut(false);
					SetNetworkState(NetworkManager.eAPI.SHOP_EXTENSION, eState.END, eState.CONFIRM_END);
				} else if (GlobalInterface.UIDialogConfirm.IsClickNoButton()) {
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.END;
				}
				break;

			case eState.CONFIRM_END:
					m_eState = eState.NOTICE_START;
					break;
					
				case eState.NOTICE_START:
					GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(911, null), false);

					m_eState = eState.NOTICE;
					break;

				case eState.NOTICE:
					if (GlobalInterface.UIDialogNotice.IsClickCloseButton()) {
						GlobalInterface.UIDialogNotice.SetOut(false);

						m_eState = eState.NOTICE_END;
					}
					break;

				case eState.NOTICE_END:
					m_eState = eState.END;
					break;

				case eState.NETWORK:
					if (m_NetworkRequest == null) {
						// Created on the first frame in NETWORK and polled each frame after; it is
						// destroyed and cleared once finished, so the next SetNetworkState gets a
						// fresh request.
						m_NetworkRequest = SingletonMonoBehaviour<NetworkManager>.Instance.CreateNetworkRequest(m_eAPI);
					}

					if (m_NetworkRequest.IsEnd()) {
						switch (m_NetworkRequest.GetResult()) {
						case NetworkRequest.eResult.WARNING_PREV:
							// Both callers pass END as the previous state, so a warning result
							// ends the flow instead of retrying.
							m_eState = m_ePrevState;
							break;
						case NetworkRequest.eResult.RETURN_TITLE:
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
	}
}
