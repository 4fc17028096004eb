using UnityEngine;
using System;

[Serializable]
public class FreezeVikingsAbilityDesc : AbilityDesc
{
    public float IceDuration;
    public float FreezeDuration;

    public override Type Logic
    {
        get
        {
            return typeof(FreezeVikingsAbility);
        }
    }
}
