/*
 * Odin's spear attack, run as a two-step sequence on a random unit found in the GridMin–GridMax
 * area. DoCast picks that unit's grid. The Action coroutine casts OdinSendRavenAbility with Index
 * 0 to that point and waits for its cast to finish, then casts OdinThrowSpearAbility there. Each
 * step runs only while Args.State matches it, and DoInterrupt stops whichever sub-ability was
 * fetched.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class OdinGungnirAbility : Ability
{
	#region Attributes ###

	private Ability sendRaven;
	private Ability throwSpear;

	#endregion ###

	#region State ###

	private enum State
	{
		Start,
		ThrowSpear,
		Finished
	}

	#endregion ###

	#region Constructors ###

	public OdinGungnirAbility()
	{
	}

	#endregion ###

	#region Getters/Setters ###

	public OdinGungnirAbilityDesc Desc
	{
		get { return base.Desc as OdinGungnirAbilityDesc; }
	}

	#endregion ###

	#region Methods ###

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}
		return UnitExistsMatchArea(Desc.GridMin, Desc.GridMax);
	}

	private readonly List<Unit> units = new List<Unit>(); // local collection of units to avoid excess allocations

	protected override void DoCast()
	{
		GetUnitsMatchArea(units, Desc.GridMin, Desc.GridMax);
		// Integer Random.Range excludes its upper bound, so the index stays below units.Count.
		Args.Grid = units[Random.Range(0, units.Count)].Grid;
		base.DoCast();
	}

	protected override void DoAction()
	{
		base.DoAction();
		StartPausableCoroutine(Action());
	}

	IEnumerator Action()
	{
		if (Args.State == (int) State.Start)
		{
			Args.State = (int) State.ThrowSpear;
			Args.Position = Stage.Instance.Field.ToWorld(Args.Grid);
			sendRaven = Unit.GetComponent<OdinSendRavenAbility>();
			var args = new AbilityArgs {Index = 0, Position = Args.Position};
			sendRaven.Cast(args);

			while (!sendRaven.FinishedCast)
			{
				yield return null;
			}
		}

		if (Args.State == (int) State.ThrowSpear)
		{
			throwSpear = Unit.GetComponent<OdinThrowSpearAbility>();
			throwSpear.Cast(new AbilityArgs {Position = Args.Position, Grid = Args.Grid});
			while (!throwSpear.FinishedAction)
			{
				yield return null;
			}
			// State becomes Finished once the spear's action ends, before waiting for its cast to
			// complete.
			Args.State = (int) State.Finished;

			while (!throwSpear.FinishedCast)
			{
				yield return null;
			}
		}
		OnFinishedAction();
	}

	protected override void DoInterrupt()
	{
		if (sendRaven) sendRaven.Interrupt();
		if (throwSpear) throwSpear.Interrupt();
		base.DoInterrupt();
	}

	#endregion ###
}
