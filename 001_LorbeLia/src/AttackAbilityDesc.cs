/*
 * Abstract base for damaging abilities. It adds damage, status effect, range, smash, crit and
 * damage-type settings on top of the ability fields.
 */
using UnityEngine;
using System;

[Serializable]
public abstract class AttackAbilityDesc : AbilityDesc
{
    public bool OneShot;
    public int Damage;
    public StatusEffectMask StatusEffect;
    public int StatusEffectTickCount;
    public float Range = 1.0f;
    public int SmashDamage = 1;
    public bool SmashObstacles;
    public bool CanCrit;
    public bool IgnoreItem;
    public DamageMask DamageType = DamageMask.Physical;
}
