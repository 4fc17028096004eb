/*
 * Objective description whose runtime logic type is HealObjective, with inherited localization.
 */
using System;
using UnityEngine;

[Serializable]
public class HealObjectiveDesc : ObjectiveDesc
{
	public override Type Logic
	{
		get { return typeof(HealObjective); }
	}
}
