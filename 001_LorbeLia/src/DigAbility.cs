/*
 * On action, sends the caster underground and hides it; casting keeps the base effects.
 */
using UnityEngine;

public class DigAbility : Ability
{
	public new DigAbilityDesc Desc
	{
		get
		{
			return base.Desc as DigAbilityDesc;
		}
	}

	protected override void DoCast()
	{
		base.DoCast();
	}

	protected override void DoAction()
	{
		base.DoAction();
		this.Unit.Vertical = Vertical.Underground;
		this.Unit.Hidden = true;
	}
}
