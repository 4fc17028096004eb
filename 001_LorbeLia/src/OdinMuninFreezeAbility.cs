/*
 * Odin's freeze attack, run as a two-step sequence on a random unit in the GridMin–GridMax area.
 * DoCast takes that unit's grid. The Action coroutine sends a raven with Index 1 to its world
 * point and waits until that cast finishes, then casts OdinFreezeAbility with the same position
 * and grid. Each step runs only while Args.State matches it, and DoInterrupt forwards to whichever
 * sub-ability was fetched.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class OdinMuninFreezeAbility : Ability
{
	#region Attributes ###

	private Ability sendRaven;
	private Ability freeze;

	#endregion ###

	#region State ###

	private enum State
	{
		Start,
		Freeze,
		Finished
	}

	#endregion ###

	#region Constructors ###

	public OdinMuninFreezeAbility()
	{
	}

	#endregion ###

	#region Getters/Setters ###

	public OdinMuninFreezeAbilityDesc Desc
	{
		get { return base.Desc as OdinMuninFreezeAbilityDesc; }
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
			Args.State = (int) State.Freeze;
			Args.Position = Stage.Instance.Field.ToWorld(Args.Grid);
			sendRaven = Unit.GetComponent<OdinSendRavenAbility>();
			var args = new AbilityArgs {Index = 1, Position = Args.Position}; // Munin
			sendRaven.Cast(args);

			while (!sendRaven.FinishedCast)
			{
				yield return null;
			}
		}

		if (Args.State == (int) State.Freeze)
		{
			freeze = Unit.GetComponent<OdinFreezeAbility>();
			freeze.Cast(new AbilityArgs {Position = Args.Position, Grid = Args.Grid});
			while (!freeze.FinishedAction)
			{
				yield return null;
			}
			// Finished is set as soon as the freeze action ends, while its cast may still be
			// running.
			Args.State = (int) State.Finished;
			while (!freeze.FinishedCast)
			{
				yield return null;
			}
		}
		OnFinishedAction();
	}

	protected override void DoInterrupt()
	{
		if (sendRaven) sendRaven.Interrupt();
		if (freeze) freeze.Interrupt();
		base.DoInterrupt();
	}

	#endregion ###
}
