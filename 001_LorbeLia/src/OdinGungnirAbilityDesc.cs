/*
 * Ability settings with a grid box from GridMin to GridMax, for OdinGungnirAbility.
 */
using System;

[Serializable]
public class OdinGungnirAbilityDesc : AbilityDesc
{
    #region Properties

    public GridDesc GridMin;
    public GridDesc GridMax;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(OdinGungnirAbility); } }

    #endregion
}
