/*
 * Runs a scripted boss fight as a state machine on top of AI's ability selection. Start disables
 * every non-Slave ability, and each Advance enables only the current state's abilities. It moves
 * on once the state's key ability reports Used, and base.Advance then casts from whatever is
 * enabled. The phases go show-off, align and first lane swap, then loop between far raids and lane
 * swaps, with one enrage phase on hard difficulty. At a quarter health, a coroutine pauses
 * gameplay, plays dialogue around a heal cast by the stage's Loki ability, and marks the heal
 * done, which enrage requires.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

class BossFoodDrop
{
    public float HealthPercent;
    public int Amount;
    public const float SprayInterval = 0.2f;
}

public class GimpAI : AI
{
    public AbilityDesc LokiAbility;

    public DialogueDesc lokiDialogue;
    public DialogueDesc emmaDialogue;

    private enum AIState
    {
        Init,
        ShowOff,
        Align,
        FirstRaid,
        RaidFar,
        Enrage,
        Pause
    }

    private AIState state;
    /// <summary>
    /// Setting the state stamps the stage time of the change and logs the transition.
    /// </summary>
    private AIState State
    {
        get { return state; }
        set
        {
            AIState previous = state;
            state = value;
            stateChangedTime = PausableSingleton<Stage>.Instance.Time;
            Log.Info("Game.Boss", stateChangedTime + " Chief State Changed: " + previous.ToString() + " => " + value);
        }
    }

    private float stateChangedTime = -1;

    /// <summary>
    /// healing is true while the Heal coroutine runs and healed is true once it ends, so the heal
    /// starts at most once.
    /// </summary>
    private bool healed = false;
    private bool healing = false;
    private bool enraged = false;

    private int healthEventIndex = 0;
    private int lightningCount = 0;
    private int swapCounter = 0;

    /// <summary>
    /// Throws an invalid cast exception if the unit is not a Viking.
    /// </summary>
    protected Viking VikingUnit { get { return (Viking)Unit; } }

    private const string RaidCloseTag = "RaidClose";
    private const string RaidFarTag = "RaidFar";
    private const string SwapLaneTag = "SwapLane";
    private const string ShowOffTag = "ShowOff";
    private const string FirstSwapLaneTag = "FirstSwapLane";
    private const string AlignTag = "Align";
    private const string EnrageTag = "Enrage";
    private const int SwapCountNormal = 2;
    private const int SwapCountHard = 1;
    private const float HealHealthPercent = 0.25f;
    private const float EnrageHealthPercent = 0.75f;
    private const int HealAmount = -1;

    private Ability raidClose, raidFar, swapLane, showOff, firstSwapLane, align, enrage;

    /// <summary>
    /// Abilities are looked up by tag before being disabled; a tag with no match leaves its field
    /// null.
    /// </summary>
    protected override void Start()
    {
        raidClose = GetAbility(RaidCloseTag);
        raidFar = GetAbility(RaidFarTag);
        swapLane = GetAbility(SwapLaneTag);
        showOff = GetAbility(ShowOffTag);
        firstSwapLane = GetAbility(FirstSwapLaneTag);
        align = GetAbility(AlignTag);
        enrage = GetAbility(EnrageTag);

        // remove all abilities
        var abilityCopy = new List<Ability>(abilities);
        for (int i = 0; i < abilityCopy.Count; ++i)
        {
            var ability = abilityCopy[i];
            if (ability.Desc.Priority != AbilityPriority.Slave)
                RemoveAbility(ability);
        }

        base.Start();
    }

    protected override void Advance()
    {
        // The heal check comes before the state machine, so on the frame the heal starts, neither
        // the switch nor base.Advance runs. While healing is true, this check fails and states
        // advance as usual.
        if (Unit.HealthPercent <= HealHealthPercent && !healing && !healed)
        {
            StartPausableCoroutine(Heal());
            VikingUnit.MinimumHitPoints = 0;
            healing = true;
        }
        else
        {
            // Each transition removes the ability just used and adds the next, so base.Advance,
            // which runs after the switch, can only pick the current phase's abilities and may
            // cast a newly added one in the same frame.
            switch (state)
            {
                case AIState.Init:
                    AddAbility(showOff);
                    State = AIState.ShowOff;
                    break;

                case AIState.ShowOff:
                    if (showOff.Used)
                    {
                        RemoveAbility(showOff);
                        AddAbility(align);
                        State = AIState.Align;
                    }
                    break;

                case AIState.Align:
                    if (align.Used)
                    {
                        RemoveAbility(align);
                        AddAbility(firstSwapLane);
                        State = AIState.FirstRaid;
                    }
                    break;

                // From here on, raidClose stays enabled in every later state except Enrage.
                case AIState.FirstRaid:
                    if (firstSwapLane.Used)
                    {
                        RemoveAbility(firstSwapLane);
                        AddAbility(raidClose);
                        AddAbility(raidFar);
                        State = AIState.RaidFar;
                    }
                    break;

                case AIState.RaidFar:
                    if (raidFar.Used)
                    {
                        RemoveAbility(raidFar);
                        AddAbility(swapLane);
                        swapCounter = 0;
                        State = AIState.Pause;
                    }
                    break;

                case AIState.Pause:
                    // Enrage needs difficulty above zero, no earlier enrage, a finished heal and
                    // health under 75%. It is entered only from Pause and sets enraged, so it
                    // happens at most once.
                    if (PausableSingleton<Stage>.Instance.Difficulty > 0 && !enraged && healed
                        && Unit.HealthPercent < EnrageHealthPercent)
                    {
                        enraged = true;
                        RemoveAbility(swapLane);
                        RemoveAbility(raidClose);
                        AddAbility(enrage);
                        State = AIState.Enrage;
                    }
                    else
                    {
                        // Each observed use of swapLane is counted, and the ability is cleared
                        // before the next check.
                        if (swapLane.Used)
                        {
                            swapCounter++;
                            swapLane.Clear();
                        }
                        // Example: at difficulty 0 the boss needs two lane swaps before raiding
                        // far again; above 0 it needs one.
                        var swapCount = PausableSingleton<Stage>.Instance.Difficulty > 0 ? SwapCountHard : SwapCountNormal;
                        if (swapCounter >= (swapCount))
                        {
                            RemoveAbility(swapLane);
                            AddAbility(raidFar);
                            State = AIState.RaidFar;
                        }
                    }
                    break;

                case AIState.Enrage:
                    // After enrage, swapLane and raidClose are restored and the fight returns to
                    // Pause with swapCounter unchanged.
                    if (enrage.Used)
                    {
                        RemoveAbility(enrage);
                        AddAbility(swapLane);
                        AddAbility(raidClose);
                        swapLane.Clear();
                        State = AIState.Pause;
                    }
                    break;
            }
            base.Advance();
        }
    }

    private IEnumerator Heal()
    {
        // The heal is cast by the stage's instance of the Loki ability, not by one of this unit's
        // abilities.
        var ability = PausableSingleton<Stage>.Instance.GetAbility(LokiAbility);
        if (ability)
        {
            // Gameplay stays paused until both dialogues have played; this first wait lets any
            // cast already under way finish.
            PausableSingleton<Stage>.Instance.PauseGameplay();
            while (!ability.FinishedCast)
                yield return null;

            yield return WaitForSeconds(1.0f);
            yield return StartCoroutine(Singleton<DialoguePanel>.Instance.Play(lokiDialogue));

            // The heal targets this boss and carries HealAmount in the Int argument.
            AbilityArgs args = new AbilityArgs();
            args.Target = Unit;
            args.Int = HealAmount;
            ability.Cast(args);

            while (!ability.FinishedCast)
                yield return null;

            yield return WaitForSeconds(1.0f);
            yield return StartCoroutine(Singleton<DialoguePanel>.Instance.Play(emmaDialogue));

            PausableSingleton<Stage>.Instance.ResumeGameplay();
        }
        else Debug.LogError("Didn't find Loki heal");

        // These run whether or not the Loki ability was found, so a missing ability still ends
        // healing and allows enrage.
        healing = false;
        healed = true;
    }
}
