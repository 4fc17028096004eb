/*
 * Attack ability data with separate radius and duration settings for ice and for freeze; Logic
 * selects FimbulwinterSpell.
 */
using System;
using UnityEngine;

[Serializable]
public class FimbulwinterSpellDesc : AttackAbilityDesc
{
    public float  IceRadius;
    public float  IceDuration;
    public float  FreezeRadius;
    public float  FreezeDuration;

    public override Type Logic
    {
        get
        {
            return typeof(FimbulwinterSpell);
        }
    }
}
