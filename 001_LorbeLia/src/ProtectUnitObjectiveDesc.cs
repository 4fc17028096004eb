/*
 * Objective description whose runtime logic type is ProtectUnitObjective, with inherited
 * localization.
 */
using System;
using UnityEngine;

[Serializable]
public class ProtectUnitObjectiveDesc : ObjectiveDesc
{
	public override Type Logic
	{
		get { return typeof(ProtectUnitObjective); }
	}
}
