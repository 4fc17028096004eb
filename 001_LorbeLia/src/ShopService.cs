using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main in app purchasing service. Calls the platform specific service and fires the C# events of the system.
/// </summary>
public class ShopService : ServiceSingleton<ShopService> {
    
    /// <summary>
    /// A shop was successfully initialized.
    /// </summary>
    public event Action<List<Product>> ProductsReceived;
    
    /// <summary>
    /// The shop could not be initialized.
    /// </summary>
    public event Action<string> ProductsReceivedFailed;

    /// <summary>
    /// A product was succesfully bought.
    /// </summary>
    public event Action<Transaction> ProductPurchaseSuccessful;
    
    /// <summary>
    /// A product purchase was cancelled (by the user, from the shop).
    /// </summary>
    public event Action ProductPurchaseCancelled;
    
    /// <summary>
    /// A product purchase failed.
    /// </summary>
    public event Action<string> ProductPurchaseFailed;
    
    /// <summary>
    /// Previous in app purchases were successfully restored.
    /// </summary>
    public event Action<bool> TransactionRestoreSuccessful;

    /// <summary>
    /// Restoring previous purchases failed.
    /// </summary>
    public event Action<string> TransactionRestoreFailed;

    public event Action<bool> OnShopInitialized;

    /// <summary>
    /// Delay between a failed product request and the automatic retry.
    /// </summary>
    private const float SecondsToWaitBeforeTryingAgain = 30;

    /// <summary>
    /// Null until Initialize is called. Purchase and RestoreTransactions dereference it, so they
    /// require Initialize first.
    /// </summary>
    private IShop current;
    private ProductId[] productIdentifiers;
    private bool isInitialized;

    /// <summary>
    /// Currently active shop service.
    /// </summary>
    public IShop Current {
        get { return current; }
    }
    
    /// <summary>
    /// Gets the identifier of the current shop or a default identifier if none is set.
    /// Useful for debugging and logging purposes.
    /// </summary>
    public string Identifier {
        get { return current != null ? current.Identifier : "Shop"; }
    }

    public bool IsRestoreTransactionsAvailable {
        get { return current != null ? current.IsRestoreTransactionsAvailable : false; }
    }

    //Initialized, not neccesarily with the correct product string info
    public bool IsInitialized {
        get {
            return isInitialized;
        }
        // Listeners run before the field is assigned, so reading IsInitialized inside a handler
        // still returns the previous value.
        set {
            if(OnShopInitialized != null) { OnShopInitialized(value); }
            isInitialized = value;
        }
    }

    /// <summary>
    /// Starts uninitialized and tells current listeners so.
    /// </summary>
    protected override void InitializeService() {
        isInitialized = false;
        if(OnShopInitialized != null) { OnShopInitialized(isInitialized); }
    }

    public void Update() {
        if (current != null) {
            current.Update();
        }
    }

    /// <summary>
    /// Initializes this service with the Google Play shop and requests the products.
    /// </summary>
    /// <param name="products">The product identifiers this application can sell.</param>
    public void Initialize(ProductId[] products) {
        // Always the Google shop, whatever the platform.
        current = new AndroidGoogleShop();
        current.Initialize();
        // Kept so that retries after a failure request the same identifiers.
        productIdentifiers = products;
        RequestProducts();
    }

    private void RequestProducts() {
        current.RequestProducts(productIdentifiers);
    }

    public void FireProductsReceivedFailed(string error) {
        if (ProductsReceivedFailed != null) ProductsReceivedFailed(error);
        // Each failure schedules one more request after 30 seconds, so requests repeat until one
        // succeeds.
        StartCoroutine(WaitAndRequestAgain());
    }

    private IEnumerator WaitAndRequestAgain() {
        yield return new UnityEngine.WaitForSeconds(SecondsToWaitBeforeTryingAgain);
        RequestProducts();
    }

    public void FireProductsReceived(List<Product> products) {
        // Set before ProductsReceived fires, so OnShopInitialized listeners run first.
        IsInitialized = true;
        if (ProductsReceived != null) ProductsReceived(products);
    }

    public void Purchase(ShopItemDesc shopItemDesc) {
        var productId = shopItemDesc.ProductId;

        // A product with an empty Google id only logs an error, and no purchase event fires.
        if (!string.IsNullOrEmpty(productId.Value)) {
            var lastLevel = LevelStats.Instance.Level;
            Analytics.LogEvent(shopItemDesc.IsPremium ? "PremiumPurchaseStarted" : "GoldPurchaseStarted",
                               "CampaignProgress", GameProgress.Instance.LastUnlockedStageNameInCampaigns,
                               "Name", shopItemDesc.Name,
                               "ProductId", productId.Value,
                               "LastLevel", lastLevel != null ? lastLevel.Name : "Unknown",
                               "LastLevelResult", LevelStats.Instance.Result.ToString(),
                               "Premium", shopItemDesc.IsPremium.ToString());
            current.Purchase(shopItemDesc);
        } else {
            LogError(Identifier, ErrorCode.ProductPurchaseFailed, "Cannot buy " + productId, null);
        }
    }

    public void FireProductPurchaseCancelled() {
        Analytics.LogEvent("PurchaseCancelled");
        if (ProductPurchaseCancelled != null) ProductPurchaseCancelled();
    }

    public void FireProductPurchaseFailed(string error) {
        Analytics.LogEvent("PurchaseFailed", "Error", error);
        if (ProductPurchaseFailed != null) ProductPurchaseFailed(error);
    }

    public void FireProductPurchaseSuccessful(Transaction transaction) {
        // The flag is set before listeners run, so they already see it.
        GameProgress.Instance.PremiumShopItemPurchased = true;
        if (ProductPurchaseSuccessful != null) ProductPurchaseSuccessful(transaction);
    }

    public void RestoreTransactions() {
        current.RestoreTransactions();
    }

    public void FireRestoreTransactionsFailed(string error) {
        if (TransactionRestoreFailed != null) TransactionRestoreFailed(error);
    }

    public void FireRestoreTransactionsSuccessful(bool isRestoreButtonSource) {
        if (TransactionRestoreSuccessful != null) TransactionRestoreSuccessful(isRestoreButtonSource);
    }
}
