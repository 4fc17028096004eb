/*
 * Stilts Viking that casts its reincarnate ability with Index 1 on every tick while health is
 * under ReincarnateHealth, and once more when it dies, before the base death handling.
 */
using UnityEngine;

public class VikingStiltsAI : VikingAI
{
    public string ReincarnateTag;

    public float ReincarnateHealth;

    private Ability reincarnate;

    protected override void Start()
    {
        base.Start();
        reincarnate = GetAbility(ReincarnateTag);
    }

    protected override void Advance()
    {
        if (Unit.HealthPercent < ReincarnateHealth)
        {
            reincarnate.Cast(new AbilityArgs {Index = 1});
        }
        base.Advance();
    }

    public override void OnDie(DeathArgs args)
    {
        reincarnate.Cast(new AbilityArgs {Index = 1});
        base.OnDie(args);
    }
}
