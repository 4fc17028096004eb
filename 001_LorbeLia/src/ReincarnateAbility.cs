/*
 * Replaces the unit with a new Viking of the Reincarnation type. The Viking is placed at an offset
 * from this ability's position and keeps the old unit's health percentage. The old unit and this
 * ability's GameObject are then removed.
 */
using UnityEngine;

public class ReincarnateAbility : Ability
{
    public ReincarnateAbility() { }

    public ReincarnateAbilityDesc Desc
    {
        get { return base.Desc as ReincarnateAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
        {
            return false;
        }

        return this.UnitExistsMatchLine(MeleeFrontRange);
    }

    protected override void DoCast()
    {
        // Negative indexes become 0, because Args.Index selects the entry in Offsets.
        Args.Index = Args.Index < 0 ? 0 : Args.Index;

        base.DoCast();
    }

    protected override void DoAction()
    {
        base.DoAction();

        this.Reincarnate();
    }

    private void Reincarnate()
    {
        Unit reborn = Stage.Instance.AddViking(new Grid(), (VikingDesc)(object)this.Desc.Reincarnation, false);
        reborn.Position = (Vector2)Transform.position + this.Desc.Offsets[Args.Index];
        reborn.StartingHealthPercent = (this.Unit ? this.Unit.HealthPercent : 0f);

        if (this.Unit)
        {
            Stage.Instance.DestroyUnit(this.Unit);
        }

        PoolService.Destroy(GameObject);

        // If there was no unit or it had no health left, the reborn unit is killed at once.
        if (reborn.StartingHealthPercent < float.Epsilon)
        {
            reborn.Kill(Death.Regular, this.Unit ? this.Unit.Desc : null, this.Desc);
        }
    }

    public override void OnDie(DeathArgs args) { }
}
