/*
 * Damages units around the cast point in two bands. Units within InnerRadius take InnerDamage as a
 * one-shot hit. Units outside that band but within OuterRadius take OuterDamage as a normal hit.
 * DoAction searches for targets again instead of reading the args.Targets that IsValid set.
 */
using UnityEngine;

public class FireSpell : Ability
{
    private const float UnitTargetRadius = 0.45f;

    public FireSpell()
    {
    }

    public FireSpellDesc Desc { get { return base.Desc as FireSpellDesc; } }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
            return false;
        args.Targets = GetTargets(args, Desc.InnerRadius);
        return true;
    }

    private System.Collections.Generic.List<Unit> GetTargets(AbilityArgs args, float radius)
    {
        var worldPosition = PausableSingleton<Stage>.Instance.Field.ToWorld(args.Grid);
        // The x comes from the cast point and the y from the world position of the grid row, and
        // the radius is padded by 0.45.
        var position = new Vector2(args.Position.x, worldPosition.y);
        return GetUnitsMatchCircle(position, radius + UnitTargetRadius);
    }

    protected override void DoAction()
    {
        base.DoAction();

        var innerTargets = GetTargets(Args, Desc.InnerRadius);
        for (int i = 0; i < innerTargets.Count; i++)
        {
            var unit = innerTargets[i];
            var hitArgs = new HitArgs(AttackType.Ranged, Desc, null, this);
            hitArgs.OneShot = true;
            hitArgs.Damage = Desc.InnerDamage;
            unit.Hit(hitArgs);
        }

        var targets = GetTargets(Args, Desc.OuterRadius);
        // Drops units already hit by the inner band, so each unit is hit only once.
        targets.RemoveAll((unit) =>
        {
            return innerTargets.Contains(unit);
        });

        for (int i = 0; i < targets.Count; i++)
        {
            var unit = targets[i];
            var hitArgs = new HitArgs(AttackType.Ranged, Desc, null, this);
            hitArgs.OneShot = false;
            hitArgs.Damage = Desc.OuterDamage;
            unit.Hit(hitArgs);
        }
    }
}
