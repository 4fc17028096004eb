/*
 * Lane swap settings for SwapLaneAbility: a mode of Relative, Range or Enemy, an X offset that
 * defaults to 1, and a Y range.
 */
using System;

[Serializable]
public class SwapLaneAbilityDesc : AbilityDesc
{
    #region Types
    public enum SwapMode
    {
        Relative,
        Range,
        Enemy
    }
    #endregion

    #region Properties

    public SwapMode Mode;
    public float XOffset = 1.0f;
    public int RangeMinY;
    public int RangeMaxY;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(SwapLaneAbility); } }

    #endregion
}
