/*
 * Groups shop items into an offer that can be tied to a week. It is valid only if the base offer
 * checks pass and at least one listed item is a valid offer. A single offer takes its description
 * from the first valid item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class ShopOfferDesc : OfferDesc {
    [SerializeField]
    private List<ShopItemDesc> shopItems;
    [SerializeField]
    private bool isSingle;
    [SerializeField]
    private int week;

    public int Week {
        get { return this.week; }
        set { this.week = value; }
    }

    public List<ShopItemDesc> ShopItems {
        get { return shopItems; }
        set { shopItems = value; }
    }
    public bool IsSingle {
        get { return this.isSingle; }
        set { this.isSingle = value; }
    }
    /// <summary>
    /// Returns null when no listed item is a valid offer.
    /// </summary>
    public ShopItemDesc FirstValidShopItem { get {
        for (int i = 0; i < ShopItems.Count; ++i)
        {
            var item = ShopItems[i];
            if (item.IsValidOffer)
            {
                return item;
            }
        }
        return null;
    } }

    public string TitleLoc { get {
        return ("ShopOffer." + Name + ".Title").Get(); 
    } }
    public string DescriptionLoc { get {
        return isSingle ? FirstValidShopItem.DescriptionLoc : ("ShopOffer." + Name + ".Description").Get(); 
    } }
    /// <summary>
    /// Time left is looked up through OfferData rather than the offer itself.
    /// </summary>
    public TimeSpan TimeRemaining {
        get { return Singleton<GameProgress>.Instance.TimeRemaining(this.OfferData); }
    }

    public string YellowTextLoc {
        get { return ("ShopOffer." + Name + ".YellowText").Get(); }
    }

    /// <summary>
    /// Week 0 means not weekly; any other value counts as weekly.
    /// </summary>
    public bool IsWeekly { get { return Week != 0; } }

    public override bool IsValid { 
        get {
            if (base.IsValid)
            {
                for (int i = 0; i < ShopItems.Count; ++i)
                {
                    var item = ShopItems[i];
                   if (item.IsValidOffer)
                        return true;
                }
            }
            return false;
        }
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        for (int i = 0; i < ShopItems.Count; ++i)
        {
            var item = ShopItems[i];
            sb.Append(item + " (" + item.IsValidOffer + ")");
        }
        return base.ToString() + sb;
    }
}
