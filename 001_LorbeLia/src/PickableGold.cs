/*
 * Adds the picked amount to GameProgress gold and always accepts the pickup.
 */
using UnityEngine;

public class PickableGold : PickableEntity
{
	public override bool OnPickup(Pickable pickable, int amount)
	{
		GameProgress.Instance.Gold.UpdateValueDelta(amount);
		return true;
	}
}
