/*
 * Description with no settings of its own; Logic points to TeleportAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class TeleportAbilityDesc : AbilityDesc
{
    #region Overrides

    public override Type Logic { get { return typeof(TeleportAbility); } }

    #endregion

}
