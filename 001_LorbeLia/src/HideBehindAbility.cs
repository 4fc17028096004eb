/*
 * Hides the caster beside a same-side unit whose descriptor is Desc.Unit, called a wall here. The
 * action picks the nearest suitable wall and casts the unit's MoveToPointAbility to the tile next
 * to it opposite the caster's facing, then signals the action done once that move finishes.
 * DoAction skips the base effects, so no action sound or visual plays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HideBehindAbility : Ability
{
	public new HideBehindAbilityDesc Desc
	{
		get
		{
			return base.Desc as HideBehindAbilityDesc;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}

		var walls = Stage.Instance.Registry.GetUnits(this.Unit.Side).FindAll(unit => unit.Desc == Desc.Unit);
        if (walls.Count == 0)
		{
			return false;
		}

		var availableLanesNum = 0;
        if (walls.Exists(a => a.Grid.y == this.Unit.Grid.y))
		{
			availableLanesNum++;
		}
		if (walls.Exists(b => b.Grid.y == this.Unit.Grid.y - 1))
		{
			availableLanesNum++;
		}

		// Valid when neither the caster's lane nor the lane below holds a wall, or exactly one
		// does and more than one wall exists. Example: a lone wall in the caster's lane gives one
		// lane but only one wall, so the cast is invalid.
		return availableLanesNum == 0 || (availableLanesNum == 1 && walls.Count > 1);
	}

	protected override void DoAction()
	{
		StartPausableCoroutine(Action());
	}

	IEnumerator Action()
	{
		var moveToPoint = this.Unit.GetComponent<MoveToPointAbility>();

		var walls = Stage.Instance.Registry.GetUnits(this.Unit.Side).FindAll(unit => unit.Desc == Desc.Unit);
		// Sorted by lane, highest y first.
		walls.Sort((a, b) => (int) Mathf.Sign(b.Grid.y - a.Grid.y));
		var chunks = new List<Unit>();
		// Keeps the upper wall of each pair in neighbouring lanes, e.g. walls at y 3, 2 and 0 give
		// only the y 3 wall; with no such pair every wall is a candidate.
		for (var i = 0; i < walls.Count - 1; i++)
		{
			if (walls[i].Grid.y - walls[i + 1].Grid.y == 1)
			{
				chunks.Add(walls[i]);
			}
		}

		if (chunks.Count == 0)
		{
			chunks = walls;
		}

		var wallGrid = new Grid();
		var minDist = float.MaxValue;
		for (var i = 0; i < chunks.Count; i++)
		{
			var wall = chunks[i];
			var dist = (wall.Position - this.Unit.Position).sqrMagnitude;
			if (dist < minDist)
			{
				minDist = dist;
				wallGrid = wall.Grid;
			}
		}

        var targetGrid = new Grid(wallGrid.x + (this.Unit.Facing == Facing.Right ? -1 : 1), wallGrid.y);

        moveToPoint.Cast(new AbilityArgs { Grid = targetGrid});

		while (!moveToPoint.FinishedCast)
		{
			yield return null;
		}

		OnFinishedAction();
	}
}
