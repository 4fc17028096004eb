/*
 * Serializable card stat block: five ratings limited to 0..1 by inspector Range sliders, plus a
 * target area. Code can only read them.
 */
using UnityEngine;
using System;

[Serializable]
public class CardStats
{
    #region Properties

    /// <summary>
    /// Range bounds only the inspector slider; this class does not clamp values that are set by
    /// other means.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField]
    private float defense;

    [Range(0f, 1f)]
    [SerializeField]
    private float attack;

    [Range(0f, 1f)]
    [SerializeField]
    private float rangedAttack;

    [Range(0f, 1f)]
    [SerializeField]
    private float meleeAttack;

    [Range(0f, 1f)]
    [SerializeField]
    private float range;

    [SerializeField]
    TargetArea area;

    #endregion

    #region Properties

    public float MeleeAttack
    {
        get { return meleeAttack; }
    }

    public float RangedAttack
    {
        get { return rangedAttack; }
    }

    public float Attack
    {
        get { return attack; }
    }

    public float Defense
    {
        get { return defense; }
    }

    public float Range
    {
        get { return range; }
    }

    public TargetArea Area
    {
        get { return area; }
    }

    #endregion
}
