/*
 * Bundles gold, cards, stages and shop items granted together. It applies them to the progress,
 * deck, campaign and shop inventory singletons. Unlock runs the parts in the order gold, cards,
 * shop items, stages, and each part can also be granted alone. The Default properties treat the
 * reward as one card or one stage only when exactly one such entry exists.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Reward {
    [SerializeField]
    private int gold;
    [SerializeField]
    private List<CardReward> cards = new List<CardReward>();
    [SerializeField]
    private List<StageDesc> stages = new List<StageDesc>();
    [SerializeField]
    private List<ShopItemDesc> shopItems = new List<ShopItemDesc>();

    public int Gold {
        get { return gold; }
        set { gold = value; }
    }
    public List<CardReward> Cards {
        get { return cards; }
        set { cards = value; }
    }
    public List<StageDesc> Stages {
        get { return stages; }
        set { stages = value; }
    }
    public List<ShopItemDesc> ShopItems {
        get { return shopItems; }
        set { shopItems = value; }
    }

    public bool HasGold { get { return Gold > 0; } }
    public bool HasCards { get { return Cards != null && Cards.Count > 0; } }
    /// <summary>
    /// Built on DefaultCardReward, so a reward with several cards never reports charges.
    /// </summary>
    public bool HasCharges { get { return DefaultCardReward != null && DefaultCardReward.Charges > 0; } }
    public bool HasShopItems { get { return ShopItems != null && ShopItems.Count > 0; }}
    public bool HasStages { get { return Stages != null && Stages.Count > 0; } }

    /// <summary>
    /// One card counts only if its CardReward and Card are set and the card has a Troll or a Spell;
    /// two cards, or a card with neither, give false.
    /// </summary>
    public bool IsSingleCard { get {
        if (Cards == null || Cards.Count != 1)
            return false;
        var cardReward = Cards[0];
        if (cardReward == null)
            return false;
        var card = cardReward.Card;
        if (card == null)
            return false;
        return card.Troll != null || card.Spell != null;
    } }

    /// <summary>
    /// The getter returns Cards[0] only for a single-card reward, but the setter appends. Setting
    /// it on a reward that already holds a card makes two cards, and the getter then returns null.
    /// </summary>
    public CardReward DefaultCardReward { get {
        return IsSingleCard ? Cards[0] : null; 
    } set {
        Cards.Add(value);
    }}

    public CardDesc DefaultCard { get {
        return IsSingleCard ? Cards[0].Card : null;
    } set {
        Cards.Add(new CardReward{ Card = value });
    }}

    public StageDesc DefaultStage { get {
        return Stages != null && Stages.Count == 1 ? Stages[0] : null;
    }}

    public void Unlock()
    {
        UnlockGold();
        UnlockCards();
        UnlockShopItems();
        UnlockStages();
    }

    /// <summary>
    /// Returns true only when Gold is positive; otherwise nothing is applied.
    /// </summary>
    public bool UnlockGold()
    {
        if (HasGold)
        {
            Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentDelta(Gold, false);
            return true;
        }
        return false;
    }

    public bool UnlockStages()
    {
        if (HasStages)
        {
            for (int i = 0; i < Stages.Count; ++i)
            {
                var stage = Stages[i];
                Singleton<Campaign>.Instance.UnlockStage(stage);
            }
            // Progress is marked dirty once after all stages are unlocked, not once per stage.
            Singleton<GameProgress>.Instance.SetDirty();
            return true;
        }
        return false;
    }

    public void UnlockShopItems()
    {
        for (int i = 0; i < ShopItems.Count; ++i)
        {
            var item = ShopItems[i];
            Singleton<ShopInventory>.Instance.AddShopItem(item);
        }
    }

    /// <summary>
    /// Entries with no CardReward or no Card are skipped, yet the result is true whenever the list
    /// is non-empty.
    /// </summary>
    public bool UnlockCards()
    {
        if (!HasCards)
            return false;

        for (int i = 0; i < Cards.Count; ++i)
        {
            var c = Cards[i];
            if (c != null && c.Card != null)
                Singleton<Deck>.Instance.AddCardReward(c);
        }
        return true;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.AppendLine("Reward={");
        sb.Append("Gold=" + this.Gold);
        AppendList(sb, "Cards", this.cards);
        AppendList(sb, "Stages", this.stages);
        AppendList(sb, "ShopItems", this.shopItems);
        sb.AppendLine("}");
        return sb.ToString();
    }

    /// <summary>
    /// Writes nothing for a null or empty list. Otherwise it writes each item followed by a space,
    /// then drops the last space before the bracket. Example: two cards give "  Cards=[a b]".
    /// </summary>
    static void AppendList<T>(StringBuilder sb, string name, ICollection<T> list)
    {
        if (list == null || list.Count == 0)
            return;
        sb.Append("  ").Append(name).Append("=[");
        foreach (var item in list)
        {
            sb.Append(item).Append(" ");
        }
        sb.Length--;
        sb.AppendLine("]");
    }

    /// <summary>
    /// Empties the existing lists instead of replacing them, so any other holder of these lists
    /// sees them emptied too.
    /// </summary>
    public void Clear()
    {
        this.Gold = 0;
        this.Cards.Clear();
        this.Stages.Clear();
        this.ShopItems.Clear();
    }
}
