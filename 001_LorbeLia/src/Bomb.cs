/*
 * Resolves a one-shot area blast on the grid. As soon as the bomb starts, it gathers units in a
 * small box around an epicentre, plays its effect, and gives each unit one of three damage tiers.
 * It then asks the stage to remove the bomb. The epicentre sits EpicenterOffset columns left of
 * the bomb's own cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bomb : Entity
{
	public UnitSide Side;
	public GameObject Effect;

	private readonly List<Unit> targets = new List<Unit>();

	public BombDesc Desc
	{
		get { return base.Desc as BombDesc; }
	}

	/// <summary>
	/// Depth depends on the row only; gridX is ignored.
	/// </summary>
	protected override float GetZ(int gridX, int gridY)
	{
		return ZSorter.GetZ(gridY);
	}

	protected override void Start()
	{
		base.Start();
		DoBomb();
	}

	private void DoBomb()
	{
		// The box runs from one column left of the epicentre to the bomb's own column, and from
		// one row below to one row above. With the bomb at (5,3) and offset 2, the epicentre is
		// (3,3) and the corners are (2,2) and (5,4).
		Grid min = new Grid(Grid.x - Desc.EpicenterOffset - 1, Grid.y - 1);
		Grid max = new Grid(Grid.x, Grid.y + 1);

		Stage.Instance.Registry.GetUnits(targets, this, min, max, null);

		PoolService.Instantiate(Effect, Transform.position, Quaternion.identity);

		for (int i = 0; i < targets.Count; i++)
		{
			Unit t = targets[i];
			// The epicentre cell gets EpicentreDamage. The rest of its column or row gets
			// NearDamage, e.g. (3,4) above. Anything else, e.g. (4,4), gets FarDamage.
			if (t.Grid.x == Grid.x - Desc.EpicenterOffset)
			{
				if (t.Grid.y == Grid.y)
				{
					t.Hit(new HitArgs()
					{
						AttackType = AttackType.Ranged,
						Damage = Desc.EpicentreDamage,
						DamageType = Desc.DamageType,
						Direction = DamageDirection.Horizontal,
						Death = Death.PileOfAshes
					});
					continue;
				}
			}
			if (t.Grid.x == Grid.x - Desc.EpicenterOffset || t.Grid.y == Grid.y)
			{
				t.Hit(new HitArgs()
				{
					AttackType = AttackType.Ranged,
					Damage = Desc.NearDamage,
					DamageType = Desc.DamageType,
					Direction = DamageDirection.Horizontal,
					Death = Death.PileOfAshes
				});
			}
			else
			{
				t.Hit(new HitArgs()
				{
					AttackType = AttackType.Ranged,
					Damage = Desc.FarDamage,
					DamageType = Desc.DamageType,
					Direction = DamageDirection.Horizontal,
					Death = Death.PileOfAshes
				});
			}
		}

		Stage.Instance.DestroyBomb(this);
	}

	/// <summary>
	/// A bomb with Side None matches units of every side.
	/// </summary>
	public bool IsUnitMatch(Unit unit)
	{
		return unit.Side == Side || Side == UnitSide.None;
	}
}
