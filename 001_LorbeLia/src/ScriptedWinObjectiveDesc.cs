/*
 * Objective description whose runtime logic type is ScriptedWinObjective, with inherited
 * localization.
 */
using System;

[Serializable]
public class ScriptedWinObjectiveDesc : ObjectiveDesc
{
	public override Type Logic
	{
		get { return typeof(ScriptedWinObjective); }
	}
}
