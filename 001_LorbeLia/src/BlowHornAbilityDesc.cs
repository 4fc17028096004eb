/*
 * Ability descriptor with no extra fields, run by BlowHornAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class BlowHornAbilityDesc : AbilityDesc
{
    public override Type Logic
    {
        get
        {
            return typeof(BlowHornAbility);
        }
    }
}
