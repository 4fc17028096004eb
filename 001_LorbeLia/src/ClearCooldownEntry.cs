/*
 * Mystery outcome that plays the positive mystery effect and then calls ClearCooldown on the
 * shared Stage instance, not on the stage argument.
 */
using System;
using UnityEngine;

[Serializable]
public class ClearCooldownEntry : MysteryEntry
{
	public override GameObject Effect
	{
		get { return Constants.Instance.MysteryEffectPositive; }
	}

	public override void PerformAction(Pickable mystery, Stage stage)
	{
		base.PerformAction(mystery, stage);
		PausableSingleton<Stage>.Instance.ClearCooldown();
	}
}
