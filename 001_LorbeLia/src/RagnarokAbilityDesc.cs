/*
 * Ability settings for tile damage, tile count and a column range, for RagnarokAbility.
 */
using System;

[Serializable]
public class RagnarokAbilityDesc : AbilityDesc
{
    #region Properties

    public int TileDamage;
    public int TileCount;
    public int FromColumn;
    public int ToColumn;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(RagnarokAbility); } }

    #endregion

}
