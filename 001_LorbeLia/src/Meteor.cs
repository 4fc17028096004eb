/*
 * Single-impact entity. Its Start spawns Effect, waits Desc.ImpactDelay, then hits every Viking
 * within Desc.Radius of its transform with fire damage that has no attacker or ability. It then
 * shakes the camera and asks the stage to destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Meteor : Entity
{
	public UnitSide Side;
    public GameObject Effect;

	public MeteorDesc Desc
	{
		get { return base.Desc as MeteorDesc; }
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
	/// A Vikings-side meteor matches any unit not on the Trolls side. Any other side matches all
	/// units.
	/// </summary>
	public bool IsUnitMatch(Unit unit)
	{
		return Side == UnitSide.Vikings ? unit.Side != UnitSide.Trolls : true;
	}

	private IEnumerator DoStrikes()
    {
        PoolService.Instantiate(Effect, Transform.position, Quaternion.identity);
        yield return WaitForSeconds(Desc.ImpactDelay);

        var targets = Stage.Instance.Registry.GetEntities<Unit>(Transform.position, Desc.Radius);
        for (int j = 0; j < targets.Count; j++)
        {
            Unit target = targets[j];
            // Only Vikings are damaged, whatever Side is.
            if (target is Viking)
            {
                target.Hit(new HitArgs(AttackType.Reactive, false, Desc.ImpactDamage,
                    DamageMask.Fire, DamageDirection.Vertical, Death.PileOfAshes, null, null));
            }
        }
        // The shake happens even when nothing was in range.
        CameraEffect.Instance.Shake(null);

        Stage.Instance.DestroyMeteor(this);
	}
}
