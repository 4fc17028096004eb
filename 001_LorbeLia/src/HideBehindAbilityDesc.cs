/*
 * Ability descriptor naming a unit, run by HideBehindAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class HideBehindAbilityDesc : AbilityDesc
{
    public UnitDesc Unit;

    public override Type Logic
    {
        get
        {
            return typeof(HideBehindAbility);
        }
    }
}
