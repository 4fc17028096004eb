/*
 * Keeps a sorted list of the shop items that are unlocked, not deactivated and not yet bought,
 * rebuilt from ShopItemRegistry at start and on every GameProgress.Reset. Once the shop scene is
 * loaded, it draws into that scene's grid the listed items that match the selected tab. Purchases
 * take one of three paths: free, paid in gold, or handed to ShopService, which calls back through
 * ProductPurchaseSuccessful. All paths end in Grant, which records the purchase, gives the reward,
 * adds the shop items it unlocks and drops a bought item from the list. The static events announce
 * each change after GameProgress and the list are updated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's contents: the shop items the player has unlocked, shown in the shop grid. Gold
/// items are paid with the gold of GameProgress; in app purchases go through ShopService and are
/// granted only when ShopService reports them successful, i.e. after the receipt was verified.
/// </summary>
public class ShopInventory : ServiceSingleton<ShopInventory> {

    /// <summary>
    /// ShopItemBought is raised for free, gold and store purchases alike; ShopItemAdded and
    /// ShopItemRemoved are raised on every call, even when the list did not change.
    /// </summary>
    public static event Action<ShopItemDesc> ShopItemAdded;
    public static event Action<ShopItemDesc> ShopItemRemoved;
    public static event Action<ShopItemDesc> ShopItemBought;
    public static event Action<ShopItemDesc> ShopItemRestored;
    public static event Action<ShopItemDesc[]> ShopItemsViewed;
    public static event Action Unlocked;
    public static event Action<int> GoldBought;
    public static event Action<List<CardDesc>> CardsBought;

    /// <summary>
    /// Null until the shop scene is loaded, and UpdateLayout does nothing while it is null, so the
    /// list can change before any screen exists.
    /// </summary>
    [SerializeField]
    private StretchGridLayout grid;
    [SerializeField]
    private GameObject shopItemPrefab;
    [SerializeField]
    private SceneLoad shopScene = new SceneLoad();

    private readonly List<ShopItemDesc> items = new List<ShopItemDesc>();
    /// <summary>
    /// An empty array rather than null, so tab lookups work before the scene is loaded; a null tab
    /// means the grid lists every item.
    /// </summary>
    private ShopItemTab[] tabs = new ShopItemTab[0];
    private ShopItemTab tab;

    /// <summary>
    /// The unlocked, active shop items in sort order.
    /// </summary>
    public List<ShopItemDesc> Items {
        get { return items; }
    }

    protected override void InitializeService() {
        // Removing before adding keeps one subscription if the service is initialized more than
        // once.
        GameProgress.Reset -= UpdateItems;
        GameProgress.Reset += UpdateItems;
        UpdateItems();

        StartCoroutine(InitializeShop());
    }

    /// <summary>
    /// Once ShopService has started, hands it the product ids of the shop items sold for money.
    /// </summary>
    private IEnumerator InitializeShop() {
        // Polls once per frame until ShopService exists and reports itself initialized.
        while (!Singleton<ShopService>.HasInstance() || !Singleton<ShopService>.Instance.Initialized) {
            yield return null;
        }
        var shopService = Singleton<ShopService>.Instance;
        shopService.ProductsReceived -= OnProductsReceived;
        shopService.ProductsReceived += OnProductsReceived;
        shopService.ProductPurchaseSuccessful -= OnProductPurchaseSuccessful;
        shopService.ProductPurchaseSuccessful += OnProductPurchaseSuccessful;

        var productIds = new List<ProductId>();
        for (int i = 0; i < ShopItemRegistry.Items.Count; i++) {
            var item = ShopItemRegistry.Items[i];
            // Only items with a product id are sent, so gold and free items never reach the store.
            if (item != null && item.ProductId != null && !item.ProductId.IsNullOrEmpty) {
                productIds.Add(item.ProductId);
            }
        }
        shopService.Initialize(productIds.ToArray());
    }

    protected override void Shutdown() {
        GameProgress.Reset -= UpdateItems;
    }

    public static ShopItemDesc FindInResourcesByProductId(string productId) {
        // Compares the id string exactly and returns the first match from the registry, whether or
        // not that item is listed.
        return ShopItemRegistry.Items.FindFirstOrDefault(item => item != null && item.ProductId != null && item.ProductId.Value == productId);
    }

    public bool Contains(ShopItemDesc shopItemDesc) {
        return items.Contains(shopItemDesc);
    }

    /// <summary>
    /// The cards of the deck's kind that the shop sells and the player does not own yet.
    /// </summary>
    public List<Card> FindCards(ShopItemFlag shopItemFlag) {
        var cards = new List<Card>();
        for (int i = 0; i < CardRegistry.Items.Count; i++) {
            var cardDesc = CardRegistry.Items[i];
            // Contains limits this to items that are listed, so a card whose shop item is locked
            // or bought is left out; cards that Card.Create cannot build are skipped.
            if (cardDesc != null && cardDesc.ShopItem != null && Contains(cardDesc.ShopItem) &&
                cardDesc.ShopItem.IsAnyFlag(shopItemFlag) && !Singleton<Deck>.Instance.Contains(cardDesc)) {
                var card = Card.Create(cardDesc);
                if (card != null) {
                    cards.Add(card);
                }
            }
        }
        return cards;
    }

    public void Unlock() {
        Singleton<GameProgress>.Instance.ShopUnlocked = true;
        if (Unlocked != null) Unlocked();
    }

    public void AddShopItem(ShopItemDesc shopItemDesc) {
        if (shopItemDesc == null) {
            LogErrorNullRef("Shop", "shopItemDesc", this);
            return;
        }
        // The unlock is recorded even when the item is already listed; only a new entry re-sorts
        // the list and rebuilds the grid.
        Singleton<GameProgress>.Instance.UnlockShopItem(shopItemDesc);
        if (!items.Contains(shopItemDesc)) {
            items.Add(shopItemDesc);
            items.Sort();
            UpdateLayout();
        }
        if (ShopItemAdded != null) ShopItemAdded(shopItemDesc);
    }

    public void RemoveShopItem(ShopItemDesc shopItemDesc) {
        // The lock is saved even when the item was not listed, and the grid is rebuilt only if
        // something was removed.
        Singleton<GameProgress>.Instance.LockShopItem(shopItemDesc);
        Singleton<GameProgress>.Instance.SetDirty();
        if (items.Remove(shopItemDesc)) {
            UpdateLayout();
        }
        if (ShopItemRemoved != null) ShopItemRemoved(shopItemDesc);
    }

    public void MarkShopItemsAsViewed(params ShopItemDesc[] shopItemDescs) {
        Singleton<GameProgress>.Instance.TagShopItems(true, shopItemDescs);
        if (ShopItemsViewed != null) ShopItemsViewed(shopItemDescs);
    }

    /// <summary>
    /// A free item is given, a gold item is paid from the player's gold, and anything else is an
    /// in app purchase that ShopService completes. A bought item is not sold again, nor one whose
    /// cards and shop items the player already has (CanBeBought) unless it gives gold.
    /// </summary>
    public void PurchaseShopItem(ShopItemDesc shopItemDesc) {
        if (shopItemDesc == null) {
            LogErrorNullRef("Shop", "shopItemDesc", this);
            return;
        }
        // The && binds first, so this means bought, or neither buyable nor giving gold. For
        // example, an unbought gold pack with CanBeBought false passes because it gives gold.
        if (shopItemDesc.IsBought || !shopItemDesc.CanBeBought && !shopItemDesc.Reward.HasGold) {
            Log.Info("Shop", shopItemDesc.Name + " can't be bought again", this);
            return;
        }
        if (shopItemDesc.IsFree) {
            Grant(shopItemDesc);
            if (ShopItemBought != null) ShopItemBought(shopItemDesc);
        } else if (shopItemDesc.IsPremium) {
            // Nothing is granted here; Grant and ShopItemBought follow only when ShopService
            // raises ProductPurchaseSuccessful.
            Singleton<ShopService>.Instance.Purchase(shopItemDesc);
        } else {
            var gold = Singleton<GameProgress>.Instance.Gold;
            // With 80 gold and a cost of 100 the purchase stops and the riches tab opens; with 150
            // gold, 100 is subtracted before the grant.
            if (gold.Value < shopItemDesc.GoldCost) {
                Log.Info("Shop", "Not enough gold for " + shopItemDesc.Name, this);
                SelectRichesTab(this);
                return;
            }
            gold.UpdateValueAndApparentDelta(-shopItemDesc.GoldCost, false);
            Grant(shopItemDesc);
            if (ShopItemBought != null) ShopItemBought(shopItemDesc);
        }
    }

    /// <summary>
    /// Gives again a non consumable item that the store reports as already bought.
    /// </summary>
    public void RestoreTransaction(string productId) {
        var shopItemDesc = FindInResourcesByProductId(productId);
        if (shopItemDesc == null) {
            Log.Warn("Shop", "No shop item for restored product " + productId, this);
            return;
        }
        // Consumables are never restored, and an item already recorded as bought is skipped, so a
        // repeated restore does not grant twice.
        if (shopItemDesc.PurchaseType == PurchaseType.Consumable || shopItemDesc.IsBought) {
            return;
        }
        Grant(shopItemDesc);
        if (ShopItemRestored != null) ShopItemRestored(shopItemDesc);
    }

    public void ShowShopItemPanel(MonoBehaviour source) {
        Log.Info("Shop", "Shop opened from " + (source != null ? source.name : "?"), this);
        // The shop's screen is loaded on first use; loading goes to its state, and its grid then
        // lists the items.
        if (SceneService.HasInstance()) {
            // Without a SceneService nothing loads and OnShopSceneLoaded is never called.
            shopScene.Load(this, OnShopSceneLoaded);
        }
    }

    private void OnShopSceneLoaded(GameScene gameScene) {
        // The grid and tabs are taken only from the first load that provides them; later loads
        // keep that grid and leave the selected tab unchanged.
        if (grid == null && gameScene.GameObject != null) {
            grid = gameScene.GameObject.GetComponentInChildren<StretchGridLayout>();
            tabs = gameScene.GameObject.GetComponentsInChildren<ShopItemTab>();
            tab = tabs.Length > 0 ? tabs[0] : null;
            UpdateLayout();
        }
    }

    /// <summary>
    /// The grid lists the items of the tab's flags.
    /// </summary>
    public void SelectTab(ShopItemTab shopItemTab) {
        tab = shopItemTab;
        UpdateLayout();
    }

    public void HighlightAndScroll(MonoBehaviour source, ShopItemDesc shopItemDesc) {
        // The panel is opened first, but highlighting needs the grid, so it does nothing until the
        // shop scene has been loaded.
        ShowShopItemPanel(source);
        if (grid == null || shopItemDesc == null) {
            return;
        }
        // The tab switches only when the current tab hides the item, and it goes to the first tab
        // whose flags the item has.
        if (tab != null && !shopItemDesc.IsAnyFlag(tab.Flags)) {
            SelectTab(tabs.FindFirstOrDefault(other => shopItemDesc.IsAnyFlag(other.Flags)));
        }
        var shopItem = grid.FindItem<ShopItem>(item => item.Desc == shopItemDesc);
        if (shopItem != null) {
            shopItem.ToggleHighlight(true, true);
            grid.ScrollToItem(shopItem.gameObject);
        }
    }

    public void SelectRichesTab(MonoBehaviour source) {
        // Picks the first listed item with the Riches flag; if there is none, only the panel is
        // opened.
        HighlightAndScroll(source, items.FindFirstOrDefault(item => item.IsFlag(ShopItemFlag.Riches)));
    }

    private void OnProductsReceived(List<Product> products) {
        for (int i = 0; i < products.Count; i++) {
            var shopItemDesc = FindInResourcesByProductId(products[i].Identifier);
            if (shopItemDesc != null) {
                // Products with no matching shop item are ignored.
                shopItemDesc.Product = products[i];
            }
        }
    }

    private void OnProductPurchaseSuccessful(Transaction transaction) {
        var shopItemDesc = FindInResourcesByProductId(transaction.ProductIdentifier);
        if (shopItemDesc == null) {
            // An unknown product is only logged and nothing is granted.
            Log.Error("Shop", ErrorCode.ProductPurchaseFailed, "No shop item for product " + transaction.ProductIdentifier, this);
            return;
        }
        Grant(shopItemDesc);
        if (ShopItemBought != null) ShopItemBought(shopItemDesc);
    }

    /// <summary>
    /// Records a non consumable as bought and gives the item's reward and the shop items it
    /// unlocks.
    /// </summary>
    private void Grant(ShopItemDesc shopItemDesc) {
        var progress = Singleton<GameProgress>.Instance;
        // Consumables are never recorded, and a name already recorded is not added a second time.
        if (shopItemDesc.PurchaseType != PurchaseType.Consumable && !progress.NonConsumablePurchases.Contains(shopItemDesc.Name)) {
            progress.NonConsumablePurchases.Add(shopItemDesc.Name);
        }

        var reward = shopItemDesc.Reward;
        if (reward != null) {
            reward.Unlock();
            if (reward.HasCards && CardsBought != null) {
                // The list keeps one entry per card reward, so a null reward gives a null card.
                CardsBought(reward.Cards.ConvertAll(cardReward => cardReward != null ? cardReward.Card : null));
            }
            if (reward.HasGold && GoldBought != null) {
                GoldBought(reward.Gold);
            }
        }
        if (shopItemDesc.ShopItemsToUnlock != null) {
            for (int i = 0; i < shopItemDesc.ShopItemsToUnlock.Count; i++) {
                AddShopItem(shopItemDesc.ShopItemsToUnlock[i]);
            }
        }
        // Only an item that now counts as bought leaves the list, so consumables stay on sale.
        if (shopItemDesc.IsBought && items.Remove(shopItemDesc)) {
            UpdateLayout();
        }
        // Marks progress dirty once, after every change above has been made.
        progress.SetDirty();
    }

    private void UpdateItems() {
        items.Clear();
        for (int i = 0; i < ShopItemRegistry.Items.Count; i++) {
            var item = ShopItemRegistry.Items[i];
            // Applies the same filter that Items keeps: present, active, unlocked and not bought.
            if (item != null && !item.Deactivated && item.IsUnlocked && !item.IsBought) {
                items.Add(item);
            }
        }
        items.Sort();
        UpdateLayout();
    }

    private void UpdateLayout() {
        if (grid == null || shopItemPrefab == null) {
            return;
        }
        // The grid is fully rebuilt on each call: all views are destroyed, one is created per item
        // shown, and then the grid is repositioned.
        grid.DestroyItemsImmediate();
        for (int i = 0; i < items.Count; i++) {
            // An item is shown when it has any of the tab's flags, or always when no tab is
            // selected.
            if (tab == null || items[i].IsAnyFlag(tab.Flags)) {
                var shopItem = grid.CreateItem<ShopItem>(shopItemPrefab);
                shopItem.ShopItemTab = tab;
                shopItem.UpdateLayout(items[i]);
            }
        }
        grid.Reposition();
    }
}
