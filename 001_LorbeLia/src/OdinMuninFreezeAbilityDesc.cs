/*
 * Ability settings with a grid box from GridMin to GridMax, for OdinMuninFreezeAbility.
 */
using System;

[Serializable]
public class OdinMuninFreezeAbilityDesc : AbilityDesc
{
    #region Properties

    public GridDesc GridMin;
    public GridDesc GridMax;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(OdinMuninFreezeAbility); } }

    #endregion

}
