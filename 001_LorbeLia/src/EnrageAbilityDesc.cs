using System;
using UnityEngine;

[Serializable]
public class EnrageAbilityDesc : AbilityDesc
{
    public float BuffDuration;

    public override Type Logic
    {
        get
        {
            return typeof(EnrageAbility);
        }
    }
}
