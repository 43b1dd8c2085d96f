// Stand-in for Unibill's Unibiller: the store. No money moves: every purchase ends cancelled, unless a test sets m_eTestResult.
using System;
using System.Collections.Generic;

public static class Unibiller
{
	public enum eResult { CANCELLED, FAILED, PURCHASED }

	/// <summary>How purchases end. Only a test sets it; it starts as CANCELLED.</summary>
	public static eResult m_eTestResult = eResult.CANCELLED;

	public static UnibillState State = UnibillState.UNIBILL_NOT_READY;

	/// <summary>Called from Initialise with the state the biller came up in.</summary>
	public static event Action<UnibillState> onBillerReady;
	/// <summary>Called from initiatePurchase when the purchase went through (never, unless a test sets m_eTestResult).</summary>
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	/// <summary>Called from initiatePurchase when the player cancelled.</summary>
	public static event Action<PurchasableItem> onPurchaseCancelled;
	/// <summary>Called from initiatePurchase when the store refused.</summary>
	public static event Action<PurchasableItem> onPurchaseFailed;

	/// <summary>The products set up in the store: those the game server's coin shop sells.</summary>
	static PurchasableItem[] s_aItems = { new PurchasableItem("coin_001"), new PurchasableItem("coin_002") };
	static int s_iTransaction = 0;

	/// <summary>Starts the biller: it is running at once and tells onBillerReady so. No earlier purchase is left to report.</summary>
	public static void Initialise()
	{
		State = UnibillState.UNIBILL_RUNNING;
		if (onBillerReady != null) onBillerReady(State);
	}

	/// <summary>The store's products.</summary>
	public static PurchasableItem[] AllPurchasableItems { get { return (PurchasableItem[])s_aItems.Clone(); } }

	/// <summary>Buys the item; the outcome is reported at once through one of the events. Does nothing before Initialise.</summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (State != UnibillState.UNIBILL_RUNNING || item == null) return;
		switch (m_eTestResult)
		{
			case eResult.PURCHASED:
				s_iTransaction++;
				Dictionary<string, object> receipt = new Dictionary<string, object> { { "productId", item.Id }, { "developerPayload", developerPayload }, { "orderId", "test." + s_iTransaction } };
				if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, MiniJSON.Json.Serialize(receipt), "test." + s_iTransaction));
				break;
			case eResult.FAILED:
				if (onPurchaseFailed != null) onPurchaseFailed(item);
				break;
			default:
				if (onPurchaseCancelled != null) onPurchaseCancelled(item);
				break;
		}
	}
}
