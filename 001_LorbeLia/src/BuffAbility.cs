/*
 * Buffs each matching unit in the 3x3 block around the caster for BuffDuration; IsValid also
 * requires the ability to be ready. The targets list field is passed to GetUnitsMatchArea on each
 * action.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffAbility : Ability
{
	readonly List<Unit> targets = new List<Unit>();

	public new BuffAbilityDesc Desc
	{
		get
		{
			return base.Desc as BuffAbilityDesc;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		return base.IsValid(args) && this.IsReady;
	}

	protected override void DoAction()
	{
		base.DoAction();

		// Example: a caster at (4,2) covers (3,1) to (5,3).
		var min = new Grid(this.Unit.Grid.x - 1, this.Unit.Grid.y - 1);
		var max = new Grid(this.Unit.Grid.x + 1, this.Unit.Grid.y + 1);
		GetUnitsMatchArea(targets, min, max);
		for (var i = 0; i < targets.Count; i++)
		{
			var unit = targets[i];
			unit.OnBuff(Desc.BuffDuration);
		}
	}
}
