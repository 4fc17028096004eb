/*
 * An attack that adds the descriptor's gas at the caster's grid. IsValid needs a matching unit
 * from Extents.x behind to 2 * Extents.x ahead on x, within Extents.y lanes. Example: x 5 with
 * extents (1,1) checks x 4 to 7.
 */
using UnityEngine;

public class FartAbility : AttackAbility
{
	public new FartAbilityDesc Desc
	{
		get
		{
			return base.Desc as FartAbilityDesc;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}
		var min = new Grid(this.Unit.Grid.x - this.Desc.Gas.Extents.x, this.Unit.Grid.y - this.Desc.Gas.Extents.y);
		var max = new Grid(this.Unit.Grid.x + 2 * this.Desc.Gas.Extents.x, this.Unit.Grid.y + this.Desc.Gas.Extents.y);
		return UnitExistsMatchArea(min, max);
	}

	protected override void DoAction()
	{
		base.DoAction();
		Stage.Instance.AddGas(this.Unit.Grid, this.Desc.Gas);
	}
}
