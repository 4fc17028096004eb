/*
 * Ram-carrying Viking that falls back to melee when its item's hit points run out. While in
 * Normal, it also casts knockback by hand whenever that ability is ready and valid. The switch
 * coroutine waits until the unit is free and locks it. It then removes the ram attack and
 * knockback, plays the melee visual and enables the melee attack, which Start keeps removed until
 * then.
 */
using System.Collections;
using UnityEngine;

public class VikingRamBokkAI : VikingAI
{
    public string RamAttackTag;

    public string MeleeAttackTag;

    public string KnockbackTag;
    private Ability ramAttack;
    private Ability meleeAttack;
    private Ability knockback;

    private AIState state;

    protected override void Start()
    {
        base.Start();
        ramAttack = GetAbility(RamAttackTag);
        meleeAttack = GetAbility(MeleeAttackTag);
        knockback = GetAbility(KnockbackTag);
        RemoveAbility(meleeAttack);
    }

    protected override void Advance()
    {
        switch (state)
        {
            case AIState.Normal:
                if (Unit.ItemHitPoints <= 0)
                {
                    StartPausableCoroutine(SwitchState());
                }
                // Checked on every Normal tick alongside the hit point test; once Transition is
                // set, knockback is no longer cast here.
                if (knockback.IsReady && knockback.IsValid())
                {
                    knockback.Cast();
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
        // Waits out any lock or stun, so the unit is not locked on top of another action.
        while (Unit.Locked || Unit.Stunned)
        {
            yield return null;
        }
        Unit.Lock();
        RemoveAbility(ramAttack);
        RemoveAbility(knockback);
        yield return StartPausableCoroutine(GetComponentInChildren<ToMeleeVisual>().SwitchState());
        AddAbility(meleeAttack);
        Unit.UnLock();
        state = AIState.Melee;
    }

    private enum AIState
    {
        Normal,
        Transition,
        Melee
    }
}
