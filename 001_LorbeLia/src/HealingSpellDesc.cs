/*
 * Ability data with a healing amount and radius; Logic selects HealingSpell to run it.
 */
using System;
using UnityEngine;

[Serializable]
public class HealingSpellDesc : AbilityDesc
{
    public int Healing;
    public float HealingRadius;

    public override Type Logic
    {
        get
        {
            return typeof(HealingSpell);
        }
    }
}
