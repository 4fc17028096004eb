/*
 * Patrol settings that list grid points, for PatrolAbility.
 */
using System;

[Serializable]
public class PatrolAbilityDesc : AbilityDesc
{
    #region Overrides

    public override Type Logic { get { return typeof(PatrolAbility); } }

    public GridDesc[] Points;
    #endregion
}
