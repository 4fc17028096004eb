/*
 * Description with no settings of its own; Logic points to MoveTeleportationAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class MoveTeleportationAbilityDesc : AbilityDesc
{
    #region Overrides

    public override Type Logic { get { return typeof(MoveTeleportationAbility); } }

    #endregion
}
