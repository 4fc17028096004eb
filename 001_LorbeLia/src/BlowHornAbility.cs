/*
 * Plays the base action effects, then removes itself from the unit's AI.
 */
using UnityEngine;

public class BlowHornAbility : Ability
{
	public new BlowHornAbilityDesc Desc
	{
		get
		{
			return base.Desc as BlowHornAbilityDesc;
		}
	}

	protected override void DoAction()
	{
		base.DoAction();

		this.Unit.AI.RemoveAbility(this);
	}
}
