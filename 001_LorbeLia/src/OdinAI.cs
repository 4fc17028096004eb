/*
 * Drives a boss through a fixed series of phases by adding abilities to its active set, and
 * removing them, as its health falls. Start looks up every ability by tag, then strips all
 * non-Slave ones, so each phase rebuilds its set from the stored references. Advance runs each
 * step and switches on the state field. Scripted stretches (intro, phase transitions, the timeout
 * ending) are handed to pausable coroutines that set State themselves. Hiding and lane swaps are
 * short detour states that return to the phase saved in lastState, while a separate coroutine
 * drops food sized by the current health band.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OdinAI : AI {

	#region    Sub-Classes
	/// <summary>
	/// Pre states add a phase's abilities once and move straight on. Intro and the Transition
	/// states do nothing while their coroutine runs. HideBehind and SwapLane wait for a cast to
	/// end, and Fail stops all phase logic.
	/// </summary>
	private enum AIState {
		Init, 
		Intro,
		PrePhase1,
		Phase1,
		TransitionToPhase2,
		PrePhase2,
		Phase2,
		TransitionToPhase3,
		PrePhase3,
		Phase3,
		HideBehind,
		SwapLane,
		Enrage,
		Phase4,
		Fail
	}
	#endregion

	#region    Public
	public Effect						SummonSpearEffect;
	public AnimationClip				SummonSpear;
	public Renderer						Spear;
	public AnimationClip				ThrowHat;
	public Renderer						Hat;
	public UnitDesc						Emma;
	public UnitDesc						Wall;
	#endregion

	#region    Constructor
	public OdinAI () {
	}
	#endregion

	#region    Private
	private const string AppearanceTag 					= "Appearance";
	private const string RaidCloseTag 					= "RaidClose";
	private const string IceWallTag 					= "IceWall";
	private const string GungnirTag 					= "Gungnir";
	private const string GungnirRageTag 				= "GungnirRage";
	private const string HideBehindTag 					= "HideBehind";
	private const string MuninFreezeTag 				= "MuninFreeze";
	private const string SummonEinherjarsTag0 			= "SummonEinherjars0";
	private const string SummonEinherjarsTag1 			= "SummonEinherjars1";
	private const string SummonEinherjarsTag2 			= "SummonEinherjars2";
	private const string SummonEinherjarsTag3 			= "SummonEinherjars3";
	private const string SummonEinherjarsRageTag 		= "SummonEinherjarsRage";
	private const string EnrageTag 						= "Enrage";
	private const string RagnarokTag 					= "Ragnarok";
	private const string RagnarokRageTag 				= "RagnarokRage";
	private const string RaidTeleportTag 				= "RaidTeleport";
	private const string RaidTeleportMidTag 			= "RaidTeleportMid";
	private const string RaidTeleportRageTag 			= "RaidTeleportRage";
	private const string SwapLaneTag 					= "SwapLane";
	private const string TeleportTag 					= "MoveTeleportation";

	private const float Einherjar2TriggerPercent = 0.95f;
	/// <summary>
	/// Health fractions from 0 to 1 compared with Unit.HealthPercent; a phase starts on the first
	/// Advance at or below its value, so 0.9 starts phase 2 once 90% or less health remains.
	/// </summary>
	private const float Phase2TriggerPercent = 0.9f;
	private const float Phase3TriggerPercent = 0.7f;
	private const float EnrageTriggerPercent = 0.25f;
	/// <summary>
	/// Number of ragnarok casts played back to back as the phase 3 intro.
	/// </summary>
	private const int RagnarokIntroCount = 5;
	/// <summary>
	/// Seconds before the level's FailTime at which the timeout ending starts; with a FailTime of
	/// 300 it begins once stage time passes 285.
	/// </summary>
	private const int FailPadding = 15;
    /// <summary>
    /// Seconds before the first food drop; later drops follow every FoodDropInterval seconds while
    /// the unit lives.
    /// </summary>
    private const float InitialFoodDropDelay    = 20.0f;
    private const float FoodDropInterval        = 15.0f;

    private PausableAnimation			animation;
	private bool 						usingEinherjar2;
	private bool 						isHiding;
	private int 						foodDropIndex = 0;

	private Ability						raidClose;
	private Ability						raidMid;
	private Ability						appearance;
	private Ability						iceWall;
	private Ability						gungnir;
	private Ability						hideBehind;
	private Ability						muninFreeze;
	private Ability						summonEinherjars0;
	private Ability						summonEinherjars1;
	private Ability						summonEinherjars2;
	private Ability						summonEinherjars3;
	private Ability						summonEinherjarsRage;
	private Ability						ragnarok;
	private Ability						ragnarokRage;
	private Ability						raidTeleport;
	private Ability						raidTeleportRage;
	private Ability						swapLane;
	private Ability						enrage;
	private Ability						gungnirRage;

    /// <summary>
    /// Health bands ordered from highest to lowest HealthPercent; foodDropIndex marks the band in
    /// force, and its Amount sets how many pickups each drop spawns. The order matters because
    /// Advance only compares against the next entry.
    /// </summary>
    private List<BossFoodDrop> foodDropPoints = new List<BossFoodDrop>() {
        new BossFoodDrop    { HealthPercent = 1f, Amount = 6 },
        new BossFoodDrop    { HealthPercent = 0.9f, Amount = 8 },
        new BossFoodDrop    { HealthPercent = 0.6f, Amount = 10 },
        new BossFoodDrop    { HealthPercent = 0.25f, Amount = 12 }
    };

	private AIState state = AIState.Init;
	/// <summary>
	/// Each assignment through this setter saves the previous value in lastState, which SwapLane
	/// and HideBehind use to return to the phase they interrupted; writing the field directly would
	/// skip that.
	/// </summary>
	private AIState State {
		get {
			return state;
		}
		set {
			lastState = state;
			state = value;
		}
	}
	private AIState lastState = AIState.Init;
	private int healthEventIndex = 0;

	protected Viking unit {
		get {
			return (Viking)Unit;
		}
	}

	/// <summary>
	/// Abilities are fetched before RemoveAllAbilities because removal takes them out of the active
	/// list, and these references are what later phases re-add with AddAbility.
	/// </summary>
	protected override void Start () {
		animation = GetComponentInChildren<PausableAnimation>();
		appearance = GetAbility(AppearanceTag);
		raidClose = GetAbility(RaidCloseTag);
		raidMid = GetAbility(RaidTeleportMidTag);
		iceWall = GetAbility(IceWallTag);
		gungnir = GetAbility(GungnirTag);
		gungnirRage = GetAbility(GungnirRageTag);
		hideBehind = GetAbility(HideBehindTag);
		muninFreeze = GetAbility(MuninFreezeTag);
		summonEinherjars0 = GetAbility(SummonEinherjarsTag0);
		summonEinherjars1 = GetAbility(SummonEinherjarsTag1);
		summonEinherjars2 = GetAbility(SummonEinherjarsTag2);
		summonEinherjars3 = GetAbility(SummonEinherjarsTag3);
		summonEinherjarsRage = GetAbility(SummonEinherjarsRageTag);
		ragnarok = GetAbility(RagnarokTag);
		ragnarokRage = GetAbility(RagnarokRageTag);
		raidTeleport = GetAbility(RaidTeleportTag);
		raidTeleportRage = GetAbility(RaidTeleportRageTag);
		swapLane = GetAbility(SwapLaneTag);
		enrage = GetAbility(EnrageTag);
		RemoveAllAbilities();
        StartPausableCoroutine(FoodDropLoop());
		base.Start();
	}

	private void RemoveAllAbilities () {
		// Works on a copy because RemoveAbility changes abilities, and changing a List while
		// foreach walks it throws; Slave-priority abilities stay active.
		List<Ability> abs = new List<Ability>(abilities);
		foreach (Ability ability in abs) {
			if (ability.Desc.Priority != AbilityPriority.Slave) {
				RemoveAbility(ability);
			}
		}
	}

	protected override void Advance() {
		// Checked every step, but once Fail sets State this is false, so the ending is only
		// started while State is not Fail.
		if (State != AIState.Fail && Stage.Instance.Time > Stage.Instance.Level.FailTime - FailPadding) {
			StartPausableCoroutine(Fail());			
		}

        // Moves at most one band per call when health is at or below the next threshold. At 0.85
        // health index 0 moves to 1 (0.85 <= 0.9) and stops, since 0.85 > 0.6, so drops use Amount
        // 8. A big fall catches up over several calls.
        if (foodDropIndex < foodDropPoints.Count - 1 && unit.HealthPercent <= foodDropPoints[foodDropIndex + 1].HealthPercent) {
            foodDropIndex++;
        }

        switch (state) {
			case AIState.Init: {
				StartPausableCoroutine(Intro());
				break;
			}
			case AIState.Intro: {
				break;
			}
			case AIState.PrePhase1: {
				AddAbility(raidClose);
				AddAbility(summonEinherjars1);
				// raidMid is only added when GetAbility returned an ability for its tag.
				if (raidMid != null) {
					AddAbility(raidMid);
				}
				State = AIState.Phase1;
				break;
			}
			case AIState.Phase1: {
				// Under the threshold the transition coroutine takes over, and the hide or swap
				// logic is not run on that call.
				if (Unit.HealthPercent <= Phase2TriggerPercent) {
					StartPausableCoroutine(TransitionToPhase2());
				} else {
					HideOrSwapLane();
				}
				break;
			}
			case AIState.TransitionToPhase2: {
				break;
			}
			case AIState.PrePhase2: {
				AddAbility(summonEinherjars2);
				// The new summon takes over the cooldown left on the phase 1 summon, so swapping
				// variants does not restart the summon timing.
				summonEinherjars2.SetCooldown(summonEinherjars1.CurrentCooldown);
				AddAbility(muninFreeze);
				AddAbility(raidTeleport);
				State = AIState.Phase2;
				break;
			}
			case AIState.Phase2: {
				if (Unit.HealthPercent <= Phase3TriggerPercent) {
					StartPausableCoroutine(TransitionToPhase3());
				} else {
					SwapLane();
				}
				break;
			}
			case AIState.TransitionToPhase3: {
				break;
			}
			case AIState.PrePhase3: {
				AddAbility(gungnir);
				AddAbility(ragnarok);
				AddAbility(raidTeleport);
				AddAbility(summonEinherjars3);
				State = AIState.Phase3;
				break;
			}
			case AIState.Phase3: {
				// Enrage strips the phase 3 attacks but leaves summonEinherjars3 active, then
				// waits in Enrage until the enrage ability has been used before adding the rage
				// variants.
				if (Unit.HealthPercent <= EnrageTriggerPercent) {
					RemoveAbility(gungnir);
					RemoveAbility(ragnarok);
					RemoveAbility(raidTeleport);
					AddAbility(enrage);
					State = AIState.Enrage;
				} else {
					SwapLane();
				}
				break;
			}
			case AIState.Enrage: {
				if (enrage.Used) {
					RemoveAbility(enrage);
					AddAbility(gungnirRage);
					AddAbility(ragnarokRage);
					AddAbility(summonEinherjarsRage);
					AddAbility(raidTeleportRage);
					State = AIState.Phase4;
				}
				break;
			}
			case AIState.Phase4: {
				SwapLane();
				break;
			}
			case AIState.SwapLane: {
				// Goes back to the phase that started the swap once its cast is done; the setter
				// then records SwapLane as lastState.
				if (swapLane.FinishedCast) {
					State = lastState;
				}
				break;
			}
			case AIState.HideBehind: {
				if (hideBehind.FinishedCast) {
					State = lastState;
				}
				break;
			}
			case AIState.Fail: {
				break;
			}
		}
		base.Advance();
	}

	private void SwapLane() {
		// A swap is cast only when the unit isn't locked and none of the listed abilities is
		// mid-cast, so it never cuts into one of them. swapLane must also be ready and valid.
		if (!unit.Locked
			&& raidTeleport.FinishedCast
			&& swapLane.FinishedCast
			&& muninFreeze.FinishedCast
			&& gungnir.FinishedCast
			&& gungnirRage.FinishedCast
			&& ragnarok.FinishedCast
			&& ragnarokRage.FinishedCast
			&& summonEinherjarsRage.FinishedCast
			&& swapLane.IsReady
			&& swapLane.IsValid()) {
			Cast(swapLane);
			State = AIState.SwapLane;
		}
	}

	private void HideOrSwapLane() {
		if (!unit.Locked
			&& hideBehind.FinishedCast
			&& raidTeleport.FinishedCast
			&& swapLane.FinishedCast
			&& iceWall.FinishedCast) {
			// Hiding takes precedence; a lane swap is tried only when hideBehind is not ready or
			// not valid.
			if (hideBehind.IsReady && hideBehind.IsValid()) {
				Cast(hideBehind);
				State = AIState.HideBehind;
			} else if (swapLane.IsReady && swapLane.IsValid()) {
				Cast(swapLane);
				State = AIState.SwapLane;
			}
		}
	}

	/// <summary>
	/// Waits until appearance is used and its action done, then plays the spear summon, showing the
	/// spear 0.3 seconds in. After that it waits for iceWall and the first summon to be used in
	/// turn. iceWall stays active into phase 1, while summonEinherjars0 is removed after its one
	/// use.
	/// </summary>
	private IEnumerator Intro() {
		State = AIState.Intro;
		Spear.enabled = false;
		AddAbility(appearance);
		while (!appearance.Used || !appearance.FinishedAction) {
			yield return null;
		}
		SummonSpearEffect.Play();
		animation.Play(SummonSpear);
		yield return WaitForSeconds(0.3f);
		Spear.enabled = true;
		Spear.GetComponent<TiledTextureAnimator>().Play();
		while (animation.IsPlaying(SummonSpear)) {
			yield return null;
		}
		AddAbility(iceWall);
		while (!iceWall.Used) {
			yield return null;
		}
		AddAbility(summonEinherjars0);
		while (!summonEinherjars0.Used) {
			yield return null;
		}
		RemoveAbility(summonEinherjars0);
		// Each scripted coroutine checks for Fail before setting the next state, so a timeout that
		// began meanwhile is not overwritten.
		if (State != AIState.Fail) {
			State = AIState.PrePhase1;
		}
	}

	private IEnumerator TransitionToPhase2() {
		State = AIState.TransitionToPhase2;
		RemoveAbility(summonEinherjars1);
		RemoveAbility(iceWall);
		// Waits for any other lock or stun to end before taking the lock itself, holding the unit
		// still for the hat throw; the hat renderer is hidden once the clip finishes.
		while (Unit.Locked || Unit.Stunned) {
			yield return null;
		}
		Unit.Lock();
		animation.Play(ThrowHat);
		while (animation.IsPlaying(ThrowHat)) {
			yield return null;
		}
		Hat.enabled = false;
		Unit.UnLock();
		if (State != AIState.Fail) {
			State = AIState.PrePhase2;
		}
	}

	private IEnumerator TransitionToPhase3() {
		State = AIState.TransitionToPhase3;
		RemoveAbility(raidTeleport);
		RemoveAbility(summonEinherjars2);
		RemoveAbility(muninFreeze);
		while (Unit.Locked || Unit.Stunned) {
			yield return null;
		}
		unit.Lock();
		unit.SetHeadTextureOffset(unit.HeavyDamagedTextureOffset);
		// ragnarok is cast directly rather than through the active set, so this works before
		// PrePhase3 adds it; Clear runs after each finished cast before the next of the five
		// starts.
		for (int x = 0; x < RagnarokIntroCount; x++) {
			ragnarok.Cast();
			while (!ragnarok.FinishedCast) {
				yield return null;
			}
			ragnarok.Clear();
		}
		Unit.UnLock();
		if (State != AIState.Fail) {
			State = AIState.PrePhase3;
		}
	}

	/// <summary>
	/// Timeout ending: clears the active set and interrupts the current ability, then waits until
	/// the unit is free and locks it. It teleports the boss to grid (8, 3) if it isn't there, casts
	/// ragnarok three times and sweeps the field with lava.
	/// </summary>
	private IEnumerator Fail() {
		State = AIState.Fail;
		RemoveAllAbilities();
		InterruptAbility();
		while (Unit.Locked || Unit.Stunned) {
			yield return null;
		}
		unit.Lock();
		unit.SetHeadTextureOffset(unit.HeavyDamagedTextureOffset);
		Grid target = new Grid(8, 3);
		if (unit.Grid.x != target.x || unit.Grid.y != target.y) {
			MoveTeleportationAbility teleport = (MoveTeleportationAbility)GetAbility(TeleportTag);
			teleport.Cast(new AbilityArgs() { Grid = new Grid(8, 3) });
			while (!teleport.FinishedCast) {
				yield return null;
			}
		}
		for (int x = 0; x < 3; x++) {
			ragnarok.Cast();
			while (!ragnarok.FinishedCast) {
				yield return null;
			}
			ragnarok.Clear();
		}
		for (int x = Stage.Instance.Field.Min.x; x <= Stage.Instance.Field.Max.x; x++) {
			for (int y = Stage.Instance.Field.Min.y; y <= Stage.Instance.Field.Max.y; y++) {
				// Columns 8 and up are skipped on rows 2 and 3, which include the boss's cell (8,
				// 3); every other tile is hit with 3 and lava, one column every 0.5 seconds.
				if (x >= 8 && (y == 2 || y == 3)) {
					continue;
				}
				Tile tile = Stage.Instance.Registry.GetTile(new Grid(x, y));
				tile.DoHit(3, TileProperty.Lava);
			}
			yield return WaitForSeconds(0.5f);
		}
	}

    private IEnumerator FoodDropLoop() {
        yield return new WaitForSeconds(InitialFoodDropDelay);

        // The loop ends once the unit is dead; each pass starts its own drop coroutine, so
        // spawning a drop does not stretch the interval.
        while (!Unit.Dead) {
            StartPausableCoroutine(DoSpawnFood(foodDropPoints[foodDropIndex].Amount, 0.2f));
            yield return new WaitForSeconds(FoodDropInterval);
        }
    }

    private IEnumerator DoSpawnFood(int count, float delay) {
        // Random.Range with int bounds excludes the maximum, so x is 2 to 8 and y is 1 to 5; every
        // pickup of one drop lands on this one cell, one per delay seconds.
        Grid spawnGrid = new Grid(Random.Range(2, 9), Random.Range(1, 6));
        
        for (int i = 0; i < count; i++) {
            PickableService.Instance.AddPickable(spawnGrid, Constants.Instance.PickableFood);
            yield return new WaitForSeconds(delay);
        }
    }
    #endregion
}
