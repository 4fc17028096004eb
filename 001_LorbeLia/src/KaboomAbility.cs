/*
 * Explodes around Center, which is the caster's grid, or the set grid when there is no caster.
 * Casting detaches the caster's item. The action destroys the caster, then hits every matching
 * unit in a box covering Center.y plus or minus one lane, with x running from one column past the
 * epicentre column to Center.x. Every hit is ranged and horizontal with ash death, and damage is
 * graded by tile. IsValid requires a matching unit in melee front range.
 */
using UnityEngine;
using System.Collections.Generic;

public class KaboomAbility : Ability
{
	readonly List<Unit> targets = new List<Unit>();

	Grid center;

	public new KaboomAbilityDesc Desc
	{
		get
		{
			return base.Desc as KaboomAbilityDesc;
		}
	}

	public Grid Center
	{
		get
		{
			if (this.Unit != null)
			{
				return this.Unit.Grid;
			}
			return center;
		}

		set
		{
			center = value;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}
		return UnitExistsMatchLine(MeleeFrontRange);
	}

	protected override void DoCast()
	{
		base.DoCast();

		if (this.Unit != null)
		{
			this.Unit.DetachItem();
		}
	}

	protected override void DoAction()
	{
		base.DoAction();

		if (this.Unit != null)
		{
			Stage.Instance.DestroyUnit(this.Unit);
		}

		// Epicenter
		var min = new Grid(Center.x - Desc.EpicenterOffset - 1, Center.y - 1);
		// Example: Center (6,2) with EpicenterOffset 2 gives a box of x 3 to 6 and y 1 to 3, with
		// the epicentre at (4,2).
		var max = new Grid(Center.x, Center.y + 1);
		GetUnitsMatchArea(targets, min, max);
		for (var i = 0; i < targets.Count; i++)
		{
			var unit = targets[i];
			// Only the epicentre tile takes EpicentreDamage, and it skips the other branches.
			if (unit.Grid.x == Center.x - Desc.EpicenterOffset)
			{
				if (unit.Grid.y == Center.y)
				{
					unit.Hit(new HitArgs
					{
						AttackType = AttackType.Ranged,
						Damage = Desc.EpicentreDamage,
						DamageType = Desc.DamageType,
						Direction = DamageDirection.Horizontal,
						Attacker = this.Unit,
						Death = Death.PileOfAshes
					});

					continue;
				}
			}
			// The rest of the epicentre column and all of Center's row take NearDamage, e.g. (4,1)
			// or (6,2); tiles such as (3,1) take FarDamage.
			if (unit.Grid.x == Center.x - Desc.EpicenterOffset || unit.Grid.y == Center.y)
			{
				unit.Hit(new HitArgs
				{
					AttackType = AttackType.Ranged,
					Damage = Desc.NearDamage,
					DamageType = Desc.DamageType,
					Direction = DamageDirection.Horizontal,
					Attacker = this.Unit,
					Death = Death.PileOfAshes
				});
			}
			else
			{
				unit.Hit(new HitArgs
				{
					AttackType = AttackType.Ranged,
					Damage = Desc.FarDamage,
					DamageType = Desc.DamageType,
					Direction = DamageDirection.Horizontal,
					Attacker = this.Unit,
					Death = Death.PileOfAshes
				});
			}
		}
	}
}
