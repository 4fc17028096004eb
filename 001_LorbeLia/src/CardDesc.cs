/*
 * Describes one card, which wraps a troll, viking, spell or shop item together with unlock rules,
 * a preview and a sort order. Flags are rebuilt from those fields on every read and drive IsFlag
 * and IsAnyFlag. State properties such as IsNew, IsInShop, IsSale and IsQuest combine the card's
 * shop items with the Deck, ShopInventory, GameProgress and QuestService singletons. Cards sort by
 * SortOrder, then by Name.
 */
using System;
using UnityEngine;

public class CardDesc : Desc, IComparable, ISortedDesc, IComparable<CardDesc>
{
    #region Fields

    [SerializeField]
    public TrollDesc troll;

    [SerializeField]
    public AbilityDesc spell;

    [SerializeField]
    VikingDesc viking;

    [SerializeField]
    bool storyItem;

    [SerializeField]
    ShopItemDesc shopItem;

    [SerializeField]
    ShopItemDesc shopItemSale;

    [SerializeField]
    int sortOrder;

    #endregion

    #region Properties

    public bool SinglePlayer;

    public bool Multiplayer;

    public bool AlwaysUnlocked;

    public bool Hidden;

    /// <summary>
    /// Because Flags is computed on every access, IsFlag and IsAnyFlag see field changes at once. A
    /// spell card gets both the Spell and Magic bits. Upgrade is set for any unlock card, or for a
    /// shop item that carries the Upgrade flag.
    /// </summary>
    public CardFlag Flags
    {
        get
        {
            var flags = (CardFlag)0;

            if (Troll)
                flags |= CardFlag.Troll;

            if (Viking)
                flags |= CardFlag.Viking;

            if (Spell)
                flags |= CardFlag.Spell;

            if (StoryItem)
                flags |= CardFlag.StoryItemUnlock;

            // Slot and Difficulty use -1 for unset, so 0 counts as a real slot or difficulty.
            if (Unlock.Slot >= 0)
                flags |= CardFlag.SlotUnlock;

            if (Unlock.Difficulty >= 0)
                flags |= CardFlag.DifficultyUnlock;

            if (Unlock.IsGate)
                flags |= CardFlag.GateUnlock;

            if (Multiplayer)
                flags |= CardFlag.Multiplayer;

            if (SinglePlayer)
                flags |= CardFlag.Singleplayer;

            if (AlwaysUnlocked)
                flags |= CardFlag.AlwaysUnlocked;

            if (ShopItem)
                flags |= CardFlag.ShopItem;

            if (Hidden)
                flags |= CardFlag.Hidden;

            if (Spell)
                flags |= CardFlag.Magic;

            if (IsUnlock || IsShopItemFlag(ShopItemFlag.Upgrade))
                flags |= CardFlag.Upgrade;

            if (Info)
                flags |= CardFlag.Info;

            return flags;
        }
    }

    private bool IsShopItemFlag(ShopItemFlag shopItemFlag)
    {
        return ShopItem != null && ShopItem.IsFlag(shopItemFlag);
    }

    /// <summary>
    /// If more than one reference is set, the priority is troll, then spell, then shop item, then
    /// viking.
    /// </summary>
    public Desc Desc
    {
        get
        {
            if (troll != null) return troll;
            if (spell != null) return spell;
            if (shopItem != null) return shopItem;
            if (viking != null) return viking;
            return null;
        }
    }

    /// <summary>
    /// Only trolls and vikings count as units; spell and shop item cards give null.
    /// </summary>
    public UnitDesc Unit
    {
        get
        {
            if (troll != null) return troll;
            if (viking != null) return viking;
            return null;
        }
    }

    public CardDesc(TrollDesc troll)
    {
        this.troll = troll;
    }

    public GateDesc Gate
    {
        get { return Unlock.Gate; }
    }

    [SerializeField]
    Preview preview;

    public Preview Preview { get { return preview; } set { preview = value; } }


    [SerializeField]
    bool info;

    public bool Info { get { return info; } set { info = value; } }

    public int SortOrder
    {
        get { return sortOrder; }
        set { sortOrder = value; }
    }

    [SerializeField]
    CardDescUnlock unlock;

    public CardDescUnlock Unlock
    {
        get { return unlock; }
        set { unlock = value; }
    }

    /// <summary>
    /// Uses the same three tests that set the unlock bits in Flags.
    /// </summary>
    public bool IsUnlock
    {
        get { return Unlock.Slot >= 0 || Unlock.Difficulty >= 0 || Unlock.IsGate; }
    }

    public TrollDesc Troll
    {
        get { return troll; }
        set { troll = value; }
    }

    public AbilityDesc Spell
    {
        get { return spell; }
        set { spell = value; }
    }

    public VikingDesc Viking
    {
        get { return viking; }
        set { viking = value; }
    }

    public bool StoryItem
    {
        get { return storyItem; }
        set { storyItem = value; }
    }

    public ShopItemDesc ShopItem
    {
        get { return shopItem; }
        set { shopItem = value; }
    }

    public ShopItemDesc ShopItemSale
    {
        get { return shopItemSale; }
        set { shopItemSale = value; }
    }

    /// <summary>
    /// Always-unlocked, hidden or deactivated cards count as viewed, which also keeps them out of
    /// IsNew.
    /// </summary>
    public bool IsViewedByDefault
    {
        get { return AlwaysUnlocked || Hidden || Deactivated; }
    }

    /// <summary>
    /// A troll's food cost is based on Stage.Instance.GetTrollCount for that troll. For spells,
    /// Multiplayer is checked before SinglePlayer, so a card with both flags costs PvpResourceCost.
    /// A spell with neither flag, or any other card, costs 0.
    /// </summary>
    public int Cost
    {
        get
        {
            if (Troll != null)
                return Troll.GetFoodCost(Stage.Instance.GetTrollCount(Troll));

            if (Spell != null)
            {
                if (Multiplayer) return Spell.PvpResourceCost;
                if (SinglePlayer) return Spell.GoldCost;
            }

            return 0;
        }
    }

    /// <summary>
    /// Cards that are neither troll nor spell are always affordable.
    /// </summary>
    public bool CanAfford
    {
        get
        {
            if (Troll != null)
                return Troll.CanAfford;

            if (Spell != null)
                return Spell.CanAfford;

            return true;
        }
    }

    /// <summary>
    /// Localization keys follow the pattern "Card.&lt;Name&gt;.Title", ".Description" and ".Info".
    /// </summary>
    public string TitleLoc { get { return LocalizationExt.Get("Card." + this.Name + ".Title"); } }
    public string DescriptionLoc { get { return LocalizationExt.Get("Card." + this.Name + ".Description"); } }

    public string InfoLoc { get { return LocalizationExt.Get("Card." + this.Name + ".Info"); } }

    public bool IsNew
    {
        get { return (IsInDeck || IsInShop) && !IsViewed; }
    }

    public bool CanBeBought
    {
        get
        {
            return (ShopItem != null && ShopItem.CanBeBought) ||
                (ShopItemSale != null && ShopItemSale.CanBeBought);
        }
    }

    public bool IsValidOffer
    {
        get
        {
            return ShopItemSale != null && ShopItemSale.IsValidOffer;
        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is true when either shop item is present and
    /// reports being in the shop.
    /// </summary>
    public bool IsInShop
    {
        get
        {
            return
                ShopItem != null && ShopItem.IsInShop ||
                ShopItemSale != null && ShopItemSale.IsInShop;
        }
    }

    public bool IsInDeck
    {
        get { return Deck.HasInstance() && Deck.Instance.Contains(this); }
    }

    public bool IsQuest
    {
        get { return GameProgress.HasInstance() && QuestService.QuestCard == this && !GameProgress.QuestCompleted; }
    }

    /// <summary>
    /// The default check runs first, so GameProgress is consulted only for cards that are not
    /// viewed by default.
    /// </summary>
    public bool IsViewed
    {
        get { return IsViewedByDefault || GameProgress.Instance.IsCardViewed(this, false); }
    }

    /// <summary>
    /// Requires a sale item that exists in the ShopInventory and also reports a valid offer.
    /// </summary>
    public bool IsSale
    {
        get
        {
            return ShopItemSale != null && ShopInventory.HasInstance() && ShopInventory.Instance.Contains(ShopItemSale) &&
                IsValidOffer;
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// True only when every bit of flag is set. For example, Troll|Upgrade fails on a troll card
    /// that has no unlock.
    /// </summary>
    public bool IsFlag(CardFlag flag)
    {
        return (Flags & flag) == flag;
    }

    /// <summary>
    /// True when any bit overlaps, and also when flag is 0, which acts as a match-all filter.
    /// </summary>
    public bool IsAnyFlag(CardFlag flag)
    {
        return ((Flags & flag) != 0 || flag == 0);
    }

    public bool Equals(CardDesc other)
    {
        return Name == other.Name;
    }

    public int CompareTo(System.Object obj)
    {
        CardDesc other = obj as CardDesc;
        return CompareTo(other);
    }

    /// <summary>
    /// Lower SortOrder first, then an ordinal Name comparison. A null other sorts after this card,
    /// and the object overload turns any non-CardDesc value into null.
    /// </summary>
    public int CompareTo(CardDesc other)
    {
        if (other == null)
        {
            return -1;
        }
        else
        {
            int orderCheck = SortOrder.CompareTo(other.SortOrder);
            if (orderCheck == 0)
            {
                return String.Compare(Name, other.Name, StringComparison.Ordinal);
            }
            else
            {
                return orderCheck;
            }
        }
    }
    #endregion
}
