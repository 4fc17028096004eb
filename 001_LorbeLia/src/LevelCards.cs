using System;
using System.Collections.Generic;

/// <summary>
/// The cards taken into the current level, one a slot: slots 0 to 7 hold trolls and 8 to 10
/// spells. When the level's card selection starts, a level with fixed cards gets its default
/// cards; any other gets its forced cards and the player's saved selection.
/// </summary>
public class LevelCards : Singleton<LevelCards>
{
	private const int FirstSpellSlot = Deck.InitialUnlockedSpellSlot;

	/// <summary>
	/// Fires with the card, its slot and whether it was selected or deselected.
	/// </summary>
	public static event Action<Card, int, bool> CardAdded;

	private readonly Card[] cards = new Card[Deck.LastSpellSlot + 1];

	public bool CardsCanBeSelectedByPlayer
	{
		get { return !PausableSingleton<Stage>.Instance.Level.FixedCards; }
	}

	public List<string> SelectedCardNames
	{
		get
		{
			List<string> names = new List<string>();
			for (int i = 0; i < cards.Length; i++)
			{
				if (cards[i] != null)
				{
					names.Add(cards[i].Desc.Name);
				}
			}
			return names;
		}
	}

	protected override void Initialize()
	{
		Stage.CardSelection += OnCardSelection;
	}

	protected override void Shutdown()
	{
		Stage.CardSelection -= OnCardSelection;
	}

	public Card GetCard(int slot)
	{
		return slot >= 0 && slot < cards.Length ? cards[slot] : null;
	}

	/// <summary>
	/// The slot of the card whose description, or whose troll or spell, is desc; -1 if none.
	/// </summary>
	public int IndexOf(Desc desc)
	{
		for (int i = 0; i < cards.Length; i++)
		{
			if (cards[i] != null && (cards[i].Desc == desc || cards[i].Desc.Desc == desc))
			{
				return i;
			}
		}
		return -1;
	}

	public bool IsCardSelected(Card card)
	{
		return card != null && IndexOf(card.Desc) >= 0;
	}

	/// <summary>
	/// Selects the card into the slot, or into the first free unlocked slot of its kind when slot
	/// is negative, or deselects it. False when nothing changed.
	/// </summary>
	public bool SelectCard(Card card, int slot, bool select)
	{
		if (card == null || IsCardSelected(card) == select)
		{
			return false;
		}
		if (!select)
		{
			slot = IndexOf(card.Desc);
			card = cards[slot];
			cards[slot] = null;
		}
		else
		{
			slot = slot >= 0 ? slot : FindFreeSlot(card);
			if (slot < 0 || cards[slot] != null)
			{
				return false;
			}
			cards[slot] = card;
		}
		if (CardAdded != null)
		{
			CardAdded(card, slot, select);
		}
		return true;
	}

	/// <summary>
	/// The deck's cards with the flags that the level does not ban.
	/// </summary>
	public List<Card> FindAllowedCards(CardFlag flags)
	{
		return Singleton<Deck>.Instance.Find(flags).FindAll(IsAllowed);
	}

	public List<Card> FindAllowedShopCards(ShopItemFlag flags)
	{
		return Singleton<ShopInventory>.Instance.FindCards(flags).FindAll(IsAllowed);
	}

	private bool IsAllowed(Card card)
	{
		return !PausableSingleton<Stage>.Instance.Level.BannedCards.Contains(card.Desc);
	}

	private int FindFreeSlot(Card card)
	{
		bool spell = card.Desc.Spell != null;
		for (int slot = spell ? FirstSpellSlot : 0; slot < (spell ? cards.Length : FirstSpellSlot); slot++)
		{
			if (cards[slot] == null && Singleton<Deck>.Instance.IsSlotUnlocked(slot))
			{
				return slot;
			}
		}
		return -1;
	}

	private void OnCardSelection(LevelDesc level)
	{
		for (int slot = 0; slot < cards.Length; slot++)
		{
			SelectCard(cards[slot], slot, false);
		}
		if (level.FixedCards)
		{
			SelectCards(level.DefaultCards);
			return;
		}
		SelectCards(level.ForcedCards);
		List<CardDesc> selected = Singleton<GameProgress>.Instance.FindSelectedCards(0);
		SelectCards(selected.FindAll(desc => Singleton<Deck>.Instance.Contains(desc) && !level.BannedCards.Contains(desc)));
	}

	/// <summary>
	/// A card the player does not own yet, such as a tutorial's, is lent for the level.
	/// </summary>
	private void SelectCards(List<CardDesc> descs)
	{
		for (int i = 0; descs != null && i < descs.Count; i++)
		{
			SelectCard(Singleton<Deck>.Instance.Find(descs[i]) ?? Card.Create(descs[i]), -1, true);
		}
	}
}
