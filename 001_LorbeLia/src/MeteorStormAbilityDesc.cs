/*
 * Meteor storm settings: which meteor to drop and the grid box that targets must fall in. Logic
 * maps them to MeteorStormAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class MeteorStormAbilityDesc : AbilityDesc
{
    #region Properties
    public MeteorDesc Meteor;
    public GridDesc GridMin;
    public GridDesc GridMax;
    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(MeteorStormAbility); } }

    #endregion
}
