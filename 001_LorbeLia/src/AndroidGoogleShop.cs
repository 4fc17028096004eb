using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Google implementation of the in app purchases service.
/// </summary>
public class AndroidGoogleShop : Shop {
    private enum GooglePlayStoreErrorCodes{
        BadResponse = -1002,
        UserCancelled = -1005,
        AlreadyEntitled = 7,
    }
    private ProductId productToBuy;
    private string lastPurchase = string.Empty;
    public string lastConsumeItem;
    public bool lastItemConsumable;
    private List<GooglePurchase> storedReceipts;
    
    public override bool IsRestoreTransactionsAvailable {
        get { return true; }
    }
    public override string Identifier {
        get { return "Shop.AndroidShop"; }
    }
    public override bool IsTrial {
        get { return false; }
    }

    public override void Initialize() {
        const string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        GoogleIAB.init(key);
        GoogleIABManager.queryInventorySucceededEvent += GoogleIABQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += GoogleIABQueryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += GoogleIABPurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GoogleIABPurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GoogleIABConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += GoogleIABConsumePurchaseFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GoogleIABPurchaseCompleteAwaitingVerificationEvent;
    }

    public override void RequestProducts(ProductId[] productIdentifiers) {
        GoogleIAB.queryInventory(productIdentifiers.Select(id => id.Value).ToArray());
    }

    private void GoogleIABQueryInventorySucceededEvent(List<GooglePurchase> googlePurchases, List<GoogleSkuInfo> googleSkuInfo) {
        storedReceipts = googlePurchases;
        var products = CreateProducts(googleSkuInfo);
        FireProductsReceived(products);
    }
    private void GoogleIABQueryInventoryFailedEvent(string error) {
    }

    public override void RestoreTransactions() {
        if(storedReceipts != null && storedReceipts.Count > 0) {
            for (int i = 0; i < storedReceipts.Count; i++) {
                var purchase = storedReceipts[i];
                if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
                    ShopInventory.Instance.RestoreTransaction(purchase.productId);
                }
            }
            
            FireRestoreTransactionsSuccessful(true);
        } else {
            FireRestoreTransactionsFailed("No transactions to restore");
        }
    }
    
    public override void Purchase(ShopItemDesc shopitemDesc) {
        ProductId productId = shopitemDesc.ProductId;
        lastPurchase = productId.Value;
        GoogleIAB.purchaseProduct(productId.Value);
    }

    private void GoogleIABPurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
    }

    private void GoogleIABPurchaseSucceededEvent(GooglePurchase googlePurchase) {
        Transaction transaction = CreateTransaction(googlePurchase);
        if (this.productToBuy != null && transaction.ProductIdentifier == this.productToBuy.Value) {
            this.productToBuy = null;
        }

        GooglePlayPurchaseVerification.Instance.VerifyGooglePlayReceipt(googlePurchase, delegate(bool isValid, string productId) {
            OnPurchaseVerified(transaction, isValid, productId);
        });
    }

    private void OnPurchaseVerified(Transaction transaction, bool isValid, string productId) {
        if (isValid) {
            FireProductPurchaseSuccessful(transaction);

            var productIdentifier = transaction.ProductIdentifier;
            var shopItemDesc = ShopInventory.FindInResourcesByProductId(productIdentifier);
        
            if (shopItemDesc.PurchaseType == PurchaseType.Consumable) {
                GoogleIAB.consumeProduct(productId);
            }
        } else {
            FireProductPurchaseFailed("Verification failed.");
        }
    }
    
    private void GoogleIABPurchaseFailedEvent(string error, int errorCode) {
        if (errorCode == (int)GooglePlayStoreErrorCodes.AlreadyEntitled) {
            ShopInventory.Instance.RestoreTransaction(lastPurchase);
            FireRestoreTransactionsSuccessful(false);
        } else if (errorCode == (int)GooglePlayStoreErrorCodes.UserCancelled) {
            FireProductPurchaseCancelled();
        } else if (errorCode == (int)GooglePlayStoreErrorCodes.BadResponse) {
            GoogleIAB.purchaseProduct(lastPurchase);
		} else {
            this.productToBuy = null;
            FireProductPurchaseFailed(error);
        }
    }

    private void GoogleIABConsumePurchaseSucceededEvent( GooglePurchase googlePurchase ) {
    }
    
    private void GoogleIABConsumePurchaseFailedEvent( string error ) {
	}

    private void ShowAlert(string error) {
        string title = "SorryError".Get();
        string button = "Close".Get();
        SystemDialogService.Instance.ShowAlert(title, error, buttons: new[] { button });
    }

    private List<Product> CreateProducts(List<GoogleSkuInfo> googleSkuInfo) {
        return new List<Product>(googleSkuInfo.CreateList(CreateProduct));
    }

    private Product CreateProduct(GoogleSkuInfo googleSkuInfo) {
        var price = googleSkuInfo.price;
        return new Product{Identifier = googleSkuInfo.productId, Title = googleSkuInfo.title, Description = googleSkuInfo.description, Price = price};
    }

    private Transaction CreateTransaction(GooglePurchase googlePurchases) {
        string productIdentifier = googlePurchases.productId;
        var item = ShopItemRegistry.Items.FindFirstOrDefault(shopItem => shopItem.ProductId.Value == productIdentifier);
        return new Transaction(item!=null?item.name:string.Empty) {ShopName = Identifier, Identifier = googlePurchases.purchaseToken, ProductIdentifier = productIdentifier};
    }
}
