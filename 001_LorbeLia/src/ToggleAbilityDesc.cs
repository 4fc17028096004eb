/*
 * Holds a list of ability descriptions for ToggleAbility, which Logic names.
 */
using System;
using UnityEngine;

[Serializable]
public class ToggleAbilityDesc : AbilityDesc
{
    #region Properties

    public AbilityDesc[] Abilities;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(ToggleAbility); } }

    #endregion

}
