/*
 * Positive mystery outcome that drops Count food pickables at the mystery's grid cell; Calculate
 * turns a count into the total food value.
 */
using System;
using UnityEngine;

[Serializable]
public class MoonstoneEntry : MysteryEntry
{
	[Count(typeof(MoonstoneEntry), typeof(int))]
	[SerializeField]
	private int count;

	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	public override GameObject Effect
	{
		get { return Constants.Instance.MysteryEffectPositive; }
	}

	public override void PerformAction(Pickable mystery, Stage stage)
	{
		base.PerformAction(mystery, stage);

		for (int i = 0;i < Count;i++)
		{
			PickableService.Instance.AddPickable(
				mystery.Grid, 
				Constants.Instance.PickableFood);
		}
	}

	/// <summary>
	/// Multiplies by the food pickable's Amount: 3 with Amount 50 gives 150. AddMoonStone in the
	/// drop table divides the other way.
	/// </summary>
	public static float Calculate(float value)
	{
		return value * Constants.Instance.PickableFood.Amount;
	}
}
