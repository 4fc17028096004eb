/*
 * Runs a scripted show-off: moves the unit to the idle row, spawns a victim viking on its grid,
 * walks to the idle grid, then casts the tagged attack and kills the victim. Progress is kept in
 * Args.State, so the coroutine skips steps already done, and interrupts are passed on to the
 * sub-abilities.
 */
using UnityEngine;
using System.Collections;

public class GimpShowOffAbility : Ability
{
    public GimpShowOffAbilityDesc Desc { get { return base.Desc as GimpShowOffAbilityDesc; } }

    private Ability move;
    private Ability attack;
    private Viking victim;

    public override bool IsValid(AbilityArgs args)
    {
        return true;
    }

    protected override void DoAction()
    {
        StartPausableCoroutine(Action());
    }

    enum State
    {
        Start,
        Move,
        Kill,
        Finished,
    }

    private IEnumerator Action()
    {
        if (Args.State == (int)State.Start)
        {
            // State advances before the delay, so a resumed run skips this block and does not
            // spawn a second victim.
            Args.State = (int)State.Move;
            Unit.Position = Stage.Instance.Field.ToWorld(new Grid(Unit.Grid.x, Desc.IdleGrid.y));
            victim = Stage.Instance.AddViking(Unit.Grid, (VikingDesc)Desc.Victim, true);
            yield return WaitForSeconds(Desc.Delay);
        }

        if (Args.State == (int)State.Move)
        {
            move = Unit.GetComponent<MoveToPointAbility>();
            move.Cast(new AbilityArgs { Grid = Desc.IdleGrid });
            while(!move.FinishedCast)
                yield return null;

            Args.State = (int)State.Kill;
        }

        if (Args.State == (int)State.Kill)
        {
            attack = Unit.AI.GetAbility(Desc.AttackTag);
            attack.Cast();
            while(!attack.FinishedAction)
                yield return null;

            Args.State = (int)State.Finished;

            // The kill lands once the attack's action ends but before its cast finishes, and is
            // skipped if the victim is missing or already dead.
            if (victim != null && !victim.Dead)
                victim.Kill(attack.Desc.Death, Unit.Desc, Desc, false, false);

            while(!attack.FinishedCast)
                yield return null;
        }

        OnFinishedAction();
    }

    protected override void DoInterrupt()
    {
        // Either sub-ability can still be unset when the interrupt comes before its step started;
        // the implicit bool check skips it then.
        if (attack)
            attack.Interrupt();
        if (move)
            move.Interrupt();
        
        base.DoInterrupt();
    }
}
