/*
 * Adds the picked amount to the stage's food value and always accepts the pickup.
 */
using UnityEngine;

public class PickableFood : PickableEntity
{
	public override bool OnPickup(Pickable pickable, int amount)
	{
		Stage.Instance.Food.UpdateValueDelta(amount);
		return true;
	}
}
