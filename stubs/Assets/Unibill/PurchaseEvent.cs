// Stand-in for Unibill's PurchaseEvent: a completed purchase and its store receipt.
public class PurchaseEvent
{
	public string Receipt;
}
