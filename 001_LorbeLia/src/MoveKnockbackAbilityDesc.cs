/*
 * Knockback movement settings with a speed, paired with MoveKnockbackAbility through Logic.
 */
using System;

[Serializable]
public class MoveKnockbackAbilityDesc : AbilityDesc
{
    #region Properties

    public float Speed;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(MoveKnockbackAbility); } }

    #endregion
}
