/*
 * Bomb projectile entity whose prefab directory is "Projectiles", with an epicentre offset, three
 * damage tiers and a damage mask.
 */
using UnityEngine;

public class BombDesc : EntityDesc
{
    #region Overrides

    public override string PrefabDir { get { return "Projectiles"; } }

    #endregion

    #region Properties

    public int EpicenterOffset;
    public int EpicentreDamage;
    public int NearDamage;
    public int FarDamage;
    public DamageMask DamageType;

    #endregion
}
