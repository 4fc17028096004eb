/*
 * Entity description for projectiles, whose PrefabDir is fixed to "Projectiles".
 */
using System;
using UnityEngine;

[Serializable]
public class ProjectileDesc : EntityDesc
{
    public float Speed;
    public int Charges;
    public bool PassThroughObstacle;
    public float SplashWidth;

    public ProjectileDesc ()
    {
    }

    public override string PrefabDir
    {
        get { return "Projectiles"; }
    }
}
