/*
 * Description with no settings of its own; Logic points to MoveToPointAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class MoveToPointAbilityDesc : AbilityDesc
{
    #region Overrides

    public override Type Logic { get { return typeof(MoveToPointAbility); } }

    #endregion

}
