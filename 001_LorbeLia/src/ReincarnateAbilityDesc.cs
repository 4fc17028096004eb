/*
 * Ability settings naming the unit to reincarnate as and a list of offsets, for
 * ReincarnateAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class ReincarnateAbilityDesc : AbilityDesc
{
    #region Properties

    public UnitDesc Reincarnation;
    public Vector2[] Offsets;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(ReincarnateAbility); } }

    #endregion

}
