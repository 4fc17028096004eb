/*
 * Attack ability settings that add a speed and a hover-over time, for OdinSendRavenAbility.
 */
using System;

[Serializable]
public class OdinSendRavenAbilityDesc : AttackAbilityDesc
{
    #region Properties

    public float Speed;
    public float HoverOverTime;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(OdinSendRavenAbility); } }

    #endregion
}
