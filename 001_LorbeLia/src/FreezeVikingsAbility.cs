/*
 * Always valid. Its action ices every Viking the registry returns with IceDuration and
 * FreezeDuration, with no side or IsUnitMatch filtering.
 */
using UnityEngine;

public class FreezeVikingsAbility : Ability
{
	public new FreezeVikingsAbilityDesc Desc
	{
		get
		{
			return base.Desc as FreezeVikingsAbilityDesc;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		return true;
	}

	protected override void DoAction()
	{
		base.DoAction();
		var targets = Stage.Instance.Registry.GetUnits<Viking>();
		for (var i = 0; i < targets.Count; i++)
		{
			var unit = targets[i];
			unit.OnIce(Desc.IceDuration, Desc.FreezeDuration);
		}
	}
}
