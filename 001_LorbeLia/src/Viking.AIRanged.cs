/*
 * Ranged Viking that turns to melee when it runs out of ammunition or when its melee attack
 * reports valid. Start removes the melee attack but keeps the reference for that check. The switch
 * coroutine waits until the unit is free, then under lock removes the ranged attack, plays the
 * melee visual and adds the melee attack.
 */
using System.Collections;
using UnityEngine;

public class VikingRangedAI : VikingAI
{
    public string RangedAttackTag;

    public string MeleeAttackTag;

    private RangedAttackAbility rangedAttack;

    private Ability meleeAttack;

    private AIState state;

    protected override void Start()
    {
        base.Start();

        // Cast to RangedAttackAbility so that OutOfAmmo can be read; the ability with this tag has
        // to be of that type.
        rangedAttack = (RangedAttackAbility) GetAbility(RangedAttackTag);
        meleeAttack = GetAbility(MeleeAttackTag);
        RemoveAbility(meleeAttack);
    }

    protected override void Advance()
    {
        switch (state)
        {
            case AIState.Ranged:
                // meleeAttack is queried even while removed, so the switch can happen with
                // ammunition left.
                if (rangedAttack.OutOfAmmo || meleeAttack.IsValid())
                {
                    StartPausableCoroutine(SwitchState());
                }
                break;
            case AIState.Transition:
                break;
            case AIState.Melee:
                break;
        }
        base.Advance();
    }

    private IEnumerator SwitchState()
    {
        state = AIState.Transition;
        while (Unit.Locked || Unit.Stunned)
        {
            yield return null;
        }
        Unit.Lock();
        RemoveAbility(rangedAttack);
        yield return StartPausableCoroutine(GetComponentInChildren<ToMeleeVisual>().SwitchState());
        AddAbility(meleeAttack);
        Unit.UnLock();
        state = AIState.Melee;
    }

    private enum AIState
    {
        Ranged,
        Transition,
        Melee,
    }
}
