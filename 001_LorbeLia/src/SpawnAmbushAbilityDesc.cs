/*
 * Ambush spawning settings with a count, for SpawnAmbushAbility.
 */
using System;

[Serializable]
public class SpawnAmbushAbilityDesc : AbilityDesc
{
    public int Count;

    public override Type Logic
    {
        get
        {
            return typeof(SpawnAmbushAbility);
        }
    }
}
