/*
 * Objective description run by HoldLineObjective; its localized text swaps the [#Line] token for
 * the configured Line number.
 */
using System;
using UnityEngine;

[Serializable]
public class HoldLineObjectiveDesc : ObjectiveDesc
{
	public int Line;

	public override Type Logic
	{
		get { return typeof(HoldLineObjective); }
	}

	protected override string DoLocalize(string key)
	{
		string locString = base.DoLocalize(key);
		return locString.Replace("[#Line]", this.Line.ToString());
	}
}
