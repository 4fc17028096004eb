/*
 * Pairs a card's saved CardData with its CardDesc, which is found by name in CardRegistry when the
 * card is built. Creation goes through the static Create methods, which return null when no
 * description is found. A returned Card therefore always has a Desc, and properties such as Cost
 * and RechargeTime can read it.
 */
using System;
using TrollsModel;
using UnityEngine;

public class Card : IComparable
{
    #region Construction
    
    /// <summary>
    /// Both constructors are private and may leave Desc null after logging; Create filters such
    /// cards out.
    /// </summary>
    private Card(CardData cardData)
    {
        if (cardData == null)
        {
            throw new ArgumentNullException("cardData");
        }

        if (string.IsNullOrEmpty(cardData.CardDescName))
        {
            throw new ArgumentNullException("cardData.CardDescName");
        }

        Data = cardData;
        FindDesc();
    }

    private Card(string cardDescName)
    {
        if (string.IsNullOrEmpty(cardDescName))
        {
            throw new ArgumentNullException("cardDescName");
        }

        Data = new CardData(cardDescName);
        FindDesc();
    }

    private void FindDesc()
    {
        if (Data == null)
        {
            Log.ErrorNullRef("Resources", "Data");
            return;
        }
        
        Desc = CardRegistry.FindByName(Data.CardDescName);
        
        if (Desc == null)
        {
            Log.Error("Resources", ErrorCode.Unknown, "Resource '" + Data.CardDescName + "' not found.", Data.CardDescName, null);
        }
    }

    #endregion

    #region Properties

    public int Charges
    {
        get
        {
            return Data.Charges;
        }
    }

    public CardData Data
    {
        get;
        private set;
    }

    public CardDesc Desc
    {
        get;
        private set;
    }

    public int Cost
    {
        get
        {
            return Desc.Cost;
        }
    }

    /// <summary>
    /// A troll's recharge time wins over a spell's cooldown; a description with neither gives 0.
    /// </summary>
    public float RechargeTime
    {
        get
        {
            TrollDesc troll = Desc.Troll;

            if (troll != null)
            {
                return troll.RechargeTime;
            }
            
            AbilityDesc ability = Desc.Spell;

            if (ability != null)
            {
                return ability.Cooldown;
            }

            return 0;
        }
    }

    /// <summary>
    /// Stored charges make the card playable without consulting the description's own
    /// affordability.
    /// </summary>
    public bool CanAfford
    {
        get
        {
            if (Charges > 0)
            {
                return true;
            }

            return Desc.CanAfford;
        }
    }

    #endregion

    #region Static Functions

    public static Card Create(CardData cardData)
    {
        Card card = new Card(cardData);
        return card.Desc != null ? card : null;
    }
    
    public static Card Create(string cardDescName)
    {
        Card card = new Card(cardDescName);
        return card.Desc != null ? card : null;
    }
    
    /// <summary>
    /// Goes through the name overload, so a fresh CardData is made and the description is looked up
    /// again by name.
    /// </summary>
    public static Card Create(CardDesc cardDesc)
    {
        if (cardDesc == null)
        {
            throw new ArgumentNullException("cardDesc");
        }
        return Create(cardDesc.Name);
    }

    #endregion

    public override string ToString()
    {
        return Desc != null ? Desc.Name : string.Empty;
    }

    /// <summary>
    /// A null or non-Card argument returns -1, placing this card before it; otherwise the
    /// descriptions decide the order.
    /// </summary>
    public int CompareTo(object obj)
    {
        Card that = obj as Card;

        if (that == null)
        {
            return -1;
        }
        
        return Desc.CompareTo(that.Desc);
    }
}
