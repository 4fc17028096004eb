// Stand-in for the Prime31 Google In-App Billing plugin's purchase record.
public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded
	}

	public GooglePurchaseState purchaseState { get; set; }
	public string productId { get; set; }
	public string purchaseToken { get; set; }
	public string originalJson { get; set; }
	public string signature { get; set; }
}
