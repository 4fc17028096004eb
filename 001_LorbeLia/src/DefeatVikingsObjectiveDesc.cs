/*
 * Objective description whose runtime logic type is DefeatVikingsObjective, with inherited
 * localization.
 */
using System;
using UnityEngine;

[Serializable]
public class DefeatVikingsObjectiveDesc : ObjectiveDesc
{
	public override Type Logic
	{
		get { return typeof(DefeatVikingsObjective); }
	}
}
