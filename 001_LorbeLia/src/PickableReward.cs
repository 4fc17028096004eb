/*
 * Card reward pickup. CreatePickupGUI builds the card pickup GUI for the linked Pickable once.
 * OnPickup passes Card and that GUI to CardPickup.Go, and accepts and forgets the GUI only when Go
 * succeeds.
 */
using UnityEngine;

public class PickableReward : PickableEntity
{
	[SerializeField]
	private Pickable pickable;

	public CardReward Card { get; set; }
	public GameObject Child { get; private set; }

	public Pickable Pickable
	{
		get { return pickable; }
		set { pickable = value; }
	}

	public void CreatePickupGUI()
	{
		// Keeps a second call from building another GUI while one exists.
		if (Child == null)
		{
			Child = CardPickup.Instance.CreateCardPickupGUI(Pickable);
		}
	}

	public override bool OnPickup(Pickable pickable, int amount)
	{
		if (CardPickup.Go(Card, Child))
		{
			Child = null;
			return true;
		}

		return false;
	}
}
