/*
 * Switches a troll between a ground form and an air form depending on whether the air attack
 * currently has a valid target. Advance only watches that check. The switch itself runs in a
 * coroutine that locks the unit, swaps which attack is active and plays the transition clip. The
 * Transition state stops Advance from starting a second switch meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrollAirLindwormAI : TrollAI {

	#region    Sub-Classes
	private enum AIState {
		Ground,
		Air,
		Transition
	}
	#endregion

	#region    Public
	public AnimationClip				ToAir;
	public AnimationClip				ToGround;
	public AnimationClip				AirIdle;
	public AnimationClip				GroundIdle;
	public string 					GroundAttackTag;
	public string 					AirAttackTag;
	#endregion

	#region    Constructor
	public TrollAirLindwormAI () {
	}
	#endregion

	#region    Private
	private PausableAnimation 		animation;
	private Ability 						groundAttack;
	private Ability 						airAttack;
	private TrollAirLindwormAI.AIState state = AIState.Ground;

	protected override void Start () {
		base.Start();
		animation = GetComponentInChildren<PausableAnimation>();
		groundAttack = GetAbility(GroundAttackTag);
		airAttack = GetAbility(AirAttackTag);
		// Starts on the ground with only the ground attack active; airAttack is still tested with
		// IsValid while removed.
		RemoveAbility(airAttack);
	}

	protected override void Advance () {
		switch (state) {
			case AIState.Air: {
				if (!airAttack.IsValid()) {
					StartPausableCoroutine(SwitchState(AIState.Ground));
				}
				break;
			}
			case AIState.Ground: {
				if (airAttack.IsValid()) {
					StartPausableCoroutine(SwitchState(AIState.Air));
				}
				break;
			}
			case AIState.Transition: {
				break;
			}
		}
		base.Advance();
	}

	private IEnumerator SwitchState (AIState toState) {
		// Set at once, so later Advance calls fall into the empty Transition case while the switch
		// runs.
		state = AIState.Transition;
		while (Unit.Locked || Unit.Stunned) {
			yield return null;
		}
		Ability disableAbility = toState == AIState.Air ? groundAttack : airAttack;
		Ability enableAbility = toState == AIState.Air ? airAttack : groundAttack;
		AnimationClip transition = toState == AIState.Air ? ToAir : ToGround;
		AnimationClip idle = toState == AIState.Air ? AirIdle : GroundIdle;
		Unit.Lock();
		RemoveAbility(disableAbility);
		animation.Play(transition);
		// Waits the clip's full length, then sets the new idle clip before the other attack is
		// added and the unit unlocked.
		yield return WaitForSeconds(transition.length);
		animation.GetComponent<PausableAnimation>().Idle = idle;
		AddAbility(enableAbility);
		Unit.UnLock();
		state = toState;
	}
	#endregion
}
