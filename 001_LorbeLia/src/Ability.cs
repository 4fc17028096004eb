/*
 * Gives a unit's ability a timed cast lifecycle. For Auto priority, Cast runs DoAction straight
 * away. Otherwise the Do coroutine locks the unit, plays cast effects, waits out ChargeUp and
 * performs MultiAction actions, each either timed or waiting for OnFinishedAction. It then waits
 * FinishTime, unlocks the unit and starts the cooldown, unless the cooldown began at cast time.
 * PausableUpdate counts the cooldown down while the stage is fighting and restores IsReady.
 * Subclasses customise behaviour by overriding IsValid and the DoCast, DoAction, DoFinish,
 * DoCooldown and DoInterrupt hooks, whose base versions drive the Visual, sounds, camera shake and
 * vibration; the remaining members build ranges from the descriptor and query the stage registry
 * for units and tiles.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class Ability : PausableCoroutineBehaviour
{
    /// <summary>
    /// Set by Cast from the caller's args before anything else runs, so overrides of DoCast and
    /// DoAction can read the target grid or unit from it.
    /// </summary>
    public AbilityArgs Args { get; private set; }

    #region Cooldown

    /// <summary>
    /// Tolerance below which durations and cooldowns are treated as zero.
    /// </summary>
    private const float epsilon = 0.001f;

    /// <summary>
    /// Counts down in PausableUpdate, and IsReady turns true once it drops to epsilon; maxCooldown
    /// holds the total last set by SetCooldown and is the denominator for progress.
    /// </summary>
    private float currentCooldown = 0f;
    private float maxCooldown = 0f;

    public Progress CooldownProgress
    {
        get
        {
            // A near-zero remaining or total cooldown reports done at full progress; otherwise
            // Percent is the elapsed fraction, e.g. 4 s left of 10 gives 0.6, with Done left
            // false.
            if (currentCooldown <= epsilon || maxCooldown <= epsilon)
            {
                return new Progress {Done = true, Percent = 1};
            }

            return new Progress
            {
                Percent = 1 - currentCooldown / maxCooldown
            };
        }
    }

    public float CurrentCooldown
    {
        get { return currentCooldown; }
    }

    #endregion

    #region States

    /// <summary>
    /// Gates Cast. It is cleared when Do starts and set again by PausableUpdate when the cooldown
    /// runs out, by Do when Cooldown is zero, or by Interrupt and Clear.
    /// </summary>
    public bool IsReady { get; private set; }

    public bool CanFireOnSelf
    {
        get { return Desc != null && Desc.CanFireOnSelf; }
    }

    /// <summary>
    /// False only while Do runs; other abilities poll it to wait for a cast they started.
    /// </summary>
    public bool FinishedCast { get; private set; }

    /// <summary>
    /// Continuous actions must set this through OnFinishedAction, or Do keeps waiting in its loop.
    /// </summary>
    public bool FinishedAction { get; private set; }

    /// <summary>
    /// Set at the end of a completed or interrupted cast and reset by Clear.
    /// </summary>
    public bool Used { get; private set; }

    #endregion

    public Unit Unit;
    public AbilityDesc Desc;
    public Visual Visual;
    public bool Disabled = true;
    public List<Unit> Targets;

    public bool IsValid()
    {
        return IsValid(AbilityArgs.EmptyArgs);
    }

    /// <summary>
    /// When there is a unit, it must stand on the field; an ability without a unit only checks the
    /// args grid.
    /// </summary>
    public virtual bool IsValid(AbilityArgs args)
    {
        var result = true;
        if (Unit)
        {
            result = Stage.Instance.Field.Contains(Unit.Grid);
        }
        return result && Stage.Instance.Field.Contains(args.Grid);
    }

    public void Cast()
    {
        Cast(new AbilityArgs());
    }

    /// <summary>
    /// Calls made while not ready are dropped. Auto priority runs DoAction at once, skipping the
    /// unit lock, cast effects, flag changes and cooldown that Do handles.
    /// </summary>
    public void Cast(AbilityArgs args)
    {
        if (IsReady)
        {
            Args = args;

            if (Desc.Priority == AbilityPriority.Auto)
            {
                DoAction();
            }
            else
            {
                StartPausableCoroutine(Do());
            }
        }
    }

    public void OnFinishedAction()
    {
        FinishedAction = true;
    }

    /// <summary>
    /// Does nothing unless a Do cast is in progress. Marks the ability ready at once, so a cooldown
    /// due after the cast is never started.
    /// </summary>
    public void Interrupt()
    {
        if (FinishedCast)
            return;

        IsReady = true;
        FinishedAction = true;
        FinishedCast = true;
        Used = true;

        // Мы не кастуем, следовательно, можем драться
        if (Unit)
        {
            Unit.UnLock();
        }

        DoInterrupt();

        StopAllCoroutines();
    }

    /// <summary>
    /// Prepares the ability for reuse. With InitCooldown above epsilon it starts not ready, and
    /// SetCooldown keeps any longer cooldown already pending.
    /// </summary>
    public void Clear()
    {
        Used = false;
        FinishedAction = true;
        FinishedCast = true;
        if (Desc.InitCooldown > epsilon)
        {
            IsReady = false;
            SetCooldown(Desc.InitCooldown);
        }
        else
        {
            IsReady = true;
        }
    }

    /// <summary>
    /// A negative input means a cooldown that never runs out.
    /// </summary>
    public void SetCooldown(float cooldown)
    {
        if (cooldown < 0)
        {
            cooldown = float.MaxValue;
        }
        // Jitter scales the cooldown by a random factor in [1-r, 1+r]. Taking the max means a
        // shorter cooldown never cuts a longer pending one. Example: 10 s with r 0.2 gives 8 to
        // 12 s.
        currentCooldown = Mathf.Max(cooldown * (1 + UnityEngine.Random.Range(-Desc.CooldownRandomness, Desc.CooldownRandomness)), currentCooldown);
        // Progress restarts from zero against the new total.
        maxCooldown = currentCooldown;
    }

    /// <summary>
    /// Zeroing the counter lets the next PausableUpdate tick during a fight mark the ability ready,
    /// provided the cast is finished or CooldownOnCast is set.
    /// </summary>
    public void ClearCooldown()
    {
        OverrideCurrentCooldown(0);
    }

    /// <summary>
    /// Pause function should call this to protect the current cooldown from being overwritten.
    /// </summary>
    /// <param name="cooldown">Pause cooldown in seconds.</param>
    public void OverrideCurrentCooldown(float cooldown)
    {
        // Unlike SetCooldown, this replaces the remaining time even with a shorter one and leaves
        // maxCooldown unchanged.
        if (cooldown < 0)
        {
            cooldown = float.MaxValue;
        }
        currentCooldown = cooldown;
    }

    /// <summary>
    /// Base cast effects: the visual cue and the optional cast sound.
    /// </summary>
    protected virtual void DoCast()
    {
        if (Visual)
        {
            Visual.DoCast(this);
        }

        if (!string.IsNullOrEmpty(Desc.CastSound))
        {
            Sound.Instance.Play(Desc.CastSound);
        }
    }

    /// <summary>
    /// Base action effects, run once per action: optional camera shake, vibration and action sound,
    /// then the visual.
    /// </summary>
    protected virtual void DoAction()
    {
        if (Desc.CameraShake)
        {
            PausableSingleton<CameraEffect>.Instance.Shake(null);
        }

        if (Desc.Vibration)
        {
            VibrationService.Instance.Vibrate();
        }

        if (!string.IsNullOrEmpty(Desc.ActionSound))
        {
            Sound.Instance.Play(Desc.ActionSound);
        }

        if (Visual)
        {
            Visual.DoAction(this);
        }
    }

    protected virtual void DoFinish()
    {
        if (Visual)
        {
            Visual.DoFinish(this);
        }
    }

    protected virtual void DoCooldown()
    {
        if (Visual)
        {
            Visual.DoCooldown(this);
        }
    }

    protected virtual void DoInterrupt()
    {
        if (Visual)
        {
            Visual.DoInterrupt(this);
        }
    }

    #region MonoBehaviour

    /// <summary>
    /// A fresh ability is ready, has no cooldown and no cast in progress.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        IsReady = true;
        FinishedAction = true;
        FinishedCast = true;
        currentCooldown = 0;
    }

    // Делаем каст способности
    private IEnumerator Do()
    {
        // The flags drop before the first yield, so anything polling FinishedCast sees the cast at
        // once.
        IsReady = false;
        FinishedCast = false;
        FinishedAction = false;

        if (Unit)
        {
            Unit.Lock();
        }

        // With CooldownOnCast the cooldown starts now and ticks during the cast, because
        // PausableUpdate does not wait for FinishedCast in that case.
        if (Desc.CooldownOnCast)
        {
            SetCooldown(Desc.Cooldown);
        }

        DoCast();

        if (Desc.ChargeUp > epsilon)
        {
            yield return WaitForSeconds(Desc.ChargeUp);
        }

        // A MultiAction of zero or less goes straight to the finish step.
        for (var i = 0; i < Desc.MultiAction; i++)
        {
            FinishedAction = false;
            DoAction();

            if (!Desc.Continuous)
            {
                // Duration is spread over the gaps between actions. Example: Duration 2 with
                // MultiAction 3 waits 1 s after each action but the last. A single
                // action waits the full Duration.
                var actionDuration = Desc.MultiAction == 1 ? Desc.Duration : Desc.Duration / (Desc.MultiAction - 1);
                // Only a single action waits after the last action.
                if ((Desc.MultiAction == 1 || i < Desc.MultiAction - 1) && actionDuration > epsilon)
                {
                    yield return WaitForSeconds(actionDuration);
                }
                OnFinishedAction();
            }
            else
            {
                // A continuous action lasts until something calls OnFinishedAction, usually a
                // subclass coroutine.
                while (!FinishedAction)
                {
                    yield return null;
                }
            }
        }

        DoFinish();

        if (Desc.FinishTime > epsilon)
        {
            yield return WaitForSeconds(Desc.FinishTime);
        }

        // Used and FinishedCast are set only after FinishTime has elapsed.
        Used = true;
        FinishedCast = true;
        if (Unit)
        {
            Unit.UnLock();
            Unit.LastCastTime = Stage.Instance.Time;
        }

        if (!Desc.CooldownOnCast)
        {
            // A negative Cooldown passes this test, and SetCooldown turns it into float.MaxValue;
            // a zero cooldown makes the ability ready at once.
            if (Mathf.Abs(Desc.Cooldown) > epsilon)
            {
                SetCooldown(Desc.Cooldown);
            }
            else
            {
                IsReady = true;
            }
        }

        // Runs at the end of every completed cast, even when no cooldown was set.
        DoCooldown();
    }

    /// <summary>
    /// The cooldown is frozen outside a fight, and a cooldown set after the cast only counts down
    /// once FinishedCast is true.
    /// </summary>
    public void PausableUpdate()
    {
        if (!Stage.Instance.Fight)
        {
            return;
        }

        if (Desc.CooldownOnCast || FinishedCast)
        {
            currentCooldown = Mathf.Max(0, currentCooldown - deltaTime);
            if (currentCooldown <= epsilon)
            {
                IsReady = true;
            }
        }
    }

    /// <summary>
    /// Interrupt runs first, so the unit is unlocked and the Visual gets DoInterrupt before both
    /// are returned to the pool.
    /// </summary>
    public virtual void OnDie(DeathArgs args)
    {
        Interrupt();
        PoolService.Destroy(this);
        PoolService.Destroy(Visual);
    }

    #endregion

    #region Area ranges

    /// <summary>
    /// A negative range in the descriptor means the global constant is used; zero is a valid
    /// override.
    /// </summary>
    public float MeleeFrontRange
    {
        get
        {
            return Desc.MeleeFrontRange >= 0 ? Desc.MeleeFrontRange : Constants.Instance.MeleeFrontRange;
        }
    }

    public float MeleeBackRange
    {
        get
        {
            return Desc.MeleeBackRange >= 0 ? Desc.MeleeBackRange : Constants.Instance.MeleeBackRange;
        }
    }
    #endregion

    #region Target matching

    /// <summary>
    /// Side of the units this ability targets. Without a unit, Friend maps to Trolls and anything
    /// else to Vikings.
    /// </summary>
    public UnitSide Side
    {
        get
        {
            if (Unit)
            {
                return Desc.TargetSide == TargetSide.Friend ? Unit.Side : Unit.EnemySide;
            }
            return Desc.TargetSide == TargetSide.Friend ? UnitSide.Trolls : UnitSide.Vikings;
        }
    }

    public Facing Facing
    {
        get { return Unit.GetAbilityFacing(Desc.Direction); }
    }

    public bool UnitExistsMatchLine(float front)
    {
        return UnitExistsMatchLine(front, 0, 0);
    }

    /// <summary>
    /// The range runs front ahead of the unit and MeleeBackRange behind it along the ability
    /// facing, with angle and offset passed through.
    /// </summary>
    public bool UnitExistsMatchLine(float front, float angle, int offset)
    {
        var range = Unit.GetRange(front, MeleeBackRange, Unit.GetAbilityFacing(Desc.Direction), angle, offset);
        return Stage.Instance.Registry.UnitExists(this, range);
    }

    public bool UnitExists(Range range)
    {
        return Stage.Instance.Registry.UnitExists(this, range);
    }

    public bool UnitExistsMatchArea(Grid min, Grid max)
    {
        return Stage.Instance.Registry.UnitExists(this, min, max);
    }

    /// <summary>
    /// Tile under the far end of the melee range in the ability's facing.
    /// </summary>
    public Tile GetFrontTile()
    {
        var range = Unit.GetRange(MeleeFrontRange, MeleeBackRange, Unit.GetAbilityFacing(Desc.Direction));
        var tileGrid = Stage.Instance.Field.ToGrid(range.End);
        var tile = Stage.Instance.Registry.GetTile(tileGrid);
        return tile;
    }

    /// <summary>
    /// Unlike the other queries, this passes no ability to the registry.
    /// </summary>
    public List<Unit> GetUnits()
    {
        return Stage.Instance.Registry.GetUnits<Unit>();
    }

    public List<Unit> GetUnits(Range range, Comparison<Unit> sort)
    {
        return Stage.Instance.Registry.GetUnits<Unit>(this, range, sort);
    }

    public void GetUnitsMatchArea(List<Unit> units, Grid min, Grid max)
    {
        GetUnitsMatchArea(units, min, max, null);
    }

    public void GetUnitsMatchArea(List<Unit> units, Grid min, Grid max, Comparison<Unit> sort)
    {
        Stage.Instance.Registry.GetUnits(units, this, min, max, sort);
    }

    public List<Unit> GetUnitsMatchCircle(Vector2 position, float radius)
    {
        return GetUnitsMatchCircle(position, radius, null);
    }

    public List<Unit> GetUnitsMatchCircle(Vector2 position, float radius, Comparison<Unit> sort)
    {
        return Stage.Instance.Registry.GetUnits<Unit>(this, position, radius, sort);
    }

    public List<Unit> GetUnitsMatchLine(float front)
    {
        return GetUnitsMatchLine(front, 0, 0);
    }

    public List<Unit> GetUnitsMatchLine(float front, float angle, int offset)
    {
        var range = Unit.GetRange(front, MeleeBackRange, Unit.GetAbilityFacing(Desc.Direction), angle, offset);
        return GetUnits(range, Sort());
    }

    /// <summary>
    /// First unit in the order Sort gives, or null when nothing is in the line.
    /// </summary>
    public Unit GetFrontUnitMatchLine(float front, float angle, int offset)
    {
        var range = Unit.GetRange(front, MeleeBackRange, Unit.GetAbilityFacing(Desc.Direction), angle, offset);
        var units = GetUnits(range, Sort());
        if (units.Count > 0)
        {
            return units[0];
        }
        return null;
    }

    public Unit GetFrontUnitMatchLine(float front)
    {
        return GetFrontUnitMatchLine(front, 0, 0);
    }

    public Unit GetFrontUnitMatchArea(Grid min, Grid max)
    {
        var units = new List<Unit>();
        GetUnitsMatchArea(units, min, max, Sort());
        if (units.Count > 0)
        {
            return units[0];
        }
        return null;
    }

    /// <summary>
    /// Picks a random lane among those holding a matching unit and returns that lane's unit with
    /// the largest x. Example: units at (2,1), (5,1) and (3,4) give lanes 1 and 4, and lane 1
    /// yields (5,1).
    /// </summary>
    public Unit GetRightmostUnitInRandomLaneMatchArea(GridDesc min, GridDesc max)
    {
        var units = new List<Unit>();
        GetUnitsMatchArea(units, min, max, null);
        // Indexed by lane y, so only lanes 0 to 5 fit.
        var laneUnit = new Unit[6];
        var lanes = new List<int>();
        for (int i = 0; i < units.Count; i++)
        {
            var unit = units[i];
            var lane = unit.Grid.y;
            if (!lanes.Contains(lane))
            {
                lanes.Add(lane);
            }
            // Keeps the unit with the larger x; on equal x the earlier one stays.
            if (laneUnit[lane] != null && laneUnit[lane].Grid.x >= unit.Grid.x)
            {
                continue;
            }
            laneUnit[lane] = unit;
        }
        if (lanes.Count > 0)
        {
            // Each occupied lane is equally likely, however many units it holds.
            return laneUnit[lanes[UnityEngine.Random.Range(0, lanes.Count)]];
        }
        return null;
    }

    /// <summary>
    /// Nearest by squared distance to the caster; ties keep the earlier unit, and it returns null
    /// when none match.
    /// </summary>
    public Unit GetClosestUnitMatchArea(GridDesc min, GridDesc max)
    {
        var units = new List<Unit>();
        GetUnitsMatchArea(units, min, max, null);
        var minDistance = float.MaxValue;
        Unit closest = null;
        for (int i = 0; i < units.Count; i++)
        {
            var unit = units[i];
            var distance = (unit.Position - Unit.Position).sqrMagnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                closest = unit;
            }
        }
        return closest;
    }

    /// <summary>
    /// The order depends on the ability facing and Desc.DamageDirection.
    /// </summary>
    public Comparison<Unit> Sort()
    {
        return Registry.SortUnits(Unit.GetAbilityFacing(Desc.Direction), Desc.DamageDirection);
    }

    /// <summary>
    /// Excludes the caster, units on the wrong side, hidden units when IgnoreHiddenUnits is set,
    /// units being knocked back and units the descriptor ignores. Vertical and UnitClass are bit
    /// masks that must share at least one bit.
    /// </summary>
    public bool IsUnitMatch(Unit unit)
    {
        return unit != Unit && unit.Side == Side && (!Desc.IgnoreHiddenUnits || !unit.Hidden) && !unit.KnockedBack && (Desc.Vertical & unit.Vertical) > 0 && (Desc.UnitClass & unit.Desc.Class) > 0 && !Desc.IsUnitIgnored(unit);
    }

    public bool IsAreaMatch(Entity entity, Grid min, Grid max)
    {
        return Registry.IsAreaMatch(entity, min, max);
    }

    public bool IsCircleMatch(Entity entity, Vector2 center, float radius)
    {
        return Registry.IsCircleMatch(entity, center, radius);
    }

    #endregion
}

/// <summary>
/// Per-cast payload; which fields matter depends on the ability, such as Grid for gas areas or
/// Target for dragging.
/// </summary>
public class AbilityArgs
{
    /// <summary>
    /// Stays -1 unless an index is set.
    /// </summary>
    private int index = -1;

    public Unit Target;
    public List<Unit> Targets;
    public Grid Grid;
    public bool UsePosition;
    public Vector2 Position;
    public float Float;
    public int Int;
    public int State;

    /// <summary>
    /// Shared instance used by the parameterless IsValid; its Grid is the default value.
    /// </summary>
    public static readonly AbilityArgs EmptyArgs = new AbilityArgs();

    public int Index
    {
        get { return index; }
        set { index = value; }
    }
}
