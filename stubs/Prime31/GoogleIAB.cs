// Stand-in for the Prime31 Google In-App Billing plugin: unpaid; a purchase is cancelled and the inventory holds nothing unless a test sets it.
using System.Collections.Generic;

public static class GoogleIAB
{
	/// <summary>Google Play's result codes for a purchase the user cancelled and for an item already owned.</summary>
	private const int UserCancelled = -1005;
	private const int ItemAlreadyOwned = 7;

	private static readonly Dictionary<string, GooglePurchase> purchaseResults = new Dictionary<string, GooglePurchase>();

	/// <summary>The purchases the player owns and has not consumed.</summary>
	public static readonly List<GooglePurchase> Inventory = new List<GooglePurchase>();

	/// <summary>Test hook: the next purchase of purchase.productId is paid and gives this purchase.</summary>
	public static void SetPurchaseResultForTest(GooglePurchase purchase)
	{
		purchaseResults[purchase.productId] = purchase;
	}

	public static void init(string publicKey)
	{
	}

	public static void queryInventory(string[] skus)
	{
		var owned = Inventory.FindAll(p => System.Array.IndexOf(skus, p.productId) >= 0);
		GoogleIABManager.FireQueryInventorySucceeded(owned, new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string sku)
	{
		if (Inventory.Exists(p => p.productId == sku))
		{
			GoogleIABManager.FirePurchaseFailed("Item already owned", ItemAlreadyOwned);
			return;
		}
		GooglePurchase purchase;
		if (!purchaseResults.TryGetValue(sku, out purchase))
		{
			GoogleIABManager.FirePurchaseFailed("User cancelled", UserCancelled);
			return;
		}
		purchaseResults.Remove(sku);
		Inventory.Add(purchase);
		GoogleIABManager.FirePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
		GoogleIABManager.FirePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		var purchase = Inventory.Find(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.FireConsumePurchaseFailed("Item not owned");
			return;
		}
		Inventory.Remove(purchase);
		GoogleIABManager.FireConsumePurchaseSucceeded(purchase);
	}
}
