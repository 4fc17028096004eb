/*
 * Runs a goat through a short fixed sequence: an entrance, one raid, then a main phase of
 * knockback and patrol. On difficulties above 0 it enrages at a third of its health, then brings
 * back knockback and patrol alongside the rage raid. Each state waits on one condition before
 * changing the active abilities, and the last state does nothing more.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThorGoatAI : AI {

	#region    Sub-Classes
	private enum AIState {
		Init,
		Appearance,
		IntroRaid,
		MainPhase,
		HardEnrage,
		Rage
	}
	#endregion

	#region    Public
	#endregion

	#region    Constructor
	public ThorGoatAI () {
	}
	#endregion

	#region    Private
	private const string AppearanceTag 					= "Appearance";
	private const string KnockbackVikingTag 			= "Knockback";
	private const string RaidTag 						= "Raid";
	private const string RaidRageTag 					= "RaidRage";
	private const string PatrolTag 						= "Patrol";
	private const string EnrageTag 						= "Enrage";

	private const float HealthPercentEnrage 			= 0.33f;

	/// <summary>
	/// Starts at Init, the enum's default value.
	/// </summary>
	private ThorGoatAI.AIState state;
	private Ability appearance;
	private Ability knockback;
	private Ability raid;
	private Ability raidRage;
	private Ability patrol;
	private Ability enrage;

	private ThorGoatAI.AIState State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}

	/// <summary>
	/// Hides the base Unit with the same object cast to Viking; the cast throws if the unit is not
	/// a Viking.
	/// </summary>
	public Viking Unit {
		get {
			return (Viking)base.Unit;
		}
	}

	protected override void Start() {
		appearance = GetAbility(AppearanceTag);
		knockback = GetAbility(KnockbackVikingTag);
		raid = GetAbility(RaidTag);
		raidRage = GetAbility(RaidRageTag);
		patrol = GetAbility(PatrolTag);
		enrage = GetAbility(EnrageTag);
		List<Ability> abs = new List<Ability>(abilities);
		foreach (Ability ab in abs) {
			if (ab.Desc.Priority != AbilityPriority.Slave) {
				RemoveAbility(ab);
			}
		}
		base.Start();
	}

	protected override void Advance() {
		switch (state) {
			case AIState.Init: {
				AddAbility(appearance);
				State = AIState.Appearance;
				break;
			}
			case AIState.Appearance: {
				if (appearance.Used) {
					RemoveAbility(appearance);
					AddAbility(raid);
					State = AIState.IntroRaid;
				}
				break;
			}
			case AIState.IntroRaid: {
				// raid stays active through the main phase and is only removed at enrage.
				if (raid.Used) {
					AddAbility(knockback);
					AddAbility(patrol);
					State = AIState.MainPhase;
				}
				break;
			}
			case AIState.MainPhase: {
				// On difficulty 0 the goat stays in MainPhase for the rest of its life.
				if (Stage.Instance.Difficulty > 0 && Unit.HealthPercent <= HealthPercentEnrage) {
					RemoveAbility(knockback);
					RemoveAbility(patrol);
					RemoveAbility(raid);
					AddAbility(enrage);
					State = AIState.HardEnrage;
				}
				break;
			}
			case AIState.HardEnrage: {
				// enrage is not removed, so it stays active with the rage abilities.
				if (enrage.Used) {
					AddAbility(knockback);
					AddAbility(patrol);
					AddAbility(raidRage);
					State = AIState.Rage;
				}
				break;
			}
			case AIState.Rage: {
				break;
			}
		}
		base.Advance();
	}
	#endregion
}
