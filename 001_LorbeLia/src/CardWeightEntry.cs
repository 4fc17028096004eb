/*
 * Weighted entry holding a card. It always counts as valid outside play mode; at runtime it is
 * valid only when the Deck singleton exists and holds the card.
 */
using System;
using UnityEngine;

[Serializable]
public class CardWeightEntry : WeightedEntry
{
	#region Membres

	[RequiredField, SerializeField] private CardDesc card;

	#endregion

	#region Propriétés

	public CardDesc Card
	{
		get { return card; }
		set { card = value; }
	}

	public override bool IsValid
	{
		get { return !Application.isPlaying || (Singleton<Deck>.HasInstance() && Singleton<Deck>.Instance.Contains(Card)); }
	}

	#endregion
}
