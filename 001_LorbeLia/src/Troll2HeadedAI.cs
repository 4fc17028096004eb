/*
 * Slows a troll while its attack is on cooldown and restores its speed once the attack is ready
 * again.
 */
using UnityEngine;

public class Troll2HeadedAI : TrollAI {

	#region    Sub-Classes
	private enum AIState {
		Normal,
		Tired
	}
	#endregion

	#region    Public
	public float							SlowDownFactor;
	#endregion

	#region    Private
	private const string AttackTag 						= "Attack";
	
	private Ability 						attack;
	private Troll2HeadedAI.AIState state = AIState.Normal;

	protected override void Start() {
		attack = GetAbility(AttackTag);
		base.Start();
	}

	public override void PausableUpdate () {
		// Each subtraction is paired with one addition, so SpeedFactor returns to its start; with
		// SlowDownFactor 0.5, a factor of 1 drops to 0.5 and back.
		switch (state) {
			case AIState.Normal: {
				if (!attack.IsReady) {
					Unit.SpeedFactor -= SlowDownFactor;
					state = AIState.Tired;
				}
				break;
			}
			case AIState.Tired: {
				if (attack.IsReady) {
					Unit.SpeedFactor += SlowDownFactor;
					state = AIState.Normal;
				}
				break;
			}
		}
		base.PausableUpdate();
	}
	#endregion
}
