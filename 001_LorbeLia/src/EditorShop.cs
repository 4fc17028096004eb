/*
 * Simulates the store in the editor. Product requests and purchases run as coroutines on the
 * ShopService instance after a short random wait, then report through the base class Fire methods.
 * Products are filled from the shop item registry. A purchase opens the editor purchase dialog
 * when one exists, or otherwise reports success by itself, and a restore reports success at once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Dummy in app purchases service the editor can use for debugging.
/// </summary>
public class EditorShop : Shop {
    /// <summary>
    /// Integer Random.Range excludes its maximum, so each wait is 0 or 1 second.
    /// </summary>
    private const int Delay = 2;

    public override bool IsRestoreTransactionsAvailable {
        get { return true; }
    }
    public override string Identifier {
        get { return "Shop.EditorShop"; }
    }

    public override bool IsTrial {
        get { return false; }
    }

    public override void Initialize() {}

    public override void RequestProducts(ProductId[] productIdentifiers) {
        // Shop is not a MonoBehaviour, so its coroutines must run on the ShopService instance.
        ShopService.Instance.StartCoroutine(WaitAndFireReceived(productIdentifiers, UnityEngine.Random.Range(0, Delay)));
    }

    private IEnumerator WaitAndFireReceived(ProductId[] productIdentifiers, int seconds) {
        yield return new WaitForSeconds(seconds);
        
        // With random at 0, the products are always reported as received.
        int random = 0;
        if (random == 0) {
            FireProductsReceived(CreateProducts(productIdentifiers));
        } else {
            FireProductsReceivedFailed("Could not receive products because randomizer was " + random);
        }
    }

    private List<Product> CreateProducts(ProductId[] productIdentifiers) {
        return productIdentifiers.CreateList(CreateProduct);
    }

    private Product CreateProduct(ProductId productIdentifier) {
        var product = new Product{Identifier = productIdentifier.Value};
        // ProductId defines no equality operator, so this compares references; an id that is a
        // different instance keeps only its identifier, with no title, description or price.
        var shopItemDesc = ShopItemRegistry.Items.FindFirstOrDefault(item => item.ProductId==productIdentifier);
        if(shopItemDesc != null) {
            product.Title = shopItemDesc.TitleLoc;
            product.Description = shopItemDesc.DescriptionLoc;
            product.Price = shopItemDesc.MoneyCostLoc;
        }
        return product;
    }

    public override void Purchase(ShopItemDesc shopItemDesc) {
        Log.Info(Identifier, "Purchase", null);
        ShopService.Instance.StartCoroutine(WaitAndPurchase(shopItemDesc));
    }

    private IEnumerator WaitAndPurchase(ShopItemDesc shopItemDesc) {
        Log.Info(Identifier, "WaitAndPurchase", null);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0, Delay));
        // Without a dialog, success is reported after a second random wait.
        if (EditorPurchaseDialog.HasInstance()) {
            Log.Info(Identifier, "Showing EditorPurchaseDialog", null);
            EditorPurchaseDialog.Instance.Show(shopItemDesc);
        } else {
            Log.Info(Identifier, "Could not show editor purchase dialog.", null);

            // Fake successful purchase.
            ShopService.Instance.StartCoroutine(WaitAndFirePurchaseSuccessful(shopItemDesc));
        }
    }

    public IEnumerator WaitAndFirePurchaseSuccessful(ShopItemDesc shopitemDesc) {
        Log.Info(Identifier, "WaitAndFirePurchaseSuccessful", null);
        // A third random wait, then a transaction built from the item's product id is reported as
        // successful.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0, Delay));

        Transaction transaction = CreateTransaction(shopitemDesc.ProductId);
        Log.Info(Identifier, "Created transaction: " + transaction, null);
        FireProductPurchaseSuccessful(transaction);
    }

    public IEnumerator FirePurchaseFailed(ProductId productIdentifier) {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0, Delay));
        FireProductPurchaseFailed("Could not purchase " + productIdentifier);
    }

    static private Transaction CreateTransaction(ProductId productIdentifier) {
        var item = ShopItemRegistry.Items.FindFirstOrDefault(shopItem => shopItem.ProductId == productIdentifier);
        // Every editor transaction has the same fixed identifier and the shop name Editor.
        return new Transaction(item != null ? item.Name : string.Empty) {ShopName = "Editor", Identifier = "EditorDebugTransactionId", ProductIdentifier = productIdentifier.Value};
    }

    public override void RestoreTransactions() {
        FireRestoreTransactionsSuccessful(true);
    }
}
