/*
 * Raid settings: attack type, target grid box, kills in a row, return and lane options, and a
 * speed-up, for RaidAbility.
 */
using System;

[Serializable]
public class RaidAbilityDesc : AbilityDesc
{
    #region Types

    public enum RaidType
    {
        MeleeArea,
        MeleeLane,
        MeleeAhead,
        Ranged,
        MeleeAreaClosest,
    }
    #endregion

    #region Properties

    public bool Teleportation;
    public string AttackTag;
    public RaidType Type;
    /// <summary>
    /// Defaults are one kill in a row and an AlignX of 8.
    /// </summary>
    public int KillsInRow = 1;
    public GridDesc RaidGridMin;
    public GridDesc RaidGridMax;
    public int AlignX = 8;
    public bool Return;
    public bool ReturnToRandomLane;
    public bool StayInColumn;
    public float SpeedUp;

    #endregion

    #region Overrides

    public override Type Logic { get { return typeof(RaidAbility); } }

    #endregion

}
