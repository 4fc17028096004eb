/*
 * Shows a localized buy/cancel system popup for a shop item. When the buy button is chosen, it
 * starts EditorShop's purchase-success coroutine on the ShopService. Start waits for the shop
 * service to initialize, takes the current shop as an EditorShop and refreshes it whenever the
 * shop reinitializes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class EditorPurchaseDialog : Singleton<EditorPurchaseDialog>
{
    private ShopItemDesc ShopItem { get; set; }
    private EditorShop EditorShop { get; set; }

    public IEnumerator Start()
    {
        while (!ShopService.HasInstance() || !ShopService.Instance.IsInitialized)
        {
            yield return null;
        }

        EditorShop = ShopService.Instance.Current as EditorShop;

        Singleton<ShopService>.Instance.OnShopInitialized += InstanceOnOnShopInitialized;
    }

    private void InstanceOnOnShopInitialized(bool b)
    {
        EditorShop = ShopService.Instance.Current as EditorShop;
    }

    public void Show(ShopItemDesc shopItemDesc)
    {
        // Stored for the popup callback, which receives only the pressed button's text.
        ShopItem = shopItemDesc;

        Log.Info("Popup", "Showing Editor Purchase Dialog", null);

        PopupService.Instance.ShowSystemPopup("Shop.PurchaseDialog.Title".Get(),
            "Shop.PurchaseDialog.Message".Get()
                .Replace("[#item]", shopItemDesc.TitleLoc)
                .Replace("[#cost]", shopItemDesc.MoneyCostLoc),
            CurrentCallback,
            "Shop.PurchaseDialog.Cancel".Get(),
            "Shop.PurchaseDialog.Buy".Get());
    }

    private void CurrentCallback(string button)
    {
        // The pressed button is identified by comparing its text with the localized Buy label, so
        // both must come from the same localization.
        var buyString = "Shop.PurchaseDialog.Buy".Get();

        SystemPopup.Instance.Close();
        Log.Info("Popup", "CurrentCallback " + button, null);

        if (EditorShop == null)
        {
            Debug.LogWarning("EditorShop is not initialized");
            // Fetched again here in case the popup is answered before Start has finished waiting
            // for the shop.
            EditorShop = ShopService.Instance.Current as EditorShop;
        }

        if (buyString == button)
        {
            Log.Info("Popup", "Buying " + ShopItem, null);

            ShopService.Instance.StartCoroutine(EditorShop.WaitAndFirePurchaseSuccessful(ShopItem));
        }

    }
}
