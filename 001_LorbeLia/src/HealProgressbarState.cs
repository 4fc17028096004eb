/*
 * Each update shows the average health of the level's protected units on the bar, or a full bar
 * when the level has none.
 */
using System;
using UnityEngine;

[Serializable]
public class HealProgressbarState : ProgressbarState
{
	[SerializeField]
	private UIProgressBar progressBar;

	public override void PausableUpdate()
	{
		this.UpdateLayout();
	}

	protected override void UpdateLayout()
	{
		if (!PausableSingleton<Stage>.HasInstance())
		{
			return;
		}
		int protectedUnitCount = PausableSingleton<Stage>.Instance.Level.ProtectedUnitCount;
		if (protectedUnitCount > 0)
		{
			float totalHealthPercent = PausableSingleton<Stage>.Instance.ProtectedUnitTotalHealthPercent;
			// The stage total is divided by the unit count. For 3 units whose values sum to 1.5,
			// the bar sits at 0.5.
			this.progressBar.value = totalHealthPercent / (float)protectedUnitCount;
		}
		else
		{
			this.progressBar.value = 1f;
		}
	}
}
