/*
 * Makes a ranged attack usable only while ammo remains and a unit lies in its clamped, possibly
 * obstacle-clipped range, then spawns a projectile and counts the shot on each action; lobbed
 * shots aim at the front unit on the line or the field's far edge.
 */
using System;
using UnityEngine;

public class RangedAttackAbility : AttackAbility
{
	private int shot;

	private Projectile projectile;

	public RangedAttackAbilityDesc Desc
	{
		get
		{
			return base.Desc as RangedAttackAbilityDesc;
		}
	}

	public bool OutOfAmmo
	{
		get
		{
			// Ammo of zero or less means unlimited; with Ammo 3, the third shot sets shot to 3 and
			// blocks further use.
			if (Desc.Ammo > 0 && shot >= Desc.Ammo)
			{
				return true;
			}
			return false;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}
		if (OutOfAmmo)
		{
			return false;
		}
		return CheckRange(0f, 0);
	}

	protected bool CheckRange(float angle, int offset)
	{
		Range range = Unit.GetRange(Desc.Range, base.MeleeBackRange, Unit.GetAbilityFacing(Desc.Direction), angle, offset);
		range = PausableSingleton<Stage>.Instance.Registry.ClampRange(range);
		// Obstacles cut the range only for non-piercing projectiles on abilities that don't target
		// air.
		if (!Desc.Projectile.PassThroughObstacle && (Desc.Vertical & Vertical.Air) == 0)
		{
			range = PausableSingleton<Stage>.Instance.Registry.ClipRange(range);
		}
		return UnitExists(range);
	}

	protected override void DoAction()
	{
		base.DoAction();
		Shot();
		shot++;
	}

	protected virtual void Shot()
	{
		CreateProjectile(0f, 0);
	}

	protected void CreateProjectile(float angle, int offset)
	{
		projectile = PausableSingleton<Stage>.Instance.AddProjectile(Unit.Grid, Desc.Projectile);
		projectile.AbilityDesc = Desc;
		projectile.EnemySide = Unit.EnemySide;
		projectile.MoveFacing = Unit.GetAbilityFacing(Desc.Direction);
		projectile.Angle = angle;
		projectile.Offset = offset;
		projectile.Attacker = Unit;
		projectile.Ability = this;
		if (Desc.Return)
		{
			// With Return set, the action finishes only when the projectile is destroyed.
			projectile.Destroyed = OnFinishedAction;
		}
		if (Desc.Lobbing)
		{
			Unit frontUnitMatchLine = GetFrontUnitMatchLine(Desc.Range, angle, offset);
			if (frontUnitMatchLine)
			{
				Vector2 shooterPosition = PausableSingleton<Stage>.Instance.Field.ToWorld(Unit.Grid);
				// Keeps the shooter's own world y, so only x comes from the target.
				projectile.To = new Vector2(frontUnitMatchLine.Position.x, shooterPosition.y);
			}
			else
			{
				Grid max = PausableSingleton<Stage>.Instance.Field.Max;
				// Moves the field's max corner onto the shooter's row.
				max.y = Unit.Grid.y;
				projectile.To = PausableSingleton<Stage>.Instance.Field.ToWorld(max);
			}
		}
		// Runs last, after every field above is set.
		projectile.Initialize();
	}

	public override void OnDie(DeathArgs args)
	{
		base.OnDie(args);
	}
}
