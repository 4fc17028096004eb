/*
 * Supporter Viking that disables lane swapping while its attack is valid and re-enables it when
 * the attack is not, checked each tick before the base AI runs.
 */
using UnityEngine;

public class VikingSupporterAI : VikingAI
{
    public string AttackTag;

    public string SwapLaneTag;

    private Ability attack;
    private Ability swapLane;

    protected override void Start()
    {
        base.Start();
        attack = GetAbility(AttackTag);
        swapLane = GetAbility(SwapLaneTag);
    }

    protected override void Advance()
    {
        if (attack.IsValid())
        {
            // Checking Disabled first keeps the ability from being removed or added twice.
            if (!swapLane.Disabled)
            {
                RemoveAbility(swapLane);
            }
        }
        else if (swapLane.Disabled)
        {
            AddAbility(swapLane);
        }

        base.Advance();
    }
}
