/*
 * After the base action effects, buffs the caster itself for BuffDuration.
 */
using UnityEngine;

public class EnrageAbility : Ability
{
	public new EnrageAbilityDesc Desc
	{
		get
		{
			return base.Desc as EnrageAbilityDesc;
		}
	}

	protected override void DoAction()
	{
		base.DoAction();
		this.Unit.OnBuff(Desc.BuffDuration);
	}
}
