/*
 * Sends a heal from Loki's tile to a damaged troll or to a given target. IsValid waits out
 * TrollHealingInterval since the last troll heal. DoCast picks a random damaged troll when no
 * target was given. The Action coroutine then chases the target and heals it on arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class LokiAbility : Ability
{
	// Properties
	// Attributes
	private Vector2 startPosition;
	private float lastHealing;
	// Constructors
	public LokiAbility() {}
	// Getters/Setters
	public LokiAbilityDesc Desc { get { return base.Desc as LokiAbilityDesc; } }
	// Methods
	private void Start()
	{
		var startGrid = new Grid(1, -1);
		var tile = Stage.Instance.Registry.GetLoki();
		if (tile != null) startGrid = tile.Grid;
		startPosition = Stage.Instance.Field.ToWorld(startGrid);
	}

	public override bool IsValid(AbilityArgs args)
	{
		var valid = false;
		if (Stage.Instance.Time > lastHealing + Desc.TrollHealingInterval)
		{
			valid = GetTarget();
		}
		return valid;
	}

	private Unit GetTarget()
	{
		Unit target = null;
		var trolls = Stage.Instance.Registry.GetEntities<Troll>();
		// Trolls at full health are dropped, so only damaged ones can be picked.
		trolls.RemoveAll(troll => Mathf.Approximately(troll.HealthPercent, 1));
		if (trolls.Count > 0)
		{
			target = trolls[Random.Range(0, trolls.Count)];
		}
		return target;
	}

	protected override void DoCast()
	{
		if (!Args.Target)
		{
			Args.Target = GetTarget();
			if (Args.Target is Troll)
			{
				lastHealing = Stage.Instance.Time;
			}
		}
		base.DoCast();
	}

	protected override void DoAction()
	{
		Args.Position = startPosition;
		base.DoAction();
		StartPausableCoroutine(Action());
	}

	IEnumerator Action()
	{
		var endPosition = Args.Target.Position;
		// The dot product stays positive until Args.Position passes the target along the
		// start-to-target direction, so overshooting also ends the loop.
		while (Vector2.Dot(endPosition - Args.Position, endPosition - startPosition) > 0)
		{
			if (Args.Target) endPosition = Args.Target.Position;
			Args.Position += (endPosition - Args.Position).normalized * Desc.Speed * deltaTime;
			// Args.Float is the remaining fraction of the path, e.g. 4 units left of a 10-unit
			// path gives 0.4.
			Args.Float = (endPosition - Args.Position).magnitude / (endPosition - startPosition).magnitude;
			yield return null;
		}
		if (Args.Target)
		{
			int healing = 0;
			if (Args.Target is Troll) healing = Desc.TrollHealing;
			else healing = Args.Int;
			// A negative healing value means heal to full: with 30 of 100 hit points the amount is
			// 70.
			var amount = (healing >= 0 ? healing : Args.Target.MaxHitPoints - Args.Target.HitPoints);
			Args.Target.Heal(amount, true);
		}
		OnFinishedAction();
	}
}
