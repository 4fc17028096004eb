/*
 * Ability data that carries a TeleportAbilityDesc; Logic selects TeleportSpell to run it.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleportSpellDesc : AbilityDesc
{
    public TeleportAbilityDesc TeleportAbility;
    public override Type Logic
    {
        get
        {
            return typeof(TeleportSpell);
        }
    }
}
