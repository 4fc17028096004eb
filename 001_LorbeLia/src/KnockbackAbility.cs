/*
 * Pushes the unit standing in line ahead of the caster. Casting stores that unit as the target,
 * and the action makes the target cast its own MoveKnockbackAbility toward a point a random
 * MinDistance to MaxDistance away.
 */
using UnityEngine;

public class KnockbackAbility : Ability
{
    public KnockbackAbility()
    {

    }

    public KnockbackAbilityDesc Desc
    {
        get { return base.Desc as KnockbackAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
        {
            return false;
        }

        return UnitExistsMatchLine(MeleeFrontRange);
    }

    protected override void DoCast()
    {
        base.DoCast();

        Args.Target = GetFrontUnitMatchLine(Desc.MeleeFrontRange);
    }

    protected override void DoAction()
    {
        base.DoAction();

        Facing abilityFacing = Unit.GetAbilityFacing(Desc.Direction);

        Unit target = Args.Target;
        if (target)
        {
            Ability knockback = target.AI.GetComponent<MoveKnockbackAbility>();
            if (knockback != null)
            {
                float distance = Random.Range(Desc.MinDistance, Desc.MaxDistance);

                // Facing right adds the distance along +x and any other facing subtracts it, so a
                // target at x 3 pushed 2.5 while facing left lands at x 0.5.
                Vector2 targetPos = target.Position + (abilityFacing == Facing.Right ? 1 : -1) * Vector2.right * distance;

                target.AI.Cast(knockback, new AbilityArgs { Position = targetPos });
            }
        }
    }
}
