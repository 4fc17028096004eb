/*
 * Boss Viking whose abilities are enabled stage by stage through a state machine advanced each
 * tick. Start looks up the abilities by tag and removes every non-Slave one. Init adds the
 * appearance ability. After that, a plain BigBoy swaps lane once and then alternates between a far
 * raid and a pause of one or two lane swaps, with the close raid staying enabled. With Ram set, it
 * instead holds a ram raid and knockback and steers toward the nearest lane with other Vikings.
 * When its item's hit points run out, a coroutine switches it into the melee raid loop.
 */
using UnityEngine;

public class VikingBigBoyAI : VikingAI
{
    private const string AppearanceTag = "Appearance";

    private const string FirstSwapLaneTag = "FirstSwapLane";

    private const string RaidCloseTag = "RaidClose";

    private const string RamRaidCloseTag = "RamRaidClose";

    private const string RaidFarTag = "RaidFar";

    private const string SwapLaneTag = "SwapLane";

    private const string KnockbackTag = "Knockback";

    private const string MoveToPointTag = "MoveToPoint";

    /// <summary>
    /// Lane swaps required per pause on difficulty 0; SwapCountHard applies when Difficulty is
    /// above 0.
    /// </summary>
    private const int SwapCountNormal = 2;

    private const int SwapCountHard = 1;

    public bool Ram;

    private Ability appearance;

    private Ability firstSwapLane;

    private Ability raidClose;

    private Ability ramRaidClose;

    private Ability raidFar;

    private Ability swapLane;

    private Ability knockback;

    private Ability moveToPoint;

    private AIState state;

    /// <summary>
    /// Stage time of the last change made through the State setter.
    /// </summary>
    private float stateChangedTime;

    private AIState State
    {
        get { return state; }
        set
        {
            // Every assignment through State records the stage time and logs the old and new
            // value.
            var previous = state;
            state = value;
            stateChangedTime = PausableSingleton<Stage>.Instance.Time;
            Log.Info("Game.BigBoy", stateChangedTime + " BigBoy State Changed: " + previous + " => " + value);
        }
    }

    private int swapCounter;

    /// <summary>
    /// -1 means no lane has been targeted yet, so any lane found differs from it.
    /// </summary>
    private int targetLane = -1;

    protected override void Start()
    {
        appearance = GetAbility(AppearanceTag);
        raidClose = GetAbility(RaidCloseTag);
        raidFar = GetAbility(RaidFarTag);
        swapLane = GetAbility(SwapLaneTag);
        firstSwapLane = GetAbility(FirstSwapLaneTag);
        moveToPoint = GetAbility(MoveToPointTag);
        if (Ram)
        {
            ramRaidClose = GetAbility(RamRaidCloseTag);
            knockback = GetAbility(KnockbackTag);
        }
        // Iterates over a copy because RemoveAbility changes the abilities list.
        var init = new System.Collections.Generic.List<Ability>(abilities);
        foreach (var ability in init)
        {
            if (ability.Desc.Priority != AbilityPriority.Slave)
            {
                RemoveAbility(ability);
            }
        }
        base.Start();
    }

    protected override void Advance()
    {
        switch (state)
        {
            case AIState.Init:
                AddAbility(appearance);
                State = AIState.Appearance;
                break;
            case AIState.Appearance:
                if (appearance.Used)
                {
                    RemoveAbility(appearance);
                    // Ram BigBoys skip the lane-swapping raid loop until SwitchState joins it.
                    if (Ram)
                    {
                        AddAbility(knockback);
                        AddAbility(ramRaidClose);
                        State = AIState.RamPause;
                    }
                    else
                    {
                        AddAbility(firstSwapLane);
                        State = AIState.FirstRaid;
                    }
                }
                break;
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
                    State = AIState.RaidPause;
                }
                break;
            case AIState.RaidPause:
                if (swapLane.Used)
                {
                    swapCounter++;
                    // Clear resets Used, so each further swap is counted once.
                    swapLane.Clear();
                }
                // E.g. on difficulty 1 one swap ends the pause and on 0 two are needed; after that
                // the far raid is enabled again.
                var needSwaps = (PausableSingleton<Stage>.Instance.Difficulty > 0) ? SwapCountHard : SwapCountNormal;
                if (swapCounter >= needSwaps)
                {
                    RemoveAbility(swapLane);
                    AddAbility(raidFar);
                    State = AIState.RaidFar;
                }
                break;
            case AIState.Transition:
                break;
            case AIState.RamPause:
                if (Unit.ItemHitPoints <= 0)
                {
                    StartPausableCoroutine(SwitchState());
                }
                else
                {
                    var newTargetLane = FindClosestLaneWithFriends();
                    // Re-casts only when the nearest friendly lane is neither the current row nor
                    // the lane already being moved to, so a move in progress is not restarted
                    // every tick.
                    if (newTargetLane != Unit.Grid.y && newTargetLane != targetLane)
                    {
                        targetLane = newTargetLane;
                        moveToPoint.Interrupt();
                        moveToPoint.Cast(new AbilityArgs {Grid = new Grid(Unit.Grid.x, targetLane)});
                    }
                }
                break;
        }
        base.Advance();
    }

    private int FindClosestLaneWithFriends()
    {
        // Searches columns from the unit's own to 10 ahead, across rows 0 to 5.
        var vikings = PausableSingleton<Stage>.Instance.Registry.GetEntities<Viking>(this, new Grid(Unit.Grid.x, 0), new Grid(Unit.Grid.x + 10, 5), null);
        if (vikings.Count > 0)
        {
            // Starting at int.MaxValue makes the first Viking found closer than it, and ties keep
            // the earlier one, e.g. from row 2, Vikings on rows 4 and 1 give row 1.
            var targetY = int.MaxValue;
            for (var i = 0; i < vikings.Count; i ++)
            {
                var friend = vikings[i];
                if (Mathf.Abs(friend.Grid.y - Unit.Grid.y) < Mathf.Abs(targetY - Unit.Grid.y))
                {
                    targetY = friend.Grid.y;
                }
            }
            return targetY;
        }
        // With no Vikings found, the current row is returned, which Advance treats as no move.
        return Unit.Grid.y;
    }

    public bool IsUnitMatch(Unit unit)
    {
        return unit.Desc.Class == UnitClass.Normal && unit.Desc.Vertical == Vertical.Ground;
    }

    /// <summary>
    /// Sets the state field directly, so this change and the final one to RaidFar skip the setter's
    /// logging and timestamp. It stops the running ability, drops the ram raid and waits until the
    /// unit is free. Under lock it drops the item, plays the melee visual and pauses 0.1 s. It then
    /// swaps knockback for both raids and joins the loop at RaidFar, without the first lane swap.
    /// </summary>
    private System.Collections.IEnumerator SwitchState()
    {
        state = AIState.Transition;
        InterruptAbility();
        RemoveAbility(ramRaidClose);
        while (Unit.Locked || Unit.Stunned)
        {
            yield return null;
        }
        Unit.Lock();
        Unit.DropItem();
        yield return StartPausableCoroutine(GetComponentInChildren<ToMeleeVisual>().SwitchState());
        yield return WaitForSeconds(0.1f);
        RemoveAbility(knockback);
        AddAbility(raidClose);
        AddAbility(raidFar);
        Unit.UnLock();
        state = AIState.RaidFar;
    }

    private enum AIState
    {
        Init,
        Appearance,
        FirstRaid,
        RaidFar,
        RaidPause,
        Transition,
        RamPause
    }
}
