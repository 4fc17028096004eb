/*
 * Melee attack that hits the first unit of the sorted range in front, or a column of units, either
 * once per action or on a damage tick. IsValid accepts a Slave-priority troll outright. Otherwise
 * it needs a unit in melee range or, with SmashObstacles, a boulder on the front tile. GetTargets
 * is shared by DoCast, which only records in Args.Index whether the column is blocked. It is also
 * shared by DoAction, which either hits the targets at once, with optional knockback and boulder
 * smashing, or starts the ticking Action coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class MeleeAttackAbility : AttackAbility
{
	// Properties
	// Attributes
	// Constructors
	public MeleeAttackAbility() {}
	// Getters/Setters
	public MeleeAttackAbilityDesc Desc { get { return base.Desc as MeleeAttackAbilityDesc; } }
	// Methods
	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args)) return false;
		if (Desc.Priority == AbilityPriority.Slave && Unit is Troll) return true;

		var range = Unit.GetRange(MeleeFrontRange, MeleeBackRange, Unit.GetAbilityFacing(Desc.Direction));
		range = Stage.Instance.Registry.ClampRange(range);
		range = Stage.Instance.Registry.ClipRange(range);
		if (UnitExists(range)) return true;

		if (Desc.SmashObstacles)
		{
			var tile = GetFrontTile();
			if (tile != null && tile.Property == TileProperty.Boulder) return true;
		}

		return false;
	}

	private List<Unit> GetTargets(out bool blocked)
	{
		blocked = false;
		var targets = new List<Unit>();
		var range = Unit.GetRange(Desc.Range, MeleeBackRange, Unit.GetAbilityFacing(Desc.Direction));
		range = Stage.Instance.Registry.ClipRange(range);
		var units = GetUnits(range, Sort());
		foreach (var unit in units)
		{
			targets.Add(unit);
			// Without ColumnAttack only the first unit is taken. With it, units are collected
			// until one whose CounterDirection shares a bit with DamageDirection; that unit is
			// still included and marks the attack as blocked.
			if (!Desc.ColumnAttack) break;
			if ((unit.CounterDirection & Desc.DamageDirection) > 0) { blocked = true; break; }
		}
		return targets;
	}

	protected override void DoCast()
	{
		bool blocked;
		GetTargets(out blocked);
		// Index 1 marks a blocked column and 0 an open one; the target list itself is discarded
		// here.
		Args.Index = blocked ? 1 : 0;
		base.DoCast();
	}

	protected override void DoAction()
	{
		base.DoAction();
		if (!Desc.ContinuousDamage)
		{
			bool blocked;
			var units = GetTargets(out blocked);
			var hitargs = new HitArgs()
			{
				OneShot = Desc.OneShot,
				Damage = Desc.Damage,
				DamageType = Desc.DamageType,
				Direction = Desc.DamageDirection,
				Death = Desc.Death,
				Attacker = Unit,
                StatusEffect = Desc.StatusEffect,
				StatusEffectTickCount = Desc.StatusEffectTickCount
			};
			for (var i = 0; i < units.Count; i++)
			{
				var unit = units[i];
				unit.Hit(hitargs);
				if (Desc.Knockback && unit.Desc.Class == UnitClass.Normal) Knockback(unit);
			}
			if (Desc.SmashObstacles)
			{
				var tile = GetFrontTile();
				if (tile != null && tile.Property == TileProperty.Boulder)
				{
					tile.DoHit(Desc.SmashDamage, TileProperty.Normal);
					var impactPrefab = Constants.Instance.BoulderTileImpactPrefab;
					if (impactPrefab != null)
					{
						var impact = PoolService.Instantiate(impactPrefab) as GameObject;
						impact.transform.position = tile.Position;
					}
				}
			}
		}
		else
		{
			StartPausableCoroutine(Action());
		}
	}

	private void Knockback(Unit target)
	{
		var ai = target.AI;
		if (ai == null) return;
		var ability = ai.GetComponent<MoveKnockbackAbility>();
		if (!ability) return;
		// The push follows this ability's facing, over a random distance between MinDistance and
		// MaxDistance.
		var distance = Random.Range(Desc.MinDistance, Desc.MaxDistance);
		var position = target.Position +
			(Facing == Facing.Right ? 1 : -1) *
			Vector2.right * distance;
		ai.Cast(ability, new AbilityArgs() { Position = position });
	}

    IEnumerator Action()
	{
		bool blocked;
		// Set initial targets
		Targets = GetTargets(out blocked);

		// If no longer casting then stop attacking
		while (!FinishedAction)
		{
            yield return WaitForSeconds(Desc.DamageTick);

			// Targets are re-read after every tick wait, so units entering or leaving the range
			// are picked up.
			Targets = GetTargets(out blocked);

			// Perform ticking damage of targets
			var hitargs = new HitArgs(AttackType.ContinuousMelee, Desc, Unit, this);

			// Hit all targets that are in the hit area
			for (int hitCount = 0; hitCount < Targets.Count; hitCount++)
			{
				var target = Targets[hitCount];
				target.Hit(hitargs);
			}
		}
		// No longer need to track targets
		Targets = null;
	}
}
