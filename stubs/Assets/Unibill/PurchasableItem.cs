// Stand-in for Unibill's PurchasableItem: one product of the store.
public class PurchasableItem
{
	/// <summary>The store's product id.</summary>
	public string Id;

	public PurchasableItem(string id) { Id = id; }
}
