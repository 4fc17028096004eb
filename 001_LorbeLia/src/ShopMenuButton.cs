/*
 * Shows or hides a shop menu button and keeps its badge count and label current. Start waits until
 * game progress is loaded and the stage and map panel exist. It then subscribes to shop,
 * inventory, offer and settings events, and every handler calls UpdateLayout. UpdateLayout does
 * nothing until Start has finished, so an OnEnable call before then is ignored. OnDestroy removes
 * the inventory, offer and reset handlers.
 */
using System.Collections;
using UnityEngine;

public class ShopMenuButton : MonoBehaviour {
    [SerializeField]
    private UIButton button;

    [SerializeField]
    private NavButton navButton;

    [SerializeField]
    private bool requireShopPurchase;

    private bool started;

    /// <summary>
    /// Unity calls this when the component is reset in the editor, and it fills both references
    /// from the same game object.
    /// </summary>
    public void Reset() {
        button = GetComponent<UIButton>();
        navButton = GetComponent<NavButton>();
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so this loop checks once per frame until
    /// every dependency is ready.
    /// </summary>
    public IEnumerator Start() {
        while (!GameProgress.HasInstance() ||
               !GameProgress.Instance.Loaded ||
               !Stage.HasInstance() ||
               !MapPanel.HasInstance()) {
            yield return null;
        }
        
        started = true;

        if(ShopService.HasInstance()) {
            // Removing before adding keeps a single subscription even if this code runs more than
            // once.
            ShopService.Instance.OnShopInitialized -= InstanceOnOnShopInitialized;
            ShopService.Instance.OnShopInitialized += InstanceOnOnShopInitialized;
        }

        ShopInventory.ShopItemAdded -= OnShopItemAdded;
        ShopInventory.ShopItemAdded += OnShopItemAdded;

        ShopInventory.Unlocked -= InstanceOnUnlocked;
        ShopInventory.Unlocked += InstanceOnUnlocked;

        ShopInventory.ShopItemsViewed -= InstanceOnShopItemsViewed;
        ShopInventory.ShopItemsViewed += InstanceOnShopItemsViewed;

        OfferService.OfferEnded -= OfferChanged;
        OfferService.OfferEnded += OfferChanged;

        OfferService.OfferStarted -= OfferChanged;
        OfferService.OfferStarted += OfferChanged;
        
        if(GameProgress.HasInstance()) {            
            GameProgress.Reset -= OnSettingsLoaded;
            GameProgress.Reset += OnSettingsLoaded;
            GameProgress.Instance.ListenForSettingsLoaded(OnSettingsLoaded);
        }
    }

    public void OnDestroy() {
        ShopInventory.ShopItemAdded -= OnShopItemAdded;
        ShopInventory.Unlocked -= InstanceOnUnlocked;
        ShopInventory.ShopItemsViewed -= InstanceOnShopItemsViewed;
        OfferService.OfferEnded -= OfferChanged;
        OfferService.OfferStarted -= OfferChanged;
        GameProgress.Reset -= OnSettingsLoaded;
    }

    private void OfferChanged(OfferDesc offerDesc) {
        UpdateLayout();
    }

    private void InstanceOnShopItemsViewed(ShopItemDesc[] shopItemDescs) {
        UpdateLayout();
    }

    private void InstanceOnOnShopInitialized(bool obj) {
        UpdateLayout();
    }

    private void InstanceOnUnlocked() {
        UpdateLayout();
    }

    private void OnSettingsLoaded() {
        UpdateLayout();
    }

    private void OnShopItemAdded(ShopItemDesc shopItemDesc) {
        UpdateLayout();
    }

	public void OnEnable() {
        UpdateLayout();
    }

    private void UpdateLayout() {
	    if (!this.started) return;
		if (this.button == null) return;
        // Visible only when the shop is unlocked, the map GUI is showing and the player is not
        // premium; with requireShopPurchase set, the starter kit must also be bought.
        NGUITools.SetActive(gameObject, 
            GameProgress.HasInstance() &&  
                GameProgress.Instance.ShopUnlocked && 
                MapPanel.HasInstance() && 
                MapPanel.Instance.IsGUIShowing && 
                (!this.requireShopPurchase || (this.requireShopPurchase && GameProgress.Instance.IsShopItemBought(ShopItemRegistry.Bundle_MagicStarterKit)))
                && !GameProgress.IsPremium);

        if(GameProgress.HasInstance() && GameProgress.Instance.Loaded && !GameProgress.IsPremium && this.navButton != null) {
            var saleItems = GameProgress.Instance.CountSaleShopItems();
            // Sale items take priority: with 2 on sale the badge shows 2 with the sale label,
            // otherwise it shows the unviewed count, which may be 0, with the new label.
            if(saleItems > 0) {
                this.navButton.TagCounter = saleItems;
                this.navButton.UpdateLabel("Shop.Sale".Get());
            } else {
                this.navButton.TagCounter = GameProgress.Instance.CountUnviewedShopItems();
                this.navButton.UpdateLabel("Shop.New".Get());
            }
        }
    }

    public void LoadScene() {
        // The shop opening is logged with Map as its source before the item panel is shown.
        Analytics.LogEvent("OpenShop", "Source", "Map");
        ShopInventory.Instance.ShowShopItemPanel(this);
    }
}
