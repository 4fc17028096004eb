/*
 * Ambush spawning settings that list grids, for SpawnAmbushTileAbility.
 */
using System;

[Serializable]
public class SpawnAmbushTileAbilityDesc : AbilityDesc
{
    public GridDesc[] Grids;

    public override Type Logic
    {
        get
        {
            return typeof(SpawnAmbushTileAbility);
        }
    }
}
