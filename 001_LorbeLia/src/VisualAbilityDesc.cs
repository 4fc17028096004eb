/*
 * Description with no settings of its own; Logic points to VisualAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class VisualAbilityDesc : AbilityDesc
{
    #region Overrides
    public override Type Logic { get { return typeof(VisualAbility); } }
    #endregion


}
