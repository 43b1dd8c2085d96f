// Stand-in for Unibill's Unibiller: the store. No money moves: every purchase ends cancelled.
using System;

public static class Unibiller
{
	public static UnibillState State = UnibillState.UNIBILL_NOT_READY;

	/// <summary>Called from Initialise with the state the biller came up in.</summary>
	public static event Action<UnibillState> onBillerReady;
	/// <summary>Called from initiatePurchase when the purchase went through (never: no money moves).</summary>
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	/// <summary>Called from initiatePurchase when the player cancelled.</summary>
	public static event Action<PurchasableItem> onPurchaseCancelled;
	/// <summary>Called from initiatePurchase when the store refused (never: the player cancels first).</summary>
	public static event Action<PurchasableItem> onPurchaseFailed;

	/// <summary>The products set up in the store: those the game server's coin shop sells.</summary>
	static PurchasableItem[] s_aItems = { new PurchasableItem("coin_001"), new PurchasableItem("coin_002") };

	/// <summary>Starts the biller: it is running at once and tells onBillerReady so. No earlier purchase is left to report.</summary>
	public static void Initialise()
	{
		State = UnibillState.UNIBILL_RUNNING;
		if (onBillerReady != null) onBillerReady(State);
	}

	/// <summary>The store's products.</summary>
	public static PurchasableItem[] AllPurchasableItems { get { return (PurchasableItem[])s_aItems.Clone(); } }

	/// <summary>Buys the item: the purchase is reported cancelled at once. Does nothing before Initialise.</summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (State != UnibillState.UNIBILL_RUNNING || item == null) return;
		if (onPurchaseCancelled != null) onPurchaseCancelled(item);
	}
}
