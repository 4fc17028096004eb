/*
 * Objective description run by CollectFoodObjective; its localized text swaps the [#Amount] token
 * for the current Stage level's WinResourcesAmount.
 */
using System;
using UnityEngine;

[Serializable]
public class CollectFoodObjectiveDesc : ObjectiveDesc
{
	public override Type Logic
	{
		get { return typeof(CollectFoodObjective); }
	}

	protected override string DoLocalize(string key)
	{
		string locString = base.DoLocalize(key);
		return locString.Replace("[#Amount]", PausableSingleton<Stage>.Instance.Level.WinResourcesAmount.ToString());
	}
}
