using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a newly appeared unit to its idle cell with a move ability, then takes itself off the AI.
/// </summary>
public class AppearanceAbility : Ability
{
	public new AppearanceAbilityDesc Desc
	{
		get
		{
			return base.Desc as AppearanceAbilityDesc;
		}
	}

	// Always valid to summon
	public override bool IsValid(AbilityArgs args)
	{
		// Skips the field check in the base, since the unit may start outside the field.
		return true;
	}

	protected override void DoAction()
	{
		StartPausableCoroutine(Action());
	}

	IEnumerator Action()
	{
		// Set initial position - current grid x, idle grid y
		this.Unit.Position = Stage.Instance.Field.ToWorld(new Grid(this.Unit.Grid.x, Desc.IdleGrid.y));

		// Set final position - idle grid
		Ability move = null;

		if (Desc.Teleportation)
		{
			move = this.Unit.GetComponent<MoveTeleportationAbility>();
		}
		else
		{
			move = this.Unit.GetComponent<MoveToPointAbility>();
		}

		// Needs the matching move component on the unit; without one, move is null and this call
		// throws.
		move.Cast(new AbilityArgs {Grid = Desc.IdleGrid});

		while (!move.FinishedCast)
		{
			yield return null;
		}

        OnFinishedAction();

		// Removed from the AI so the appearance runs only once.
		this.Unit.AI.RemoveAbility(this);
	}
}
