/*
 * Walks its unit through Desc.Points in order, one point per action, by driving the unit's
 * MoveToPointAbility and waiting for it to finish.
 */
using UnityEngine;
using System.Collections;

public class PatrolAbility : Ability
{
    int index = -1; 

    public PatrolAbility()
    {
    }

    public PatrolAbilityDesc Desc
    {
        get { return base.Desc as PatrolAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
        {
            return false;
        }

        return true;
    }

    protected override void DoAction()
    {
        StartPausableCoroutine(Action());
    }

    private IEnumerator Action()
    {
        // index starts at -1, so the first action goes to Points[0], and with 3 points the order
        // is 0, 1, 2, 0. An empty array makes the modulo throw.
        index = (index + 1)%Desc.Points.Length;

        MoveToPointAbility move = Unit.GetComponent<MoveToPointAbility>();

        Grid curGrid = Unit.Grid;
        // If the unit already stands on the point, the action finishes at once, but index has
        // still advanced.
        if (!curGrid.Equals((Grid)Desc.Points[index]))
        {
            move.Interrupt();
            move.Cast(new AbilityArgs { Grid = Desc.Points[index] });
            while (!move.FinishedCast) yield return null;
        }

        OnFinishedAction();
    }
}
