/*
 * Wraps the Unibill store as a lazily created singleton that records each completed purchase
 * receipt in a pending list, saved to PlayerPrefs as JSON. A receipt stays pending until
 * SucceedSendPurchaseInfoToGameServer removes it. Each time the biller reports ready, the whole
 * pending list is handed again to the callback given to Initialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 課金 (Unibill の窓口. 購入はゲームサーバーへ送り終えるまで未処理として残し, 次の初期化で再通知する)
/// </summary>
public class UnibillSystem
{
	public enum InitState { none, initializing, finished }
	public enum PurchaseState { none, purchasing, purchased, cancelled, failed }

	/// <summary>
	/// 購入データ
	/// </summary>
	public class PurchaseData
	{
		public string	Token;							// レシート
	}

	private const string	PREFS_KEY = "UnibillSystem.Pending";	// 未処理レシートの保存先

	private static UnibillSystem	m_Instance;

	private Action<PurchaseData>	m_OnPurchaseSuccess;				// 購入成功通知
	private List<string>			m_aPending = new List<string>();	// 未処理レシート

	public InitState		InitializeStat	{ get; private set; }
	public PurchaseState	PurchaseStat	{ get; private set; }
	public UnibillState		UnibillState	{ get { return Unibiller.State; } }

	public static UnibillSystem Instance
	{
		get
		{
			if( m_Instance == null ) {
				m_Instance = new UnibillSystem();
				// A missing key reads as "[]", and stored text that is not a JSON array leaves the
				// list empty.
				List<object> list = MiniJSON.Json.Deserialize( PlayerPrefs.GetString( PREFS_KEY, "[]" ) ) as List<object>;
				foreach( object token in ( list ?? new List<object>() ) ) {
					m_Instance.m_aPending.Add( token as string );
				}
				// Subscribed once, on first access; later Initialize calls only swap the callback.
				Unibiller.onBillerReady				+= m_Instance.OnBillerReady;
				Unibiller.onPurchaseCompleteEvent	+= m_Instance.OnPurchaseComplete;
				Unibiller.onPurchaseCancelled		+= item => m_Instance.PurchaseStat = PurchaseState.cancelled;
				Unibiller.onPurchaseFailed			+= item => m_Instance.PurchaseStat = PurchaseState.failed;
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// 初期化 (終われば未処理の購入を callback へ通知する)
	/// </summary>
	public void Initialize( Action<PurchaseData> callback )
	{
		m_OnPurchaseSuccess	= callback;
		PurchaseStat		= PurchaseState.none;
		InitializeStat		= InitState.initializing;
		// When the biller is already running, OnBillerReady is called directly instead of waiting
		// for the event, which replays the pending receipts.
		if( Unibiller.State == UnibillState.UNIBILL_RUNNING ) {
			OnBillerReady( Unibiller.State );
		}
		else {
			Unibiller.Initialise();
		}
	}

	/// <summary>
	/// 商品一覧
	/// </summary>
	public List<PurchasableItem> GetPurchaseItem()
	{
		return ( InitializeStat == InitState.finished ) ? new List<PurchasableItem>( Unibiller.AllPurchasableItems ) : null;
	}

	/// <summary>
	/// 購入 (token はゲームサーバーが発行した確認用で, レシートに載る)
	/// </summary>
	public void PurchaseItem( PurchasableItem item, string token, MonoBehaviour caller, string price )
	{
		Debug.Log( "UnibillSystem PurchaseItem " + item.Id + " price = " + price );
		PurchaseStat = PurchaseState.purchasing;
		Unibiller.initiatePurchase( item, token );
	}

	/// <summary>
	/// ゲームサーバーへ送り終えた購入を未処理から外す
	/// </summary>
	public void SucceedSendPurchaseInfoToGameServer( string token )
	{
		m_aPending.Remove( token );
		SavePending();
	}

	private void OnBillerReady( UnibillState state )
	{
		InitializeStat = InitState.finished;
		// Iterates a snapshot, so the callback can remove a receipt through
		// SucceedSendPurchaseInfoToGameServer without changing the list mid-loop.
		foreach( string token in m_aPending.ToArray() ) {
			NotifyPurchase( token );
		}
	}

	private void OnPurchaseComplete( PurchaseEvent e )
	{
		// Stored before the callback runs, so the receipt is kept even if sending it to the server
		// never finishes.
		m_aPending.Add( e.Receipt );
		SavePending();
		PurchaseStat = PurchaseState.purchased;
		NotifyPurchase( e.Receipt );
	}

	private void NotifyPurchase( string token )
	{
		// With no callback set, nothing is reported, but the receipt stays pending for the next
		// ready event.
		if( m_OnPurchaseSuccess != null ) {
			PurchaseData data = new PurchaseData();
			data.Token = token;
			m_OnPurchaseSuccess( data );
		}
	}

	private void SavePending()
	{
		PlayerPrefs.SetString( PREFS_KEY, MiniJSON.Json.Serialize( m_aPending ) );
	}
}
