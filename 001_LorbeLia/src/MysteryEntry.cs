/*
 * Base for weighted mystery outcomes: PerformAction spawns the Effect prefab from the pool at the
 * mystery's position and brings it to the front Z before subclasses apply their result.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class MysteryEntry : WeightedEntry, IMysteryEntry
{
	/// <summary>
	/// Stamped by the drop table from the list holding the entry.
	/// </summary>
	public MysteryEntryType Type { get; set; }

	public abstract GameObject Effect { get; }

	public virtual void PerformAction(Pickable mystery, Stage stage)
	{
		if (Effect)
		{
			var effect = (GameObject) PoolService.Instantiate(Effect, mystery.Position, Quaternion.identity);
			effect.transform.SetZ(ZSorter.GetFrontZ());
		}
	}
}
