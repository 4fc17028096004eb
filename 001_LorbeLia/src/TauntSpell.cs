using System.Collections.Generic;

/// <summary>
/// Taunts the vikings: every viking on the field speeds up by the spell's UnitSpeedIncrease.
/// </summary>
public class TauntSpell : Ability
{
	public TauntSpellDesc Desc
	{
		get { return base.Desc as TauntSpellDesc; }
	}

	protected override void DoAction()
	{
		base.DoAction();

		List<Unit> vikings = PausableSingleton<Stage>.Instance.Registry.GetUnits(UnitSide.Vikings);
		for (int i = 0; i < vikings.Count; i++)
		{
			vikings[i].SpeedFactor += Desc.UnitSpeedIncrease;
		}
	}
}
