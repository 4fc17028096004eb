using System;
using UnityEngine;

[Serializable]
public class FartAbilityDesc : AttackAbilityDesc
{
    public float DamageTick;
    public GasDesc Gas;

    public override Type Logic
    {
        get
        {
            return typeof(FartAbility);
        }
    }
}
