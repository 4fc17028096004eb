/*
 * Runs a raid as a state machine kept in Args.State. It finds a target by RaidType and moves
 * beside it, or into its lane for Ranged. It then attacks with the ability tagged AttackTag,
 * repeats up to KillsInRow times, and moves back. MeleeAhead instead steps forward until the
 * attack becomes valid. Each stage tests Args.State first, so a run that starts in a later state
 * skips earlier stages. DoInterrupt stops the move and attack abilities and undoes the speed-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaidAbility : Ability
{
    private enum State
    {
        Start,
        FindTarget,
        MoveToTarget,
        Return,
        Finished
    }

    private Ability moveToPoint;
    private Ability attack;
    private Grid idleGrid;
    /// <summary>
    /// True while Desc.SpeedUp is added to SpeedFactor, so the bonus is added and removed only once
    /// even when SpeedDown runs again from DoInterrupt.
    /// </summary>
    private bool speeded;

    public RaidAbility() { }

    public RaidAbilityDesc Desc
    {
        get { return base.Desc as RaidAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
        {
            return false;
        }

        // Valid only if a matching unit exists where the raid will search: the desc's grid area,
        // the unit's own lane from column 0 to the last, or the whole field for Ranged. MeleeAhead
        // is always valid.
        switch (this.Desc.Type)
        {
            case RaidAbilityDesc.RaidType.MeleeArea:
            case RaidAbilityDesc.RaidType.MeleeAreaClosest:
                return this.UnitExistsMatchArea((Grid)this.Desc.RaidGridMin, (Grid)this.Desc.RaidGridMax);
            case RaidAbilityDesc.RaidType.MeleeLane:
                return this.UnitExistsMatchArea(new Grid(0, this.Unit.Grid.y), new Grid(Stage.Instance.Field.Size.x - 1, this.Unit.Grid.y));
            case RaidAbilityDesc.RaidType.Ranged:
                return this.UnitExistsMatchArea(Stage.Instance.Field.Min, Stage.Instance.Field.Max);
            case RaidAbilityDesc.RaidType.MeleeAhead:
                return true;
            default:
                return false;
        }
    }

    private void SpeedUp()
    {
        if (!speeded)
        {
            speeded = true;
            this.Unit.SpeedFactor += this.Desc.SpeedUp;
        }
    }

    private void SpeedDown()
    {
        if (speeded)
        {
            speeded = false;
            this.Unit.SpeedFactor -= this.Desc.SpeedUp;
        }
    }

    protected override void DoAction()
    {
        StartPausableCoroutine(Action());
    }

    IEnumerator Action()
    {
        if (Args.State == (int)State.Start)
        {
            // Remembers where the raid began; the unit goes back here when Return is set without
            // ReturnToRandomLane.
            this.idleGrid = this.Unit.Grid;
            Args.State = (int)State.FindTarget;
        }

        this.moveToPoint = null;

        if (this.Desc.Teleportation)
        {
            this.moveToPoint = this.Unit.GetComponent<MoveTeleportationAbility>();
        }
        else
        {
            this.moveToPoint = this.Unit.GetComponent<MoveToPointAbility>();
        }

        MoveAheadAbility moveAhead = this.Unit.GetComponent<MoveAheadAbility>();
        attack = this.Unit.AI.GetAbility(this.Desc.AttackTag);

        // States before Return still have the approach and attack left to do.
        if (Args.State < (int)State.Return)
        {
            SpeedUp();

            if (this.Desc.Type != RaidAbilityDesc.RaidType.MeleeAhead)
            {
                int kills = 0;

                do
                {
                    if (Args.State == (int)State.FindTarget)
                    {
                        switch (this.Desc.Type)
                            {
                            case RaidAbilityDesc.RaidType.MeleeArea:
                                Args.Target = this.GetRightmostUnitInRandomLaneMatchArea(this.Desc.RaidGridMin, this.Desc.RaidGridMax);
                                break;
                            case RaidAbilityDesc.RaidType.MeleeAreaClosest :
                            {
                                Args.Target = this.GetClosestUnitMatchArea(this.Desc.RaidGridMin, this.Desc.RaidGridMax);
                                break;
                            }
                            case RaidAbilityDesc.RaidType.MeleeLane:
                                Args.Target = this.GetFrontUnitMatchArea(new Grid(0, this.Unit.Grid.y), new Grid(Stage.Instance.Field.Size.x - 1, this.Unit.Grid.y));
                            break;
                            case RaidAbilityDesc.RaidType.Ranged:
                            {
                                List<Unit> units = this.GetUnits();
                                Args.Target = units[Random.Range(0, units.Count)];
                                break;
                            }
                        }

                        Args.State = (int)State.MoveToTarget;
                    }

                    // If no target was found, the kill chain ends early.
                    if (Args.Target)
                    {
                        Grid targetGrid = Args.Target.Grid;
                        Grid moveTargetGrid = Args.Target.Grid;

                        switch (this.Desc.Type)
                        {
                            case RaidAbilityDesc.RaidType.MeleeArea:
                            case RaidAbilityDesc.RaidType.MeleeLane:
                            {
                                if (this.Unit.Facing == Facing.Right)
                                {
                                    // Melee raids stop one column beside the target, x + 1 when
                                    // facing right and x - 1 otherwise, clamped to 0..9. A target
                                    // at 4 gives 5 or 3; at 9, facing right stays 9.
                                    moveTargetGrid.x = Mathf.Min(moveTargetGrid.x + 1, 9);
                                }
                                else
                                {
                                    moveTargetGrid.x = Mathf.Max(moveTargetGrid.x - 1, 0);
                                }
                            }
                            break;
                            case RaidAbilityDesc.RaidType.Ranged:
                            {
                                // Ranged raids keep the unit's column and change only its lane to
                                // the target's.
                                moveTargetGrid = this.Unit.Grid;
                                moveTargetGrid.y = Args.Target.Grid.y;
                            }
                            break;
                        }

                        if (this.Desc.StayInColumn)
                        {
                            moveTargetGrid.x = this.Desc.AlignX;
                        }

                        moveToPoint.Cast(new AbilityArgs { Grid = moveTargetGrid });

                        // Without teleportation, the wait ends early once the target dies or
                        // leaves the grid it held when it was chosen.
                        while (!moveToPoint.FinishedCast && (this.Desc.Teleportation || Args.Target && Args.Target.Grid.Equals(targetGrid)))
                        {
                            yield return null;
                        }

                        SpeedDown();

                        // Attacks only if the target is still on its original grid; otherwise it
                        // waits one frame.
                        if (Args.Target && Args.Target.Grid.Equals(targetGrid))
                        {
                            attack.Cast();

                            while (!attack.FinishedCast)
                            {
                                yield return null;
                            }
                        }
                        else
                        {
                            yield return null;
                        }

                        // Every pass that had a target counts toward KillsInRow, whether or not it
                        // attacked.
                        kills++;
                        Args.State = (int)State.FindTarget;
                    }
                    else
                    {
                        break;
                    }
                } while(kills < this.Desc.KillsInRow);

                Args.State = (int)State.Return;
            }
            else
            {
                // Casts a move ahead once per frame until the attack ability reports valid.
                while (!attack.IsValid())
                {
                    moveAhead.Cast();
                    yield return null;
                }

                SpeedDown();

                if (attack.IsValid())
                {
                    attack.Cast();
                }

                while (!attack.FinishedAction)
                {
                    yield return null;
                }

                // Return is set as soon as the attack action finishes, before waiting for the
                // whole attack cast to end.
                Args.State = (int)State.Return;

                while (!attack.FinishedCast)
                {
                    yield return null;
                }
            }
        }

        if (Args.State == (int)State.Return)
        {
            // Stops any move still left from the approach before the return move is cast.
            moveToPoint.Interrupt();

            AbilityArgs returnArgs = new AbilityArgs();

            if (this.Desc.Return)
            {
                if (this.Desc.ReturnToRandomLane)
                {
                    // Integer Random.Range excludes its upper bound, so lanes 0 through Max.y - 1
                    // can be drawn.
                    returnArgs.Grid = new Grid(this.Desc.AlignX, Random.Range(0, Stage.Instance.Field.Max.y));
                }
                else
                {
                    returnArgs.Grid = this.idleGrid;
                }
            }
            else
            {
                // Without Return, the unit keeps its current lane and only moves to column AlignX.
                returnArgs.Grid = new Grid(this.Desc.AlignX, this.Unit.Grid.y);
            }

            moveToPoint.Cast(returnArgs);

            while (!moveToPoint.FinishedCast)
            {
                yield return null;
            }

            Args.State = (int)State.Finished;
        }

        this.OnFinishedAction();
    }

    protected override void DoInterrupt()
    {
        if (this.moveToPoint)
        {
            this.moveToPoint.Interrupt();
        }

        if (this.attack)
        {
            this.attack.Interrupt();
        }

        // Undoes the speed bonus if the raid is cut off during the approach.
        this.SpeedDown();

        base.DoInterrupt();
    }
}
