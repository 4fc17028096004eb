using System;
using UnityEngine;

/// <summary>
/// A card given as a reward, with the charges that come with it.
/// </summary>
[Serializable]
public class CardReward
{
	[SerializeField]
	private CardDesc card;

	[SerializeField]
	private int charges;

	public CardDesc Card
	{
		get { return card; }
		set { card = value; }
	}

	public int Charges
	{
		get { return charges; }
		set { charges = value; }
	}
}
