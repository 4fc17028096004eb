/*
 * Ability descriptor adding a heal tick, heal points and heal area, run by HealAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class HealAbilityDesc : AbilityDesc
{
    public float HealTick;
    public float HealPoints;
    public GasDesc HealArea;

    public override Type Logic
    {
        get
        {
            return typeof(HealAbility);
        }
    }
}
