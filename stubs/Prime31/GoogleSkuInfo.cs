// Stand-in for the Prime31 Google In-App Billing plugin's product listing.
public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string title { get; set; }
	public string description { get; set; }
	public string price { get; set; }
}
