/*
 * Freeze settings: a radius and a duration for both the ice and the freeze effects, for
 * OdinFreezeAbility.
 */
using System;

[Serializable]
public class OdinFreezeAbilityDesc : AbilityDesc
{
    #region Properties

    public float IceRadius;
    public float IceDuration;
    public float FreezeRadius;
    public float FreezeDuration;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(OdinFreezeAbility); } }

    #endregion
}
