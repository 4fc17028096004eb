/*
 * Ability descriptor for lightning: a lightning definition, one of four targeting modes, an
 * accurate-hit chance, a multiplayer flag and a grid rectangle given by min and max cells. It is
 * run by LightningAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class LightningAbilityDesc : AbilityDesc
{
    public enum Mode
    {
        HitChance = 0,
        RandomTile = 1,
        Targeted = 2,
        HordePower = 3,
    }

    public LightningDesc Lightning;
    public Mode TargetMode;
    public float AccurateHitChance;
    public bool Multiplayer;
    public GridDesc GridMin;
    public GridDesc GridMax;

    public override Type Logic
    {
        get
        {
            return typeof(LightningAbility);
        }
    }
}
