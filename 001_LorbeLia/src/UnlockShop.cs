/*
 * When a card whose Desc equals requiredCardDesc is added to the deck, the service unlocks the
 * reward and then the shop inventory. Other cards are ignored, and a null card throws.
 */
using System;
using UnityEngine;

public class UnlockShop : ServiceSingleton<UnlockShop>
{
	#pragma warning disable 0649
	
	[SerializeField] private CardDesc requiredCardDesc;
	[SerializeField] private Reward reward = new Reward();

	protected override void InitializeService()
	{
		Deck.CardAdded -= OnCardAddedToDeck;
		Deck.CardAdded += OnCardAddedToDeck;
	}

	private void OnCardAddedToDeck(Card card)
	{
		if (card == null)
		{
			throw new ArgumentNullException("card");
		}
		
		if (card.Desc != requiredCardDesc)
		{
			return;
		}
		
		reward.Unlock();
		ShopInventory.Instance.Unlock();
	}
}
