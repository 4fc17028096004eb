/*
 * Ranged attack ability data whose Logic selects ThrowerSpell; it adds no fields.
 */
using System;

using UnityEngine;

[Serializable]
public class ThrowerSpellDesc : RangedAttackAbilityDesc
{
    public override Type Logic
    {
        get
        {
            return typeof(ThrowerSpell);
        }
    }
}
