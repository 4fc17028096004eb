using UnityEngine;


public class ThrowerSpell : Ability {
    public ThrowerSpellDesc Desc {
        get { return base.Desc as ThrowerSpellDesc; }
    }


    public ThrowerSpell() {
    }
    

    protected override void DoAction() {
        base.DoAction();

        // Spawns off-field on the clicked row: column -4 for Backward (left), one past the last column
        // otherwise.
        Projectile p = PausableSingleton<Stage>.Instance.AddProjectile(
            new Grid((Desc.Direction == AbilityDirection.Backward) ? -4 : PausableSingleton<Stage>.Instance.Field.Max.x + 1,
            Args.Grid.y),
            Desc.Projectile);

        p.AbilityDesc = Desc;
        p.EnemySide = UnitSide.Vikings;
        // The projectile faces the opposite way to the spawn side so it crosses the row toward the
        // field.
        p.MoveFacing = (Desc.Direction == AbilityDirection.Backward ? Facing.Right : Facing.Left);
    }
}
