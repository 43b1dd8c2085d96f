/*
 * Sends purchases that Unibill reports during initialization to the server for verification and
 * tells Unibill about each one that is accepted. Initialize moves the machine to START;
 * RunCoroutine initializes Unibill with OnPurchaseSuccess as the callback, and the callback adds
 * each reported purchase to m_aPurchaseDataList. After the wait it handles the list front-first,
 * one SHOP_ANDROIDVERIFY request at a time, until the list is empty and the state returns to NONE.
 * A timeout or failed initialization ends the machine at once, with no server call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム内課金リストア.
/// </summary>
public class InAppPurchaseRestore : BaseMonoBehaviour
{
	private const float INITIALIZE_WAIT = 1.5f;
	private const float INITIALIZE_TIME_OUT = 10.0f;

	protected enum eState
	{
		NONE = 0,

		START,

		INITIALIZE_START,

		INITIALIZE,

		INITIALIZE_WAIT,

		INITIALIZE_END,

		WAIT,

		RESTORE_START,
		
		RESTORE,

		RESTORE_ERROR,

		RESTORE_END,

		END,

		NETWORK,
	}

	protected eState m_ePrevState;										// 前回の状態
	protected eState m_eNextState;										// 次回の状態
	protected eState m_eState;											// 状態

	/// <summary>
	/// A queue of purchases waiting for verification: filled by OnPurchaseSuccess and consumed from
	/// index 0 by RESTORE_END and RESTORE_ERROR.
	/// </summary>
	protected List<UnibillSystem.PurchaseData> m_aPurchaseDataList = new List<UnibillSystem.PurchaseData>();		// 購入データ
	protected float m_fTime;											// Time
	protected float m_fTimeout;											// タイムアウト

	protected NetworkRequest m_NetworkRequest;							// ネットワークリクエスト
	protected NetworkManager.eAPI m_eAPI;								// ネットワーク用の設定

	/// <summary>
	/// リストア.
	/// </summary>
	public void Restore()
	{
		// Restarts processing of the current list without initializing Unibill again.
		m_eState = eState.RESTORE_START;
	}

	/// <summary>
	/// 終了しているか.
	/// </summary>
	public bool IsEnd()
	{
		return (m_eState == eState.NONE);
	}

	/// <summary>
	/// 初期化情報構築.
	/// </summary>
	public bool Initialize()
	{
		m_eState = eState.START;
		return true;
	}

	/// <summary>
	/// コルーチン.
	/// </summary>
	protected override IEnumerator RunCoroutine()
	{
		while (true)
		{
			switch (m_eState)
			{
				case eState.START:
					m_eState = eState.INITIALIZE_START; 
					break;

				case eState.INITIALIZE_START:
					// 課金初期化
					UnibillSystem.Instance.Initialize(this.OnPurchaseSuccess);
					m_fTimeout = Time.time;
					m_eState = eState.INITIALIZE;
					break;
				case eState.INITIALIZE:
					if (Time.time - m_fTimeout >= INITIALIZE_TIME_OUT)
					{
						Debug.LogWarning("InAppPurchaseRestore unibill initialize time out.");
						m_eState = eState.END;
						break;
					}
					Debug.Log("InAppPurchaseRestore unibill initialize state = " + UnibillSystem.Instance.InitializeStat);
					if (UnibillSystem.Instance.InitializeStat != UnibillSystem.InitState.finished)
					{
						break;
					}
					if (UnibillSystem.Instance.UnibillState != UnibillState.UNIBILL_RUNNING)
					{
						Debug.LogWarning("InAppPurchaseRestore unibill state = " + UnibillSystem.Instance.UnibillState);
						m_eState = eState.END;
						break;
					}
					m_fTime = Time.time;
					m_eState = eState.INITIALIZE_WAIT;
					break;
				// Gives Unibill 1.5 seconds after initialization to report leftover purchases
				// before the list is processed.
				case eState.INITIALIZE_WAIT:
					if (Time.time - m_fTime <= INITIALIZE_WAIT)
					{
						break;
					}
					m_eState = eState.RESTORE_START;
					break;

				case eState.RESTORE_START:
					// An empty list, whether no purchases were reported or all have been
					// processed, ends the machine.
					if (m_aPurchaseDataList.Count <= 0)
					{
						m_eState = eState.END;
						break;
					}
					SetNetworkPurchaseData(m_aPurchaseDataList[0]);
					// A WARNING_PREV result goes to RESTORE_ERROR, which drops the entry without
					// reporting it to Unibill. Any other result reports and drops it in
					// RESTORE_END. The next entry follows either way.
					SetNetworkState(NetworkManager.eAPI.SHOP_ANDROIDVERIFY, eState.RESTORE_ERROR, eState.RESTORE);
					Debug.Log("unibill restore start.");
					break;
				case eState.RESTORE:
					m_eState = eState.RESTORE_END;
					break;
				case eState.RESTORE_ERROR:
					m_aPurchaseDataList.RemoveAt(0);
					m_eState = eState.RESTORE_START;
					break;
				case eState.RESTORE_END:
					// 購入情報
					UnibillSystem.Instance.SucceedSendPurchaseInfoToGameServer(m_aPurchaseDataList[0].Token);
					Debug.Log("InAppPurchaseRestore SucceedSendPurchaseInfoToGameServer.");
					m_aPurchaseDataList.RemoveAt(0);
					m_eState = eState.RESTORE_START;
					break;

				case eState.NETWORK:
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
								// Stops the coroutine with the state left at NETWORK, so IsEnd
								// stays false after a title transition.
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
					m_eState = eState.NONE;
					break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// 購入成功通知.
	/// </summary>
	private void OnPurchaseSuccess(UnibillSystem.PurchaseData data)
	{
		m_aPurchaseDataList.Add(data);
		Debug.Log("InAppPurchaseRestore OnPurchaseSuccess.");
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

	private void OnDestroy()
	{
		Destroy(m_NetworkRequest);
	}
}
