/*
 * Move-ahead settings for MoveAheadAbility, with a distance-to-obstacle value that defaults to 1.
 */
using System;

[Serializable]
public class MoveAheadAbilityDesc : AbilityDesc
{
    public float DistanceToObstacle = 1f;

    public override Type Logic
    {
        get { return typeof(MoveAheadAbility); }
    }
}
