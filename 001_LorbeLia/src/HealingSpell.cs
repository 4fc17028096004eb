/*
 * Heals units on the Trolls side within HealingRadius of the cast point. IsValid stores that list
 * on args, and DoAction searches again before healing.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealingSpell : Ability
{
    public HealingSpell()
    {
    }

    public HealingSpellDesc Desc { get { return base.Desc as HealingSpellDesc; } }

    private List<Unit> GetTargets(Vector2 position)
    {
        return PausableSingleton<Stage>.Instance.Registry.GetUnits<Unit>(this, position, Desc.HealingRadius, null).FindAll((t) => t.Side == UnitSide.Trolls);
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
            return false;
        args.Targets = GetTargets(args.Position);
        return true;
    }

    protected override void DoAction()
    {
        base.DoAction();
        var targets = GetTargets(Args.Position);
        for (int i = 0; i < targets.Count; i++)
        {
            var unit = targets[i];
            // A negative Healing heals to full: MaxHitPoints 100 and HitPoints 30 give 70. A
            // Healing of zero heals nothing.
            var hp = Desc.Healing >= 0 ? Desc.Healing : unit.MaxHitPoints - unit.HitPoints;
            unit.Heal(hp, true);
        }
    }
}
