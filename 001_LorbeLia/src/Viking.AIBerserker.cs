/*
 * Viking that swaps its normal attack for a berserk one once health falls below 65 percent. Start
 * keeps the berserk ability removed until then. The switch runs as a pausable coroutine that drops
 * the normal attack, waits until the unit is free, plays the melee visual while locked, buffs the
 * unit and enables the berserk attack.
 */
using System.Collections;
using UnityEngine;

public class VikingBerserkerAI : VikingAI
{
    public string NormalAttackTag;

    public string AttackBerserkTag;

    private Ability attackBerserk;

    private Ability normalAttack;

    private AIState state;

    protected override void Start()
    {
        base.Start();
        normalAttack = GetAbility(NormalAttackTag);
        attackBerserk = GetAbility(AttackBerserkTag);
        RemoveAbility(attackBerserk);
    }

    protected override void Advance()
    {
        switch (state)
        {
            case AIState.Normal:
                // Once SwitchState has set Transition, this case no longer runs, so the coroutine
                // is not restarted.
                if (Unit.HealthPercent < 0.65f)
                {
                    StartPausableCoroutine(SwitchState());
                }
                break;
            case AIState.Transition:
                break;
            case AIState.Berserk:
                break;
        }
        base.Advance();
    }

    private IEnumerator SwitchState()
    {
        state = AIState.Transition;
        RemoveAbility(normalAttack);
        // Waits until the last normal attack cast has finished and the unit is neither locked nor
        // stunned, so the visual change does not cut into an action.
        while (!normalAttack.FinishedCast || Unit.Locked || Unit.Stunned)
        {
            yield return null;
        }
        Unit.Lock();
        yield return StartPausableCoroutine(GetComponentInChildren<ToMeleeVisual>().SwitchState());
        Unit.OnBuff(float.MaxValue);
        AddAbility(attackBerserk);
        Unit.UnLock();
        state = AIState.Berserk;
    }

    private enum AIState
    {
        Normal,
        Transition,
        Berserk
    }
}
