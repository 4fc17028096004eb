/*
 * Describes an appearance ability, with an optional teleport and an idle grid cell, run by
 * AppearanceAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class AppearanceAbilityDesc : AbilityDesc
{
    public bool Teleportation;
    public GridDesc IdleGrid;

    public override Type Logic
    {
        get
        {
            return typeof(AppearanceAbility);
        }
    }
}
