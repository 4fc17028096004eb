/*
 * Ability descriptor naming a victim unit, a delay, an idle cell and an attack tag, run by
 * GimpShowOffAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class GimpShowOffAbilityDesc : AbilityDesc
{
    public UnitDesc Victim;
    public float Delay;
    public GridDesc IdleGrid;
    public string AttackTag; 

    public override Type Logic
    {
        get
        {
            return typeof(GimpShowOffAbility);
        }
    }
}
