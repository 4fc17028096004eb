/*
 * Walks a unit along its facing and sidesteps blockers. Each DoAction either advances the unit by
 * Speed times deltaTime or, when the next grid cell within DistanceToObstacle is a Loki tile or a
 * boulder (unless IgnoreObstacles), stores a detour point and waits. Once delay seconds of stage
 * time have passed, the next DoAction casts MoveToPointAbility to that point.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MoveAheadAbility : Ability
{
	// Properties
	// Attributes
	const float delay = 1;
	private bool obstacle;
	private float startTime;
	private Vector2 position;
		
	// Constructors
	public MoveAheadAbility() {}
	// Getters/Setters
	public MoveAheadAbilityDesc Desc { get { return base.Desc as MoveAheadAbilityDesc; } }
	// Methods

	public override bool IsValid(AbilityArgs args)
	{
		return true;
	}

	protected override void DoAction()
	{
		if (obstacle)
		{
			if (Stage.Instance.Time > startTime + delay)
			{
				obstacle = false;
				var ability = Unit.GetComponent<MoveToPointAbility>();
				Unit.AI.Cast(ability, new AbilityArgs() { UsePosition = true, Position = position });
			}
		}
		else
		{
			var facing = Unit.GetAbilityFacing(Desc.Direction);
			Grid newGrid;
			if (facing == Facing.Left) newGrid = new Grid(Unit.Grid.x - 1, Unit.Grid.y);
			else newGrid = new Grid(Unit.Grid.x + 1, Unit.Grid.y);
			var sqrDistance = (Unit.Position - Stage.Instance.Field.ToWorld(newGrid)).sqrMagnitude;
			var tile = Stage.Instance.Registry.GetTile(newGrid);
			if (Unit.Vertical == Vertical.Ground &&
				Stage.Instance.Field.Contains(Unit.Grid) &&
				Stage.Instance.Field.Contains(newGrid) && 
				((!Unit.Desc.IgnoreObstacles && tile.Property == TileProperty.Boulder) || tile.Property == TileProperty.Loki) &&
				sqrDistance < Desc.DistanceToObstacle * Desc.DistanceToObstacle)
			{
				obstacle = true;
				startTime = Stage.Instance.Time;
				position = Unit.Position;
				// The detour point is one world unit ahead and one row over. Row 0 goes to row 1,
				// the top row goes to the row below it, and middle rows pick up or down at random.
				position.x += facing == Facing.Right ? 1 : -1;
				if (Unit.Grid.y == 0)
				{
					var y = Stage.Instance.Field.ToWorld(new Grid(0, 1)).y;
					position.y = y;
				}
				else if (Unit.Grid.y == Stage.Instance.Field.Size.y - 1)
				{
					var y = Stage.Instance.Field.ToWorld(new Grid(0, Stage.Instance.Field.Size.y - 2)).y;
					position.y = y;
				}
				else
				{
					var direction = Random.value > 0.5f ? 1 : -1;
					var y = Stage.Instance.Field.ToWorld(new Grid(0, Unit.Grid.y + direction)).y;
					position.y = y;
				}
				return;
			}
			Unit.Facing = facing;
			Unit.Position += (facing == Facing.Left ? -Vector2.right : Vector2.right) * Unit.Speed * deltaTime;
			base.DoAction();
		}
	}
}
