/*
 * Ranged attack settings: projectile, ammo, and options such as lobbing, returning and falling,
 * for RangedAttackAbility. MultishotRangedAttackAbilityDesc extends these settings.
 */
using System;
using UnityEngine;

[Serializable]
public class RangedAttackAbilityDesc : AttackAbilityDesc
{
    #region Properties

    public ProjectileDesc Projectile;
    public int Ammo;
    public bool Lobbing;
    public bool Return;
    public bool Falling;
    public bool DestroyProjectile;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(RangedAttackAbility); } }

    #endregion

}
