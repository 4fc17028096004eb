/*
 * Melee attack descriptor adding column, continuous-damage, damage tick and knockback distance
 * options, run by MeleeAttackAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class MeleeAttackAbilityDesc : AttackAbilityDesc
{
    public bool ColumnAttack;
    public bool ContinuousDamage;
    public float DamageTick;
    public bool Knockback;
    public float MinDistance, MaxDistance;

    public override Type Logic
    {
        get
        {
            return typeof(MeleeAttackAbility);
        }
    }
}
