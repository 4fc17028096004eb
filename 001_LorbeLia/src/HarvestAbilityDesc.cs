/*
 * Ability descriptor with no extra fields, run by HarvestAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class HarvestAbilityDesc : AbilityDesc
{
    public override Type Logic
    {
        get
        {
            return typeof(HarvestAbility);
        }
    }
}
