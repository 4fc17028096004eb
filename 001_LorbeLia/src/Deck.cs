/*
 * Holds the player's cards as a service singleton and keeps the in-memory list in step with
 * GameProgress. Cards arrive from saved data in UpdateDeckFromData, from shop purchases and card
 * rewards through events hooked in InitializeService, and from the vikings of completed levels.
 * Every route goes through AddCard, which reuses a held card with the same description name before
 * creating one. Adding a card tells GameProgress, marks it dirty and raises CardAdded. Slot and
 * difficulty queries are computed from the Unlock data of the cards currently held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TrollsModel;
using UnityEngine;

/// <summary>
/// Keeps track of a list of available cards.
/// </summary>
public class Deck : ServiceSingleton<Deck>
{
    /// <summary>
    /// Slot indices: troll slots start at 0 and spell slots at 8; slots below
    /// InitialUnlockedTrollSlotCount and slot 8 count as open without any card, as IsSlotUnlocked
    /// shows.
    /// </summary>
    public const int InitialUnlockedTrollSlot = 0;
    public const int InitialUnlockedSpellSlot = 8;
    public const int LastSpellSlot = 10;

    /// <summary>
    /// One spell slot is open before any unlock card; SpellSlotCount adds the unlocked count to it.
    /// </summary>
    private const int InitialUnlockedSpellSlotCount = 1;

    public const int InitialUnlockedTrollSlotCount = 5;
    
    /// <summary>
    /// Cards returns this same list rather than a copy.
    /// </summary>
    private readonly List<Card> cards = new List<Card>();
    
    #region Events

    /// <summary>
    /// This event fires when a new card is created.
    /// </summary>
    public static event Action<Card> CardAdded;

    /// <summary>
    /// This event fires when the deck is cleared of all cards.
    /// </summary>
    public static event Action DeckCleared;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the non-readonly list of cards in the deck.
    /// </summary>
    public List<Card> Cards
    {
        get
        {
            return cards;
        }
    }

    /// <summary>
    /// Starts from five and adds one for each held card whose Unlock marks a troll slot, skipping
    /// cards without a description or without Unlock data; e.g. two such cards give 7.
    /// </summary>
    public int TrollSlotCount
    {
        get
        {
            int unlocked = 0;

            for (int index = 0; index < CardDescs.Count; index++)
            {
                CardDesc cardDesc = CardDescs[index];

                if (cardDesc == null)
                {
                    continue;
                }

                CardDescUnlock cardDescUnlock = cardDesc.Unlock;

                if (cardDescUnlock == null)
                {
                    continue;
                }

                if(cardDescUnlock.IsTrollSlot)
                {
                    unlocked++;
                }
            }

            return InitialUnlockedTrollSlotCount + unlocked;
        }
    }

    public int SpellSlotCount
    {
        get
        {
            return InitialUnlockedSpellSlotCount + UnlockedSpellSlotCount;
        }
    }

    /// <summary>
    /// Counts held cards whose Unlock marks a spell slot; e.g. two such cards make SpellSlotCount
    /// 3.
    /// </summary>
    private int UnlockedSpellSlotCount
    {
        get
        {
            int unlocked = 0;

            for (int i = 0; i < CardDescs.Count; i++)
            {
                CardDesc cardDesc = CardDescs[i];
                CardDescUnlock cardDescUnlock = cardDesc.Unlock;

                if (cardDescUnlock != null && cardDescUnlock.IsSpellSlot)
                {
                    unlocked++;
                }
            }

            return unlocked;
        }
    }

    /// <summary>
    /// Projects each held card to its Desc on every access, including each loop test that reads it;
    /// entries are null where a card has no description.
    /// </summary>
    private List<CardDesc> CardDescs
    {
        get
        {
            return cards.CreateList(c => c.Desc);
        }
    }

    /// <summary>
    /// Takes the highest Unlock difficulty among held descriptions and counts a null description as
    /// 0.
    /// </summary>
    public int MaxDifficultyUnlocked
    {
        get
        {
            return CardDescs.FindMaxCount((curr, max) => { return Mathf.Max(curr != null ? curr.Unlock.Difficulty : 0, max); });
        }
    }

    public bool AutoPickup
    {
        get; 
        set;
    }

    #endregion

    #region Initialize / Destroy

    /// <summary>
    /// Subscribes to purchase and reward events and sets AutoPickup when the automatic moonstone
    /// harvest card is already held; Add turns it on when that card arrives later.
    /// </summary>
    protected override void InitializeService()
    {
        ShopInventory.CardsBought += PurchaseSuccessfulEvent;
        PickableService.CardRewardAdded += AddCardReward;
        AutoPickup = Contains(CardRegistry.CardUnlock_AutomaticMoonstoneHarvest);
    }

    #endregion
    
    /// <summary>
    /// Adds each bought description and skips nulls; AddCard returns the held card for one already
    /// owned.
    /// </summary>
    void PurchaseSuccessfulEvent(List<CardDesc> cardDescs)
    {
        for (int index = 0; index < cardDescs.Count; index++)
        {
            CardDesc cardDesc = cardDescs[index];
            
            if (cardDesc != null)
            {
                AddCard(cardDesc);
            }
        } 
    }

    /// <summary>
    /// Counts cards whose flags include every bit of cardFlag; with cardFlag 0, every card that has
    /// a description matches.
    /// </summary>
    public int Count(CardFlag cardFlag)
    {
        int total = 0;
        
        for (int cardIndex = 0; cardIndex < cards.Count; cardIndex++)
        {
            Card card = cards[cardIndex];

            if (card.Desc != null && (card.Desc.Flags & cardFlag) == cardFlag)
            {
                total++;
            }
        }
        
        return total;
    }

    /// <summary>
    /// Adds every registered description whose flags contain all of cardFlags; the presence check
    /// happens in AddCard, which returns the held card instead of making a duplicate. Null registry
    /// entries are logged and skipped.
    /// </summary>
    public void CreateCardsIfNotInDeck(CardFlag cardFlags)
    {
        List<CardDesc> cardDescs = CardRegistry.Items;
        
        for (int cardDescIndex = 0; cardDescIndex < cardDescs.Count; cardDescIndex++)
        {
            CardDesc cardDesc = cardDescs[cardDescIndex];

            if (cardDesc == null)
            {
                LogErrorNullRef("Card", "CardDesc #" + cardDescIndex + " in CardRegistry", Singleton<CardRegistry>.Instance);
            }
            else if ((cardDesc.Flags & cardFlags) == cardFlags)
            {
                AddCard(cardDesc);
            }
        }
    }

    /// <summary>
    /// Because the first test makes the masked flags equal to cardFlags, the second test holds
    /// exactly when cardFlags is not ShopItem alone.
    /// </summary>
    public void CreateCardsIfNotInDeckOrShopItem(CardFlag cardFlags)
    {
        List<CardDesc> cardDescs = CardRegistry.Items;

        for (int cardDescIndex = 0; cardDescIndex < CardRegistry.Items.Count; cardDescIndex++)
        {
            CardDesc cardDesc = cardDescs[cardDescIndex];
            
            if ((cardDesc.Flags & cardFlags) == cardFlags && (cardDesc.Flags & cardFlags) != CardFlag.ShopItem)
            {
                AddCard(cardDesc);
            }
        }
    }

    /// <summary>
    /// True when a held card has this exact description; a null argument is logged and answers
    /// false.
    /// </summary>
    public bool Contains(CardDesc desc)
    {
        if (desc == null)
        {
            LogErrorNullRef("Card", "desc", this);
            return false;
        }

        for (int index = 0; index < Cards.Count; index++)
        {
            Card card = Cards[index];

            if (card.Desc == desc)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Returns a new list of cards whose flags contain all requested bits, skipping null cards and
    /// cards without a description.
    /// </summary>
    public List<Card> Find(CardFlag cardFlags)
    {
        List<Card> found = new List<Card>();
        
        for (int cardIndex = 0; cardIndex < cards.Count; cardIndex++)
        {
            Card card = cards[cardIndex];
            
            if (card != null && card.Desc != null && (card.Desc.Flags & cardFlags) == cardFlags)
            {
                found.Add(card);
            }
        }

        return found;
    }

    /// <summary>
    /// Membership uses List.Contains, so each card costs a scan of cardDescs.
    /// </summary>
    public List<Card> Find(List<CardDesc> cardDescs)
    {
        List<Card> found = new List<Card>();
        
        for (int cardIndex = 0; cardIndex < cards.Count; cardIndex++)
        {
            Card card = cards[cardIndex];
            
            if (card != null && card.Desc != null && cardDescs.Contains(card.Desc))
            {
                found.Add(card);
            }
        }

        return found;
    }

    /// <summary>
    /// Returns the first card whose Desc equals desc, or null; a null desc matches a card whose
    /// description is missing.
    /// </summary>
    public Card Find(CardDesc desc)
    {
        for (int cardIndex = 0; cardIndex < cards.Count; cardIndex++)
        {
            Card card = cards[cardIndex];
            
            if (card != null && card.Desc == desc)
            {
                return card;
            }
        }

        return null;
    }

    /// <summary>
    /// A held card whose Unlock.Slot equals slot opens it; failing that, the defaults apply. E.g.
    /// slot 6 is open only when such a card is held, while slot 3 is open either way.
    /// </summary>
    public bool IsSlotUnlocked(int slot)
    {
        for (int cardIndex = 0; cardIndex < cards.Count; cardIndex++)
        {
            Card card = cards[cardIndex];
            
            if (card.Desc != null && card.Desc.Unlock.Slot == slot)
            {
                return true;
            }
        }
        
        return slot < InitialUnlockedTrollSlotCount || slot == InitialUnlockedSpellSlot; // Note: Slots 0 - 4 and 8 are always unlocked.
    }

    /// <summary>
    /// A difficulty is open when any held card's Unlock difficulty is at least that value; without
    /// one, only 0 or below pass. E.g. a card with difficulty 2 opens 1 and 2 but not 3.
    /// </summary>
    public bool IsDifficultyUnlocked(int difficulty)
    {
        for (int i = 0; i < CardDescs.Count; i++)
        {
            CardDesc cardDesc = CardDescs[i];

            if (cardDesc != null && cardDesc.Unlock.Difficulty >= difficulty)
            {
                return true;
            }
        }

        return difficulty <= 0;
    }
    
    /// <summary>
    /// Creates and registers a card without checking for duplicates, so callers go through AddCard.
    /// GameProgress gets the card first, then the local list takes it, progress is marked dirty and
    /// CardAdded fires, so listeners already find it in Cards. Returns null when the name has no
    /// registered description.
    /// </summary>
    private Card Add(string cardDescName)
    {
        Card card = Card.Create(cardDescName);
        
        if (card == null || card.Desc == null)
        {
            return null;
        }

        GameProgress.Instance.AddCard(card);
        
        cards.Add(card);

        GameProgress.Instance.SetDirty();

        if (CardAdded != null)
        {
            CardAdded(card);
        }

        if (card.Desc == CardRegistry.CardUnlock_AutomaticMoonstoneHarvest)
        {
            AutoPickup = true;
        }
        
        return card;
    }

    /// <summary>
    /// Looks up a held card by description name first, so repeated adds return the same Card rather
    /// than a duplicate.
    /// </summary>
    public Card AddCard(CardDesc cardDesc)
    {
        if (cardDesc == null)
        {
            Log.ErrorNullRef("Deck", "cardDesc", this);
            return null;
        }

        string cardDescName = cardDesc.Name;
        Card found = Find(cardDescName);
        return found != null ? found : Add(cardDesc.Name);
    }

    /// <summary>
    /// Matches on the stored CardData name rather than on Desc, so it also finds cards whose
    /// description lookup failed. A null card or null card data stops the search and returns null
    /// after logging, even if a later card would match.
    /// </summary>
    private Card Find(string cardDescName)
    {
        for (int index = 0; index < cards.Count; index++)
        {
            Card item = cards[index];

            if (item == null || item.Data == null)
            {
                Log.ErrorNullRef("Deck", "Card Entry is null: " + item, null);
                return null;
            }

            if (item.Data.CardDescName == cardDescName)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Makes sure the card is held, then stores its current charges plus the reward's through
    /// GameProgress; e.g. 2 held and a reward of 3 sets 5.
    /// </summary>
    public void AddCardReward(CardReward cardReward)
    {
        if (cardReward.Card == null)
        {
            Log.ErrorNullRef("Deck", "CardReward.Card", this);
            return;
        }

        Card card = AddCard(cardReward.Card);

        if (card == null)
        {
            Log.ErrorNullRef("Deck", "Card", this);
            return;
        }

        int charges = card.Charges + cardReward.Charges;
        GameProgress.Instance.SetCharges(card, charges);
    }

    /// <summary>
    /// Builds cards from saved CardData. Entries whose description no longer resolves are collected
    /// and removed from GameProgress only after the loop over GameProgress.Cards finishes.
    /// Always-unlocked cards and the vikings of completed levels are added afterwards.
    /// </summary>
    public void UpdateDeckFromData()
    {
        List<CardData> itemsWithNullDesc = new List<CardData>();
        
        for (int itemIndex = 0; itemIndex < GameProgress.Cards.Count; itemIndex++)
        {
            CardData item = GameProgress.Cards[itemIndex];

            Card card = Card.Create(item);

            if (card != null)
            {
                cards.Add(card);
            }
            else
            {
                itemsWithNullDesc.Add(item);
            }
        }

        for (int itemIndex = 0; itemIndex < itemsWithNullDesc.Count; itemIndex++)
        {
            CardData item = itemsWithNullDesc[itemIndex];
            GameProgress.Instance.RemoveCard(item);
        }

        CreateCardsIfNotInDeck(CardFlag.AlwaysUnlocked);

        AddMissingVikingCards();
    }

    /// <summary>
    /// Walks every stage's levels and, for each completed level, adds a card for every viking it
    /// can spawn or ambush with.
    /// </summary>
    private void AddMissingVikingCards()
    {
        List<StageDesc> items = StageRegistry.Items;

        for (int itemIndex = 0; itemIndex < items.Count; itemIndex++)
        {
            StageDesc item = items[itemIndex]; 

            for (int levelIndex = 0; levelIndex < item.Levels.Length; levelIndex++)
            {
                LevelDesc levelDesc = item.Levels[levelIndex];

                if (levelDesc != null && GameProgress.Instance.IsLevelCompleted(levelDesc))
                {
                    AddSpawnBlockVikings(levelDesc);
                    AddAmbushVikings(levelDesc);
                }
            }
        }
    }

    /// <summary>
    /// The ambush unit is optional; every possible entry's unit is added, not one rolled at random.
    /// </summary>
    private void AddAmbushVikings(LevelDesc levelDesc)
    {
        if (levelDesc.AmbushUnit != null)
        {
            for (int entryIndex = 0; entryIndex < levelDesc.AmbushUnit.Entries.Count; entryIndex++)
            {
                RandomUnitDesc.Entry entry = levelDesc.AmbushUnit.Entries[entryIndex];
                UnitDesc unit = entry.Unit;
                AddViking(unit);
            }
        }        
    }

    private void AddSpawnBlockVikings(LevelDesc levelDesc)
    {
        for (int spawnBlockIndex = 0; spawnBlockIndex < levelDesc.SpawnBlocks.Length; spawnBlockIndex++)
        {
            SpawnBlockDesc spawnBlockDesc = levelDesc.SpawnBlocks[spawnBlockIndex];

            for (int vikingIndex = 0; vikingIndex < spawnBlockDesc.Spawns.Length; vikingIndex++)
            {
                SpawnDesc spawnDesc = spawnBlockDesc.Spawns[vikingIndex];
                UnitDesc unit = spawnDesc.Unit;
                AddViking(unit);
            }
        }
    }

    /// <summary>
    /// Skips units without a card and cards already held.
    /// </summary>
    private void AddViking(UnitDesc unit)
    {
        if (unit != null && unit.Card != null && !Contains(unit.Card))
        {
            AddCard(unit.Card);
        }
    }

    /// <summary>
    /// Clears all cards.
    /// </summary>
    public void Clear()
    {
        // Empties both the local list and the saved cards, then re-adds the always-unlocked cards,
        // raising CardAdded for each, before DeckCleared fires, so those listeners see a deck
        // holding only those cards.
        cards.Clear();
        GameProgress.Instance.ClearCards();

        CreateCardsIfNotInDeck(CardFlag.AlwaysUnlocked);

        if (DeckCleared != null)
        {
            DeckCleared();
        }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        
        sb.Append("Deck {");
        
        if (cards.Count > 0)
        {
            for (int cardIndex = 0; cardIndex < cards.Count; cardIndex++)
            {
                Card card = cards[cardIndex];
                sb.Append(card).Append(", ");
            }

            // Drops the trailing ", " after the last card; the count check keeps an empty deck
            // printing "Deck {}".
            sb.Length -= 2;
        }

        sb.Append("}");
        
        return sb.ToString();
    }

    /// <summary>
    /// GameProgress is updated only when the card was in the list; otherwise only a warning is
    /// logged.
    /// </summary>
    public void RemoveCard(Card card)
    {
        if (cards.Remove(card))
        {
            GameProgress.Instance.RemoveCard(card.Data);
            return;
        }
        
        LogWarn("Card", "Unable to remove " + card + " from deck, card not found", this);
    }

    /// <summary>
    /// True when any held card has all of cardFlags.
    /// </summary>
    public bool Contains(CardFlag cardFlags)
    {
        for (int index = 0; index < cards.Count; index++)
        {
            Card card = cards[index];

            if (card != null && card.Desc != null && (card.Desc.Flags & cardFlags) == cardFlags)
            {
                return true;
            }
        }

        return false;
    }
}
