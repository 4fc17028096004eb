using System.Collections;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MoveToPointAbility : Ability
{
	// Properties
	// Attributes
	private const float changeFacingThreshold = 0.1f;

	// Temporary hack to use with fenrir footsteps, remove along with the event as soon as we are
	// able to come up with an efficient unit control subsystem.
	public static event Action<MoveToPointAbility> MoveToPointStartedEvent;
	public static event Action<MoveToPointAbility> MoveToPointEndedEvent;

	// Constructors
	public MoveToPointAbility() {}
	// Getters/Setters
	public MoveToPointAbilityDesc Desc { get { return base.Desc as MoveToPointAbilityDesc; } }
	// Methods

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args)) return false;
		return Unit is Troll ? !Stage.Instance.Registry.IsReserved(args.Grid, Unit.Desc) : true;
	}

	protected override void DoAction()
	{
		// Trolls reserve the destination grid even when UsePosition supplies the real end point.
		if (Unit is Troll) Stage.Instance.Registry.Reserve(Args.Grid, Unit as Troll);
		StartPausableCoroutine(Action());
	}

	IEnumerator Action()
	{
		// The started and ended events bracket the move; the ended event fires after
		// OnFinishedAction.
		if (MoveToPointStartedEvent != null)
		{
			MoveToPointStartedEvent(this);
		}

		var fromPoint = Unit.Position;
		var toPoint = Args.UsePosition ? Args.Position : Stage.Instance.Field.ToWorld(Args.Grid);
		// Duration at the starting speed, e.g. distance 6 at speed 2 with factor 1.5 takes 2 s.
		// Negative speed factors count as 0.
		var moveTime = (toPoint - fromPoint).magnitude / (Unit.Speed*Mathf.Max(0, Unit.SpeedFactor));

		// Change unit facing to help show player the direction to whom the unit is going
		// Only do this if there is a significant change on the X coordinate, to avoid preventing the
		// default facing horizontal for units which have a default vertical.
		if (Mathf.Abs(fromPoint.x - toPoint.x) > changeFacingThreshold)
		{
			Facing moveFacing;
			if (fromPoint.x < toPoint.x)
				moveFacing = Facing.Right;
			else
				moveFacing = Facing.Left;

			Unit.Facing = moveFacing;
		}

		float time = 0;
		var initSpeed = Unit.Speed * Mathf.Max(0, Unit.SpeedFactor);
		while (time < moveTime)
		{	
			var t = time / moveTime;
			Unit.Position = Vector2.Lerp(fromPoint, toPoint, t);
			Visual.DoAction(this);
			// Progress scales with current speed over initial speed, so speed changes during the
			// move shorten or lengthen the trip without changing the path.
			time += deltaTime * Unit.Speed / initSpeed;
			yield return null;
		}
		// Snap to the exact end point, since the loop stops before t reaches 1.
		Unit.Position = toPoint;
		Unit.Position = toPoint;

		// Reset unit facing to default
		Unit.RestoreStandFacing();

		OnFinishedAction();

		if (MoveToPointEndedEvent != null)
		{
			MoveToPointEndedEvent(this);
		}
	}
}
