/*
 * Strike entity. Its Start runs a pausable coroutine firing Desc.StrikeCount strikes
 * Desc.StrikeInterval apart. Each strike spawns Effect, gathers units from the registry along a
 * horizontal segment Desc.Width wide centered on Position, and hits each with electricity damage
 * credited to Ability.Unit. Units whose item counters vertical damage get OnLightningStroke once
 * and OnUnLightningStroke after the final strike, then the stage destroys the lightning. Ability
 * must be set before any strike finds a target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lightning : Entity
{
	public UnitSide Side;
	public GameObject Effect;

	public LightningDesc Desc
	{
		get { return base.Desc as LightningDesc; }
	}

	public LightningAbility Ability
	{
		get;
		set;
	}

	private float lastStrike;

	protected override float GetZ(int gridX, int gridY)
	{
		return ZSorter.GetZ(gridY);
	}

	protected override void Start()
	{
		base.Start();

		StartPausableCoroutine(DoStrikes());
	}

	/// <summary>
	/// A Vikings-side strike matches any unit not on the Trolls side. Any other side matches every
	/// unit.
	/// </summary>
	public bool IsUnitMatch(Unit unit)
	{
		return Side == UnitSide.Vikings ? unit.Side != UnitSide.Trolls : true;
	}

	private IEnumerator DoStrikes()
	{

		List<Unit> stunUnits = new List<Unit>();
		List<Unit> targets = new List<Unit>();

		for (int i = 0; i < Desc.StrikeCount; i++)
		{
			PoolService.Instantiate(Effect, Transform.position, Quaternion.identity);

			// Position.x 6 and Width 4 give a segment from x 4 to x 8 on row Position.y.
			Vector2 start = new Vector2(Position.x - Desc.Width * 0.5f, Position.y);
			Vector2 end = new Vector2(Position.x + Desc.Width * 0.5f, Position.y);

			Stage.Instance.Registry.GetEntities(targets, this, new Range { Start = start, End = end }, null);

			if (Side == UnitSide.Vikings)
			{
				// Reported once per strike with that strike's target count, and only for a
				// Vikings-side strike.
				Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.ZapMultikill, targets.Count);
			}

			for (int j = 0; j < targets.Count; j++)
			{
				Unit target = targets[j];

				target.Hit(new HitArgs(AttackType.Reactive, false, Desc.StrikeDamage,
					DamageMask.Electricity, DamageDirection.Vertical, Death.Lightning, Ability.Unit, Ability));

				// stunUnits spans all strikes, so a unit hit by several strikes is stunned only
				// once.
				if (!stunUnits.Contains(target) && (target.ItemDesc && (target.ItemDesc.CounterDirection & DamageDirection.Vertical) != 0))
				{
					target.OnLightningStroke();
					stunUnits.Add(target);
				}
			}

			yield return WaitForSeconds(Desc.StrikeInterval);
		}

		for (int i = 0; i < stunUnits.Count; i++)
		{
			// Unity's object check skips units destroyed since they were stunned.
			if (stunUnits[i])
				stunUnits[i].OnUnLightningStroke();
		}

		Stage.Instance.DestroyLightning(this);
	}
}
