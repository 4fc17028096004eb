/*
 * Applies ice and freeze around a target point. Units within IceRadius get OnIce. Units within
 * FreezeRadius that were not iced get OnFreeze, so no unit receives both.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class OdinFreezeAbility : Ability
{
	private const float UnitTargetRadius = 0.45f; // how wide are units

	#region Attributes ###

	#endregion ###

	#region Constructors ###

	public OdinFreezeAbility()
	{
	}

	#endregion ###

	#region Getters/Setters ###

	public OdinFreezeAbilityDesc Desc
	{
		get { return base.Desc as OdinFreezeAbilityDesc; }
	}

	#endregion ###

	#region Methods ###

	public override bool IsValid(AbilityArgs args)
	{
		return true;
	}

	private List<Unit> GetTargets(AbilityArgs args, float radius)
	{
		var toWorld = Stage.Instance.Field.ToWorld(args.Grid);
		// The circle centre takes x from Args.Position but y from the target grid's row.
		var position = new Vector2(args.Position.x, toWorld.y);
		return GetUnitsMatchCircle(position, radius + UnitTargetRadius);
	}

	protected override void DoAction()
	{
		base.DoAction();
		var iceTargets = GetTargets(Args, Desc.IceRadius);
		for (int i = 0; i < iceTargets.Count; i++)
		{
			var unit = iceTargets[i];
			unit.OnIce(Desc.IceDuration, Desc.FreezeDuration);
		}
		var targets = GetTargets(Args, Desc.FreezeRadius);
		// Iced units are removed so the freeze pass skips them.
		targets.RemoveAll(unit => iceTargets.Contains(unit));
		for (int i = 0; i < targets.Count; i++)
		{
			var unit = targets[i];
			unit.OnFreeze(Desc.FreezeDuration);
		}
	}

	#endregion ###
}
