/*
 * Puts ice on units within IceRadius of the cast point and a plain freeze on the other units
 * within FreezeRadius, so no unit gets both.
 */
using UnityEngine;

public class FimbulwinterSpell : Ability
{
    /// <summary>
    /// Padding added to every search radius: an IceRadius of 1 searches 1.45.
    /// </summary>
    private const float UnitTargetRadius = 0.45f;
    
    public FimbulwinterSpell()
    {
    }

    public FimbulwinterSpellDesc Desc { get { return base.Desc as FimbulwinterSpellDesc; } }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
            return false;
        // Stores the ice-radius units on args, and DoAction searches again when it runs.
        args.Targets = GetTargets(args, Desc.IceRadius);
        return true;
    }

    private System.Collections.Generic.List<Unit> GetTargets(AbilityArgs args, float radius)
    {
        var worldPosition = PausableSingleton<Stage>.Instance.Field.ToWorld(args.Grid);
        // The horizontal position comes from the cast point and the vertical position from the
        // world position of the targeted grid row.
        var position = new Vector2(args.Position.x, worldPosition.y);
        return GetUnitsMatchCircle(position, radius + UnitTargetRadius);
    }

    protected override void DoAction()
    {
        base.DoAction();

        var iceTargets = GetTargets(Args, Desc.IceRadius);
        for (int i = 0; i < iceTargets.Count; i++)
        {
            var unit = iceTargets[i];
            unit.OnIce(Desc.IceDuration, Desc.FreezeDuration);
        }

        var targets = GetTargets(Args, Desc.FreezeRadius);
        targets.RemoveAll((unit) =>
        {
            return iceTargets.Contains(unit);
        });

        for (int i = 0; i < targets.Count; i++)
        {
            var unit = targets[i];
            unit.OnFreeze(Desc.FreezeDuration);
        }
    }
}
