/*
 * After the base effects, adds the descriptor's gas Area at the cast args grid; validity is the
 * base check alone.
 */
using UnityEngine;

public class DebuffAbility : Ability
{
	public new DebuffAbilityDesc Desc
	{
		get
		{
			return base.Desc as DebuffAbilityDesc;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}

		return true;
	}

	protected override void DoAction()
	{
		base.DoAction();
		Stage.Instance.AddGas(this.Args.Grid, this.Desc.Area);
	}
}
