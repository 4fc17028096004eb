/*
 * Ranged attack settings extended with per-shot angle and offset arrays, for
 * MultishotRangedAttackAbility.
 */
using System;

[Serializable]
public class MultishotRangedAttackAbilityDesc : RangedAttackAbilityDesc
{
    #region Properties

    public float[] Angles;
    public int[] Offsets;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(MultishotRangedAttackAbility); } }

    #endregion
}
