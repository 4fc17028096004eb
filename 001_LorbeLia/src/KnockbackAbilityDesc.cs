/*
 * Ability descriptor adding invulnerability and knockback distance range, height and speed, run by
 * KnockbackAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class KnockbackAbilityDesc : AbilityDesc
{
    public bool GrantInvulnerability;
    public float MinDistance, MaxDistance, Height, Speed;

    public override Type Logic
    {
        get
        {
            return typeof(KnockbackAbility);
        }
    }
}
