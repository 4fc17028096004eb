/*
 * Moves its unit to Args.Position along a hop arc in a coroutine. The KnockedBack flag makes a
 * second knockback that arrives mid-flight finish at once without moving the unit.
 */
using UnityEngine;
using System.Collections;

public class MoveKnockbackAbility : Ability
{
    public MoveKnockbackAbility()
    {

    }

    public MoveKnockbackAbilityDesc Desc
    {
        get { return base.Desc as MoveKnockbackAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        return true;
    }

    protected override void DoAction()
    {
        if (Unit.KnockedBack)
        {
            OnFinishedAction();
            return;
        }

        StartPausableCoroutine(Action());
    }

    private IEnumerator Action()
    {
        Unit.KnockedBack = true;

        Vector2 fromPoint = Unit.Position;
        Vector2 toPoint = Args.Position;

        float dist = (toPoint - fromPoint).magnitude;
        float moveTime = dist / Desc.Speed;

        float maxHeight = dist / 2f;

        Vector3 visualOriginPos = Visual.transform.localPosition;

        float time = 0;
        while (time < moveTime)
        {
            float lerp = time / moveTime;

            // This parabola is zero at both ends and peaks at maxHeight when lerp is 0.5. A 4 unit
            // push at Speed 8 takes 0.5 s and rises 2 units.
            float height = 4 * maxHeight * (lerp - lerp * lerp);

            Visual.transform.localPosition = visualOriginPos + Vector3.up * height;
            Unit.Position = Vector2.Lerp(fromPoint, toPoint, lerp);
            Visual.DoAction(this);

            time += Time.deltaTime;
            yield return null;
        }

        // Snaps the unit to the exact end pose, because the loop stops on a time step short of
        // lerp 1.
        Visual.transform.localPosition = visualOriginPos;
        Unit.Position = toPoint;
        Unit.RestoreStandFacing();

        OnFinishedAction();

        Unit.KnockedBack = false;
    }
}
