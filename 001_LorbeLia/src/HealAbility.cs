/*
 * After the base effects, adds the descriptor's HealArea as gas at the cast args grid; validity is
 * the base check alone.
 */
using UnityEngine;

public class HealAbility : Ability
{

	public new HealAbilityDesc Desc
	{
		get
		{
			return base.Desc as HealAbilityDesc;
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
		Stage.Instance.AddGas(Args.Grid, Desc.HealArea);
	}
}
