/*
 * Default pickup strategy for Pickable: it accepts every pickup with no effect and sorts at the
 * front depth.
 */
using UnityEngine;

public class PickableEntity : MonoBehaviour
{
	public virtual bool OnPickup(Pickable pickable, int amount)
	{
		return true;
	}

	public virtual float GetZ(int gridX, int gridY)
	{
		return ZSorter.GetFrontZ();
	}
}
