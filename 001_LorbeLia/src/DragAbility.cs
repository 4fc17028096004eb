/*
 * IsValid needs a matching unit in the line range built with front -1, and DoCast picks one of
 * those at random as the target. It stuns the target, sets its death to falling underground,
 * removes it from the stage, moves it 0.1 past the caster on z and switches the caster to
 * ActionVertical. The action coroutine waits Duration stage seconds or until the target is gone,
 * then kills any remaining target. DoFinish restores the caster's vertical, and DoInterrupt also
 * unstuns the target and restores its z.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DragAbility : Ability
{
	Vertical unitVertical;
	float targetZ;

	public new DragAbilityDesc Desc
	{
		get
		{
			return base.Desc as DragAbilityDesc;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}
		return UnitExistsMatchLine(-1);
	}

	protected override void DoCast()
	{
		base.DoCast();

		var units = this.GetUnitsMatchLine(-1);
		// Precondition: at least one unit matches, as IsValid checks.
		this.Args.Target = units[UnityEngine.Random.Range(0, units.Count)];
		this.Args.Target.OnStun();
		this.Args.Target.Death = Death.FallUnderground;
		Stage.Instance.RemoveUnit(this.Args.Target);
		// Saved so DoInterrupt can put the target back at its original depth.
		targetZ = this.Args.Target.transform.position.z;
		TransformHelper.SetZ(this.Args.Target.transform, this.Unit.transform.position.z + 0.1f);

		// Saved so DoFinish and DoInterrupt can restore the caster's vertical.
		unitVertical = this.Unit.Vertical;
		this.Unit.Vertical = Desc.ActionVertical;
	}

	protected override void DoAction()
	{
		base.DoAction();

		StartPausableCoroutine(Action());
	}

	IEnumerator Action()
	{
		var startTime = Stage.Instance.Time;
		// The Target check ends the wait early once the target is destroyed.
		while (Stage.Instance.Time < startTime + Desc.Duration && this.Args.Target)
		{
			yield return null;
		}

		if (this.Args.Target)
		{
			this.Args.Target.Kill(Desc.Death, this.Unit.Desc, Desc, false, false);
		}

		OnFinishedAction();
	}

	protected override void DoFinish()
	{
		base.DoFinish();
		this.Unit.Vertical = unitVertical;
	}

	protected override void DoInterrupt()
	{
		base.DoInterrupt();
		this.Unit.Vertical = unitVertical;
		if (this.Args.Target)
		{
			this.Args.Target.OnUnStun();
			TransformHelper.SetZ(this.Args.Target.transform, targetZ);
		}
	}
}
