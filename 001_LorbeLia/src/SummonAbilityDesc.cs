/*
 * Summon settings: a spawn block and a SpawnOnMyLane flag, for SummonAbility.
 */
using System;

[Serializable]
public class SummonAbilityDesc : AbilityDesc
{
    #region Properties

    public bool SpawnOnMyLane;
    public SpawnBlockDesc SpawnBlock;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(SummonAbility); } }

    #endregion
}
