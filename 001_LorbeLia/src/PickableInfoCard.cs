/*
 * Accepts every pickup and ignores the amount.
 */
using UnityEngine;

public class PickableInfoCard : PickableEntity
{
	public override bool OnPickup(Pickable pickable, int amount)
	{
        return true;
	}
}
