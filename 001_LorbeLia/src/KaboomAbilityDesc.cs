/*
 * Ability descriptor with an epicenter offset, damage at the epicentre, near and far, and a damage
 * type, run by KaboomAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class KaboomAbilityDesc : AbilityDesc
{
    public int EpicenterOffset;
    public int EpicentreDamage;
    public int NearDamage;
    public int FarDamage;
    public DamageMask DamageType;

    public override Type Logic
    {
        get
        {
            return typeof(KaboomAbility);
        }
    }
}
