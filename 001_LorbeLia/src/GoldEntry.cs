/*
 * Mystery outcome with the permanent effect that pays Amount out as gold pickables at the
 * mystery's grid cell, choosing gold kinds at random from Constants.PickableGolds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GoldEntry : MysteryEntry
{
	[SerializeField]
	private float amount;

	/// <summary>
	/// Scratch pool of gold kinds, refilled on every call and shrunk as kinds stop fitting.
	/// </summary>
	private readonly List<PickableDesc> golds = new List<PickableDesc>(3);

	public float Amount
	{
		get { return amount; }
		set { amount = value; }
	}

	public override GameObject Effect
	{
		get { return Constants.Instance.MysteryEffectPermanent; }
	}

	public override void PerformAction(Pickable mystery, Stage stage)
	{
		base.PerformAction(mystery, stage);

		golds.Clear();
		golds.AddRange(Constants.Instance.PickableGolds);

		float value = Amount;

		// Random split: a kind worth more than what is left leaves the pool, and the loop ends
		// when the pool is empty. E.g. Amount 25 with kinds worth 10 and 5 may drop 10, 10, 5 or
		// five 5s; any rest below the smallest kind is not paid out.
		while (golds.Count > 0)
		{
			PickableDesc gold = golds[UnityEngine.Random.Range(0, golds.Count)];
			if (value >= gold.Amount)
			{
				PickableService.Instance.AddPickable(mystery.Grid, gold);
				value -= gold.Amount;
			}
			else
			{
				golds.Remove(gold);
			}
		}
	}
}
