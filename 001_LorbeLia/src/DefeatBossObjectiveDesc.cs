/*
 * Objective description whose runtime logic type is DefeatBossObjective, with inherited
 * localization.
 */
using System;
using UnityEngine;

[Serializable]
public class DefeatBossObjectiveDesc : ObjectiveDesc
{
	public override Type Logic
	{
		get { return typeof(DefeatBossObjective); }
	}
}
