/*
 * Ability descriptor adding debuff duration, tick interval and gas area, run by DebuffAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class DebuffAbilityDesc : AbilityDesc
{
    public float DebuffDuration;
    public float Tick;
    public GasDesc Area;

    public override Type Logic
    {
        get
        {
            return typeof(DebuffAbility);
        }
    }
}
