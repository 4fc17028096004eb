/*
 * Runs a goat that charges in faster than normal and drops back to normal speed once its headbutt
 * is valid. After using the headbutt it switches from moving ahead to moving back and is destroyed
 * once past the field's maximum x.
 */
using UnityEngine;

public class ThorRaidGoatAI : AI {

	#region    Public
	#endregion

	#region    Constructor
	public ThorRaidGoatAI () {
	}
	#endregion

	#region    Private
	private const string RaidTag 						= "Headbutt";
	private const string MoveAheadTag 					= "MoveAhead";
	private const string MoveBackTag 					= "MoveBack";

	private const float 				speedUp = 1f;
	private Ability 						attack;
	private Ability 						moveAhead;
	private Ability 						moveBack;
	private bool 						despawn;
	private bool 						speededDown;

	public Viking Unit {
		get {
			return (Viking)base.Unit;
		}
	}

	protected override void Start () {
		attack = GetAbility(RaidTag);
		moveAhead = GetAbility(MoveAheadTag);
		moveBack = GetAbility(MoveBackTag);
		Unit.SpeedFactor += speedUp;
		RemoveAbility(moveBack);
		base.Start();
	}

	protected override void Advance() {
		// speededDown makes the speed-up come off exactly once, restoring the SpeedFactor the unit
		// had before Start.
		if (attack.IsValid() && !speededDown) {
			speededDown = true;
			Unit.SpeedFactor -= speedUp;
		}
		if (attack.Used) {
			RemoveAbility(attack);
			RemoveAbility(moveAhead);
			AddAbility(moveBack);
			despawn = true;
		}
		if (despawn) {			
			if (Transform.position.x > Stage.Instance.Field.MaxPosition.x) {
				Stage.Instance.DestroyUnit(Unit, true);
			}
		}
		base.Advance();
	}
	#endregion
}
