/*
 * Ability descriptor naming an ice-wall Viking and a grid column, run by IceWallAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class IceWallAbilityDesc : AbilityDesc
{
    public VikingDesc IceWall;
    public int GridX;

    public override Type Logic
    {
        get
        {
            return typeof(IceWallAbility);
        }
    }
}
