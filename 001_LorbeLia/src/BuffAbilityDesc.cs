/*
 * Ability descriptor adding a buff duration, run by BuffAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class BuffAbilityDesc : AbilityDesc
{
    public float BuffDuration;

    public override Type Logic
    {
        get
        {
            return typeof(BuffAbility);
        }
    }
}
