// Stand-in for Unibill's PurchaseEvent: a completed purchase and its store receipt.
public class PurchaseEvent
{
	public PurchasableItem PurchasedItem;
	public string Receipt;
	public string TransactionId;

	public PurchaseEvent(PurchasableItem item, string receipt, string transactionId)
	{
		PurchasedItem = item;
		Receipt = receipt;
		TransactionId = transactionId;
	}
}
