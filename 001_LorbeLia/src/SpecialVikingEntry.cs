/*
 * Negative mystery outcome that adds a random special unit within Budget, taken from
 * HordeStage.SpecialUnits, at the mystery's grid cell. When the list is missing, no unit fits or
 * the pick has no viking, it logs a warning and adds the endless level's filler viking instead
 * through FillerVikingEntry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpecialVikingEntry : MysteryEntry
{
	[SerializeField]
	private int budget;

	public int Budget
	{
		get { return budget; }
		set { budget = value; }
	}

	public override GameObject Effect
	{
		get { return Constants.Instance.MysteryEffectNegative; }
	}

	public override void PerformAction(Pickable mystery, Stage stage)
	{
		base.PerformAction(mystery, stage);
		// Units over budget are left out of a new list, so the shared list keeps them for later calls.
		List<EndlessSpecialUnitDesc.UnitEntry> specialUnits = HordeStage.SpecialUnits;
		if (specialUnits != null) {
			// E.g. Budget 5 with costs 3, 5 and 8 keeps the 3 and 5 units; Budget 2 keeps none and
			// falls back to the filler.
			specialUnits = specialUnits.FindAll(special => special.Cost <= Budget);
			if (specialUnits == null || specialUnits.Count <= 0)
			{
				Log.WarnNullRef("Horde", "specialUnits is null", Constants.Instance);
				FillerVikingEntry.AddFillerViking(mystery, stage);
				return;
			}
			// The int Range excludes its maximum, so the index runs from 0 to Count - 1 with equal
			// chance.
			var specialViking = specialUnits[UnityEngine.Random.Range(0, specialUnits.Count)];
			if (specialViking == null || specialViking.Viking == null)
			{
				Log.WarnNullRef("Horde", "specialViking == null or specialViking.Viking == null", Constants.Instance);
				FillerVikingEntry.AddFillerViking(mystery, stage);
				return;
			}
			stage.AddViking(mystery.Grid, specialViking.Viking, specialViking.Item);
		} else {
			Log.WarnNullRef("Horde", "specialUnits", Constants.Instance);
			FillerVikingEntry.AddFillerViking(mystery, stage);
		}
	}
}
