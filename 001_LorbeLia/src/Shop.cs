/*
 * Base for store backends. Subclasses implement initialization, product requests, purchases and
 * restores, and report their results through the Fire methods. Each Fire method forwards to the
 * ShopService instance of the same name, which raises the public events.
 */
using System.Collections.Generic;

/// <summary>
/// Abstract in app purchases service.
/// </summary>
public abstract class Shop : IShop {
    public abstract string Identifier { get; }
    public abstract bool IsTrial { get; }

    public abstract void Initialize();
    public abstract void RequestProducts(ProductId[] productIdentifiers);
    public abstract void Purchase(ShopItemDesc shopItemDesc);
    public abstract void RestoreTransactions();
    public abstract bool IsRestoreTransactionsAvailable { get; }

    protected Shop() {}
    
    public void FireProductsReceived(List<Product> products) {
        ShopService.Instance.FireProductsReceived(products);
    }
    
    public void FireProductsReceivedFailed(string error) {
        ShopService.Instance.FireProductsReceivedFailed(error);
    }
    
    public void FireProductPurchaseSuccessful(Transaction transaction) {
        ShopService.Instance.FireProductPurchaseSuccessful(transaction);
    }
    
    public void FireProductPurchaseCancelled() {
        ShopService.Instance.FireProductPurchaseCancelled();
    }

    public void FireProductPurchaseFailed(string error) {
        ShopService.Instance.FireProductPurchaseFailed(error);
    }

    /// <summary>
    /// The flag is passed on unchanged; the Google shop passes true after a restore request and
    /// false when a purchase finds the item already owned.
    /// </summary>
    public void FireRestoreTransactionsSuccessful(bool isRestoreButtonSource) {
        ShopService.Instance.FireRestoreTransactionsSuccessful(isRestoreButtonSource);
    }

    public void FireRestoreTransactionsFailed(string error) {
        ShopService.Instance.FireRestoreTransactionsFailed(error);
    }

    /// <summary>
    /// ShopService calls this from its own Update for the current shop; it does nothing unless
    /// overridden.
    /// </summary>
    public virtual void Update() {
    }
}
