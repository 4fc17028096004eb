/*
 * Moves the unit to another lane. The first stage works out a world position shifted by XOffset
 * along the ability's facing, with a new lane y chosen by Mode. The Move stage then casts the
 * unit's MoveToPointAbility to that position and waits for it to finish. Progress is kept in
 * Args.State, so a run that starts at Move skips choosing the position. DoInterrupt stops any move
 * in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwapLaneAbility : Ability
{
    private enum State
    {
        Start,
        Move,
        Finished
    }

    private Ability move;

    public SwapLaneAbility() { }

    public SwapLaneAbilityDesc Desc
    {
        get { return base.Desc as SwapLaneAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
        {
            return false;
        }

        if (this.Desc.Mode == SwapLaneAbilityDesc.SwapMode.Enemy)
        {
            // Enemy mode needs at least one unit to take a lane from; the other modes only need
            // the ability to be ready.
            return this.GetUnits().Count > 0;
        }

        return IsReady;
    }

    protected override void DoAction()
    {
        StartPausableCoroutine(Action());
    }

    IEnumerator Action()
    {
        if (Args.State == (int)State.Start)
        {
            Facing facing = this.Unit.GetAbilityFacing(this.Desc.Direction);
            Args.Position = this.Unit.Position;
            Args.Position.x += (facing == Facing.Right ? this.Desc.XOffset : -this.Desc.XOffset);
            int lane = this.Unit.Grid.y;

            switch (Desc.Mode)
            {
                case SwapLaneAbilityDesc.SwapMode.Relative:
                {
                    // Relative mode moves one lane, and the edge lanes have only one neighbour.
                    // With five lanes, lane 0 goes to 1 and lane 4 to 3, while lane 2 goes to 1 or
                    // 3 at random.
                    if (lane == 0)
                    {
                        Args.Position.y = Stage.Instance.Field.ToWorld(new Grid(0, 1)).y;
                    }
                    else if (lane == (Stage.Instance.Field.Size.y - 1))
                    {
                        Args.Position.y = Stage.Instance.Field.ToWorld(new Grid(0, Stage.Instance.Field.Size.y - 2)).y;
                    }
                    else
                    {
                        int direction = Random.value > 0.5f ? 1 : -1;
                        Args.Position.y = Stage.Instance.Field.ToWorld(new Grid(0, lane + direction)).y;
                    }
                }
                break;
                case SwapLaneAbilityDesc.SwapMode.Range:
                {
                    // If the range is only the current lane, y is left as it is and only the x
                    // offset applies. Otherwise lanes are drawn until one differs from the current
                    // lane.
                    if (this.Desc.RangeMinY != lane || this.Desc.RangeMaxY != lane)
                    {
                        int index = lane;

                        do
                        {
                            // The + 1 is needed because integer Random.Range excludes its upper
                            // bound. RangeMinY 1 and RangeMaxY 3, from lane 2, gives 1 or 3.
                            index = Random.Range(this.Desc.RangeMinY, this.Desc.RangeMaxY + 1);
                        } while (index == lane);

                        Args.Position.y = Stage.Instance.Field.ToWorld(new Grid(0, index)).y;
                    }
                }
                break;
                case SwapLaneAbilityDesc.SwapMode.Enemy:
                {
                    List<Unit> units = this.GetUnits();
                    Unit choose = units[Random.Range(0, units.Count)];

                    if (choose)
                    {
                        Args.Position.y = Stage.Instance.Field.ToWorld(new Grid(0, choose.Grid.y)).y;
                    }
                }
                break;
            }

            Args.State = (int)State.Move;
        }

        if (Args.State == (int)State.Move)
        {
            this.move = this.Unit.GetComponent<MoveToPointAbility>();

            this.move.Cast(new AbilityArgs { UsePosition = true, Position = Args.Position, Index = 1 });

            // Finished is set only after the move's cast has ended.
            while (!this.move.FinishedCast)
            {
                yield return null;
            }

            Args.State = (int)State.Finished;
        }

        this.OnFinishedAction();
    }

    protected override void DoInterrupt()
    {
        if (this.move)
        {
            this.move.Interrupt();
        }

        base.DoInterrupt();
    }
}
