/*
 * Describes one shop entry: its store product, gold or money cost, reward and sort order, plus
 * links to an original item and dependency items. Purchase, view and shop state are not stored
 * here. They are read on every access from the GameProgress, Deck and ShopInventory singletons and
 * from ShopOfferRegistry. An item with an Original acts as an offer for it. IsValidOffer needs the
 * original and this item to be buyable and Dependencies to pass IsAll with IsBought. Buying the
 * original also makes this item count as bought.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using LorbeLia;

[Serializable]
public class ShopItemDesc
    : Desc, IComparable, ISortedDesc, IComparable<ShopItemDesc> { 
    [SerializeField]
    private ProductId productId;
    /// <summary>
    /// Item this one is an offer for; once it is bought, IsBought is true here as well.
    /// </summary>
    [SerializeField]
    private ShopItemDesc original;
    [SerializeField]
    private List<ShopItemDesc> dependencies;
    [SerializeField]
    private PurchaseType purchaseType;
    [SerializeField]
    private ItemType type;

    /// <summary>
    /// Not serialized, so it is null after loading until set at runtime; MoneyCostLoc falls back to
    /// moneyCost without it.
    /// </summary>
    [NonSerialized]
    private Product product;

    [SerializeField]
    private bool isFree;

    [SerializeField]
    private float moneyCost;

    /// <summary>
    /// Debug summary. It shows the name, whether an Original exists, CanBeBought, the original's
    /// CanBeBought (false without one) and the dependency check.
    /// </summary>
    public override string ToString() 
    { 
        return this.Name + " (offer: " + HasOriginal + ", can be: " + CanBeBought + ", orig: " + (Original != null && Original.CanBeBought) + " dep: " + Dependencies.IsAll(item=>item.IsBought) + ")";
    }

    [SerializeField]
    private int goldCost;
    [SerializeField]
    private Reward reward;
    [SerializeField]
    private List<ShopItemDesc> shopItemsToUnlock;
    public bool AlwaysUnlocked;

    [SerializeField]
    private int sortOrder;

    public ProductId ProductId {
        get { return productId; }
        set { productId = value; }
    }
    public ShopItemDesc Original {
        get { return original; }
        set { original = value; }
    }
    public List<ShopItemDesc> Dependencies {
        get { return dependencies; }
        set { dependencies = value; }
    }
    public PurchaseType PurchaseType {
        get { return purchaseType; }
        set { purchaseType = value; }
    }
    public ItemType Type {
        get { return type; }
        set { type = value; }
    }
    public Product Product {
        get { return product; }
        set { product = value; }
    }
    public bool IsFree {
        get { return isFree; }
    }
    public float MoneyCost {
        get { return moneyCost; }
        set { moneyCost = value; }
    }

    public bool IsValidOffer { get {
        return HasOriginal && Original.CanBeBought && CanBeBought && Dependencies.IsAll(item=>item.IsBought);
    } }
    /// <summary>
    /// Text form of GoldCost for editing; text that does not parse as an int leaves GoldCost
    /// unchanged.
    /// </summary>
    public string GoldCostLoc {
        get { return string.Format("{0}", GoldCost); }
        set { int goldCost;
            if (int.TryParse(value, out goldCost))
                GoldCost = goldCost;
        }
    }
    /// <summary>
    /// Shows the attached Product's Price string when there is one. Otherwise moneyCost is shown in
    /// the current culture's currency format with two decimals, and unparsable input to the setter
    /// is ignored.
    /// </summary>
    public string MoneyCostLoc
    {
        get
        {
            if (this.Product != null)
                return this.Product.Price;
            return string.Format("{0:C2}", this.moneyCost);
        }
        set
        {
            float moneyCost;
            if (float.TryParse(value, out moneyCost))
                this.moneyCost = moneyCost;
        }
    }
    public int GoldCost {
        get { return goldCost; }
        set { goldCost = value; }
    }
    /// <summary>
    /// Example: GoldCost 0 and MoneyCost 0 still count as premium, while GoldCost 100 and MoneyCost
    /// 0 do not.
    /// </summary>
    public bool IsPremium {
        get { return GoldCost == 0 || MoneyCost > 0; }
    }
    public int SortOrder {
        get { return this.sortOrder; }
        set { this.sortOrder = value; }
    }

    public Reward Reward {
        get { return this.reward; }
        set { this.reward = value; }
    }

    public List<ShopItemDesc> ShopItemsToUnlock {
        get { return shopItemsToUnlock; }
        set { shopItemsToUnlock = value; }
    }

    /// <summary>
    /// Each ItemType adds at most one flag, types without a mapping add none, and AlwaysUnlocked
    /// adds its own flag on top.
    /// </summary>
    public ShopItemFlag Flags { get {
            var result = ShopItemFlag.Undefined;
            if (Type == ItemType.Package)
                result |= ShopItemFlag.Bundle;
            if (Type == ItemType.Spell)
                result |= ShopItemFlag.Magic;
            if (Type == ItemType.Gold)
                result |= ShopItemFlag.Riches;
            if (Type == ItemType.Troll)
                result |= ShopItemFlag.Troll;
            if (Type == ItemType.Upgrade)
                result |= ShopItemFlag.Upgrade;
            if (Type == ItemType.Gate)
                result |= ShopItemFlag.Gate;
            if (Type == ItemType.Ads)
                result |= ShopItemFlag.Ads;
            if (Type == ItemType.Facebook)
                result |= ShopItemFlag.Facebook;
            if (AlwaysUnlocked)
                result |= ShopItemFlag.AlwaysUnlocked;

            return result;
        } }

    [SerializeField]
    [SpriteNameField("Assets/Prefabs/Atlas/CardAtlas.prefab")]
    private string spriteName;

    public string SpriteName {
        get { return this.spriteName; }
        set { this.spriteName = value; }
    }

    /// <summary>
    /// A single-card reward that grants no charges.
    /// </summary>
    public bool IsSingleCardUnlock { get { return Reward.IsSingleCard && !Reward.HasCharges; } }

    public bool IsUnlocked
    {
        get { return Singleton<GameProgress>.Instance.IsShopItemUnlocked(this); }
    }

    public CardDesc DefaultCard
    {
        get { return Reward.DefaultCard; }
        set { Reward.DefaultCard = value; }
    }

    public bool IsViewed {
        get { return Singleton<GameProgress>.Instance.IsShopItemViewed(this);}
    }

    /// <summary>
    /// Localization keys are built as ShopItem.&lt;Name&gt;.&lt;suffix&gt;, so renaming an item
    /// changes which texts it finds.
    /// </summary>
    public string TitleLoc {
        get { return ("ShopItem." + Name + ".Title").Get(); }
    }
    public string DescriptionLoc {
        get { return ("ShopItem." + Name + ".Description").Get(); }
    }
    public string InfoLoc {
        get { return ("ShopItem." + Name + ".Info").Get(); }
    }
    public string ImageDescriptionLoc {
        get { return ("ShopItem." + Name + ".ImageDescription").Get(); }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this reads as (progress exists, is loaded and lists
    /// this item) or IsOriginalBought. Buying the original therefore marks every item pointing at
    /// it as bought.
    /// </summary>
    public bool IsBought {
        get { return Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Loaded && Singleton<GameProgress>.Instance.IsShopItemBought(this) || IsOriginalBought; }
    }
    public bool IsOriginalBought {
        get { return Original != null && Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Loaded && Singleton<GameProgress>.Instance.IsShopItemBought(Original); }
    }

    /// <summary>
    /// Bought items can never be bought again and non-consumable ones always can. Otherwise buying must
    /// still give something new: a card not in the deck with all dependencies bought, or a reward
    /// shop item that itself can be bought.
    /// </summary>
    public bool CanBeBought {
        get {
            if (IsBought)
                return false;
            if (PurchaseType == PurchaseType.NonConsumable)
                return true;
            // For a consumable, any reward card not yet in the deck makes it buyable, provided the
            // dependency check passes. After that, reward shop items are checked recursively
            // through their own CanBeBought.
            for (int i = 0; i < Reward.Cards.Count; ++i)
            {
                var cardReward = Reward.Cards[i];
                if (!Singleton<Deck>.Instance.Contains(cardReward.Card)) {
                    if (Dependencies.IsAll(dep => dep.IsBought))
                        return true;
                }
            }
            for (int i = 0; i < Reward.ShopItems.Count; ++i)
            {
                var item = Reward.ShopItems[i];
                if (item.CanBeBought)
                    return true;
            }
            return false;
        }
    }

    public bool HasOriginal { get { return Original != null; } }

    [SerializeField]
    private bool showInfoText;
    public bool ShowInfoText {
        get { return showInfoText; }
        set { showInfoText = value; }
    }

    public TimeSpan TimeRemaining {
        get { return Singleton<GameProgress>.Instance.TimeRemaining(this); }
    }

    /// <summary>
    /// First registered offer that lists this item and is currently valid, evaluated anew on each
    /// read.
    /// </summary>
    public ShopOfferDesc ValidOffer { get {
        return ShopOfferRegistry.Items.FindFirstOrDefault(offer => offer.ShopItems.Contains(this) && offer.IsValid);
    } }

    public bool IsNew { get {
        return IsInShop && !IsViewed;
    } }
    /// <summary>
    /// False while either singleton is missing, so it can be read before they exist.
    /// </summary>
    public bool IsInShop { get { return Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.ShopUnlocked && Singleton<ShopInventory>.HasInstance() && Singleton<ShopInventory>.Instance.Contains(this); } }

    /// <summary>
    /// A null or non-ShopItemDesc argument becomes null and compares as -1.
    /// </summary>
    public int CompareTo(object obj)
    {
        var other = obj as ShopItemDesc;
        return CompareTo(other);
    }

    /// <summary>
    /// Orders by SortOrder, then by ordinal Name, and a null other always gives -1. Example:
    /// SortOrder 1 comes before 2, and with equal orders "Axe" comes before "axe".
    /// </summary>
    public int CompareTo(ShopItemDesc other)
    {
        if (other == null)
            return -1;
        var h = this.SortOrder.CompareTo(other.SortOrder);
        if (h == 0)
            return string.Compare(this.Name, other.Name, StringComparison.Ordinal);
        return h;
    }

    /// <summary>
    /// IsFlag needs every bit of flag set. IsAnyFlag needs one shared bit and also returns true
    /// when asked about Undefined.
    /// </summary>
    public bool IsFlag(ShopItemFlag flag) { return (Flags & flag) == flag; }
    public bool IsAnyFlag(ShopItemFlag flag) { return (Flags & flag) != 0 || flag == ShopItemFlag.Undefined; }
}
