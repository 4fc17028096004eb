/*
 * Teleports a unit. IsValid rejects a troll whose target grid is reserved, and DoAction reserves
 * that grid for trolls and parks the unit at grid x 20 of the target row. DoFinish places it at
 * Args.Position when UsePosition is set, else at the target grid's world point.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class MoveTeleportationAbility : Ability
{
	// Properties
	// Attributes
	// Constructors
	public MoveTeleportationAbility() {}
	// Getters/Setters
	public MoveTeleportationAbilityDesc Desc { get { return base.Desc as MoveTeleportationAbilityDesc; } }
	// Methods

	public override bool IsValid(AbilityArgs args)
	{
		return Unit is Troll ? !Stage.Instance.Registry.IsReserved(args.Grid, Unit.Desc) : true;
	}

	protected override void DoCast()
	{
		base.DoCast();
	}

	protected override void DoAction()
	{
		base.DoAction();
		if (Unit is Troll) Stage.Instance.Registry.Reserve(Args.Grid, Unit as Troll);
		Unit.Position = Stage.Instance.Field.ToWorld(new Grid(20, Args.Grid.y));
	}

	protected override void DoFinish()
	{
		var end = Args.UsePosition ? Args.Position : Stage.Instance.Field.ToWorld(Args.Grid);
		Unit.Position = end;
		Unit.Position = end;
		base.DoFinish();
	}
}
