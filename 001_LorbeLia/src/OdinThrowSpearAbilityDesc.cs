/*
 * Attack ability settings with epicentre, near and far damage plus tile damage, for
 * OdinThrowSpearAbility.
 */
using System;

[Serializable]
public class OdinThrowSpearAbilityDesc : AttackAbilityDesc
{
    #region Properties

    public int EpicentreDamage;
    public int NearDamage;
    public int FarDamage;
    public int TileDamage;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(OdinThrowSpearAbility); } }

    #endregion
}
