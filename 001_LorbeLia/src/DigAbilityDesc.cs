/*
 * Ability descriptor with an invulnerability option, run by DigAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class DigAbilityDesc : AbilityDesc
{
    public bool GrantInvulnerability;

    public override Type Logic
    {
        get
        {
            return typeof(DigAbility);
        }
    }
}
