/*
 * A ranged attack that fires one projectile per entry of Desc.Angles, paired with the Offsets
 * entry of the same index, so Offsets needs at least as many entries as Angles.
 */
using UnityEngine;

/// <summary>
/// Выстрел из множества стрел
/// </summary>
public class MultishotRangedAttackAbility : RangedAttackAbility 
{
    public MultishotRangedAttackAbility()
    {
    }

    public MultishotRangedAttackAbilityDesc Desc
    {
        get { return base.Desc as MultishotRangedAttackAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (OutOfAmmo)
        {
            return false;
        }

        // With ammo left, a unit in the melee front line is enough; otherwise any angle must have
        // a target in range.
        if (UnitExistsMatchLine(MeleeFrontRange))
        {
            return true;
        }

        for (int i = 0; i < Desc.Angles.Length; i++)
        {
            if (CheckRange(Desc.Angles[i], Desc.Offsets[i]))
            {
                return true;
            }
        }

        return false;
    }

    protected override void Shot()
    {
        for (int i = 0; i < Desc.Angles.Length; i++)
        {
            CreateProjectile(Desc.Angles[i], Desc.Offsets[i]);
        }
    }
}
