/*
 * Runs a boss as a one-way chain of states, each waiting for one condition before changing which
 * abilities are active: an ability having been used, a health threshold, or a move finishing.
 * Start keeps references to every ability and removes all non-Slave ones, so each state adds what
 * it needs. No state returns to an earlier one, and FinalPhase does nothing more. Food drops run
 * alongside on their own coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThorAI : AI {

	#region    Sub-Classes
	private enum AIState {
		Init,
		Appearance,
		InitialShowOff,
		SummonRaid,
		PrepareSummonGoats,
		SummonBothGoats,
		MidPhase,
		HardEnrage,
		EnrageLightning,
		FinalPhase
	}
	#endregion

	#region    Private
	private const string AppearanceTag 					= "Appearance";
	private const string RaidCloseTag 					= "RaidClose";
	private const string RaidMidTag 					= "RaidMid";
	private const string RaidFarTag 					= "RaidFar";
	private const string SummonGoatTag 					= "SummonGoat";
	private const string SummonVikingsTag1 				= "SummonVikings1";
	private const string SummonVikingsTag2 				= "SummonVikings2";
	private const string SwapLaneTag 					= "SwapLane";
	private const string SummonBothGoatsTag 			= "SummonBothGoats";
	private const string MoveToPointTag 				= "MoveToPoint";
	private const string LightningMassTag 				= "LightningMass";
	private const string HammerThrowTag 				= "ThrowWrapper";
	private const string EnrageTag 						= "Enrage";

	/// <summary>
	/// At 0.8 health or less the boss walks to the centre and summons both goats; at 0.4 or less it
	/// enrages.
	/// </summary>
	private const float SummonGoatsTriggerPercent = 0.8f;
	private const float EnrageHealthPercent = 0.4f;
    /// <summary>
    /// First drop 25 seconds in, then one every 35 seconds while the unit lives.
    /// </summary>
    private const float InitialFoodDropDelay    = 25.0f;
    private const float FoodDropInterval        = 35.0f;
    
	private int 						foodDropIndex = 0;
	private ThorAI.AIState state = AIState.Init;
	private bool isCentered;

	private Ability						raidMid;
	private Ability						raidClose;
	private Ability						appearance;
	private Ability						summonVikings1;
	private Ability						summonVikings2;
	private Ability						summonGoat;
	private Ability						summonBothGoats;
	private Ability						moveToPoint;
	private Ability						swapLane;
	private Ability						lightningMass;
	private Ability						hammerThrow;
	private Ability						enrage;

    /// <summary>
    /// Bands from highest to lowest health, stepped one per Advance call. At 0.5 health the index
    /// goes to 1 (0.5 &lt;= 0.8), then to 2 (0.5 &lt;= 0.6), and stops since 0.5 &gt; 0.4, so each
    /// drop spawns 12.
    /// </summary>
    private List<BossFoodDrop> foodDropPoints = new List<BossFoodDrop>() {
        new BossFoodDrop    { HealthPercent = 1f, Amount = 8 },
        new BossFoodDrop    { HealthPercent = 0.8f, Amount = 10 },
        new BossFoodDrop    { HealthPercent = 0.6f, Amount = 12},
        new BossFoodDrop    { HealthPercent = 0.4f, Amount = 20 }
    };
	#endregion

	#region    Constructor
	public ThorAI () {
	}
	#endregion

	#region    Public
	#endregion

	#region    Private
	private ThorAI.AIState State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}

	protected Viking unit {
		get {
			return (Viking)Unit;
		}
	}

	protected override void Start () {
		raidClose = GetAbility(RaidCloseTag);
		raidMid = GetAbility(RaidMidTag);
		appearance = GetAbility(AppearanceTag);
		summonVikings1 = GetAbility(SummonVikingsTag1);
		summonVikings2 = GetAbility(SummonVikingsTag2);
		summonGoat = GetAbility(SummonGoatTag);
		summonBothGoats = GetAbility(SummonBothGoatsTag);
		moveToPoint = GetAbility(MoveToPointTag);
		swapLane = GetAbility(SwapLaneTag);
		lightningMass = GetAbility(LightningMassTag);
		hammerThrow = GetAbility(HammerThrowTag);
		enrage = GetAbility(EnrageTag);
		// Iterates a copy because RemoveAbility changes abilities; Slave-priority abilities stay.
		List<Ability> abs = new List<Ability>(abilities);
		for (int x = 0; x < abs.Count; x++) {
			Ability ab = abs[x];
			if (ab.Desc.Priority != AbilityPriority.Slave) {
				RemoveAbility(ab);
			}
		}
        StartPausableCoroutine(FoodDropLoop());
		base.Start();
	}

	protected override void Advance() {
        if (foodDropIndex < foodDropPoints.Count - 1 && unit.HealthPercent <= foodDropPoints[foodDropIndex + 1].HealthPercent) {
            foodDropIndex++;
        }

		switch (state) {
			case AIState.Init: {
				AddAbility(appearance);
				State = AIState.Appearance;
				break;
			}
			case AIState.Appearance: {
				if (appearance.Used) {
					RemoveAbility(appearance);
					AddAbility(lightningMass);
					State = AIState.InitialShowOff;
				}
				break;
			}
			case AIState.InitialShowOff: {
				if (lightningMass.Used) {
					RemoveAbility(lightningMass);
					AddAbility(swapLane);
					AddAbility(summonGoat);
					AddAbility(summonVikings1);
					AddAbility(raidMid);
					AddAbility(raidClose);
					State = AIState.SummonRaid;
				}
				break;
			}
			case AIState.SummonRaid: {
				if (Unit.HealthPercent <= SummonGoatsTriggerPercent) {
					RemoveAbility(summonVikings1);
					RemoveAbility(summonGoat);
					RemoveAbility(swapLane);
					RemoveAbility(lightningMass);
					isCentered = false;
					// moveToPoint is cast directly, without being added, to walk the boss to grid
					// (8, 3); raidMid and raidClose stay active for the rest of the fight.
					moveToPoint.Cast(new AbilityArgs() { Grid = new Grid(8, 3) });
					State = AIState.PrepareSummonGoats;
				}
				break;
			}
			case AIState.PrepareSummonGoats: {
				// isCentered makes lightningMass be added only once, on the first step after the
				// move ends, and gates the Used check below.
				if (!isCentered && moveToPoint.FinishedCast) {
					isCentered = true;
					AddAbility(lightningMass);
				}
				if (isCentered && lightningMass.Used) {
					Unit.SetHeadTextureOffset(Unit.DamagedTextureOffset);
					RemoveAbility(lightningMass);
					AddAbility(summonBothGoats);
					State = AIState.SummonBothGoats;
				}
				break;
			}
			case AIState.SummonBothGoats: {
				if (summonBothGoats.Used) {
					// summonBothGoats is not removed, so it stays active alongside summonVikings2
					// in the mid phase.
					AddAbility(summonVikings2);
					State = AIState.MidPhase;
				}
				break;
			}
			case AIState.MidPhase: {
				if (Unit.HealthPercent <= EnrageHealthPercent) {
					Unit.SetHeadTextureOffset(Unit.HeavyDamagedTextureOffset);
					AddAbility(enrage);
					State = AIState.HardEnrage;
				}
				break;
			}
			case AIState.HardEnrage: {
				if (enrage.Used) {
					RemoveAbility(enrage);
					AddAbility(lightningMass);
					// lightningMass.Used was already set by its earlier uses; Clear runs before
					// EnrageLightning tests Used again. lightningMass stays active next to
					// hammerThrow in the final phase.
					lightningMass.Clear();
					State = AIState.EnrageLightning;
				}
				break;
			}
			case AIState.EnrageLightning: {
				if (lightningMass.Used) {
					AddAbility(hammerThrow);
					State = AIState.FinalPhase;
				}
				break;
			}
			case AIState.FinalPhase: {
				break;
			}
		}
		base.Advance();
	}

    private IEnumerator FoodDropLoop() {
        yield return new WaitForSeconds(InitialFoodDropDelay);

        // The loop ends once the unit is dead; each drop runs in its own coroutine.
        while (!Unit.Dead) {
            StartPausableCoroutine(DoSpawnFood(foodDropPoints[foodDropIndex].Amount, 0.2f));
            yield return new WaitForSeconds(FoodDropInterval);
        }
    }

    private IEnumerator DoSpawnFood(int count, float delay) {
        // x is 2 to 8 and y is 1 to 5, because the int Random.Range excludes its maximum; the
        // whole drop lands on one cell.
        Grid spawnGrid = new Grid(Random.Range(2, 9), Random.Range(1, 6));
        
        for (int i = 0; i < count; i++) {
            PickableService.Instance.AddPickable(spawnGrid, Constants.Instance.PickableFood);
            yield return new WaitForSeconds(delay);
        }
    }
	#endregion
}
