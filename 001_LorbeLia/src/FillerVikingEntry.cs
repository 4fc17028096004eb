/*
 * Negative mystery outcome that adds the current endless level's filler unit, with its item, as a
 * viking at the mystery's grid cell.
 */
using System;
using UnityEngine;

[Serializable]
public class FillerVikingEntry : MysteryEntry
{
	public override GameObject Effect
	{
		get { return Constants.Instance.MysteryEffectNegative; }
	}

	public override void PerformAction(Pickable mystery, Stage stage)
	{
		base.PerformAction(mystery, stage);
		AddFillerViking(mystery, stage);
	}

	/// <summary>
	/// SpecialVikingEntry also calls this as its fallback; the level comes from stage.Current, not
	/// the shared Stage instance.
	/// </summary>
	public static void AddFillerViking(Pickable mystery, Stage stage)
	{
		var level = stage.Current;
		var fillerUnit = level.EndlessLevel.FillerUnit;
		stage.AddViking(mystery.Grid, fillerUnit.Viking, fillerUnit.Item);
	}
}
