/*
 * Attack ability data pairing an inner and an outer radius with their own damage; Logic selects
 * FireSpell.
 */
using System;
using UnityEngine;

public class FireSpellDesc : AttackAbilityDesc
{
    public float InnerRadius;
    public int InnerDamage;
    public float OuterRadius;
    public int OuterDamage;

    public override Type Logic
    {
        get
        {
            return typeof(FireSpell);
        }
    }
}
