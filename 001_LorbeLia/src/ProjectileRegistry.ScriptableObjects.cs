/*
 * Gives static access to projectile descriptors: a serialized list of all projectiles and thirteen
 * individually assigned fields, each exposed through a static property that reads the Singleton
 * Instance. The properties return their field directly, while the three lookups work only on the
 * list: null slots are skipped, Name is compared with ==, and the name-list overloads return null
 * for null or empty input. A projectile missing from the list can therefore be reached by property
 * but not by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all ProjectileDesc objects.
/// </summary>
public class ProjectileRegistry : Singleton<ProjectileRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Matches the count of the thirteen named projectile fields.
    /// </summary>
    public const int Length = 13;

    #endregion

    #region Variables (14)

    /// <summary>
    /// Searched by every lookup method; the named fields below are never consulted by them.
    /// </summary>
    [SerializeField]
    private List<ProjectileDesc> items;
    [RequiredField]
    [SerializeField]
    private ProjectileDesc thor_mjolnir_left;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc thor_mjolnir_right;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trollbomberman_bomb;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trolldwarf_ball;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trolldwarf_ball_up;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trollheadthrower_head;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trolllindwormair_air;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trolllindwormair_ground;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trolllindwormfireball;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trollnuker_spit;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trollnuker_spitdouble;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc trollslingshot_rock;
    [SerializeField]
    [RequiredField]
    private ProjectileDesc vikingrangedbow_arrow;

    #endregion

    #region Properties (14)

    public static List<ProjectileDesc> Items
    {
        // The list is returned by reference, not copied, so any change a caller makes is seen by
        // all later lookups.
        get { return Instance.items; }
    }

    public static ProjectileDesc Thor_Mjolnir_Left
    {
        // Returns the field as assigned, with no search of the list and no fallback.
        get { return Instance.thor_mjolnir_left; }
    }

    public static ProjectileDesc Thor_Mjolnir_Right
    {
        get { return Instance.thor_mjolnir_right; }
    }

    public static ProjectileDesc TrollBomberman_Bomb
    {
        get { return Instance.trollbomberman_bomb; }
    }

    public static ProjectileDesc TrollDwarf_Ball
    {
        get { return Instance.trolldwarf_ball; }
    }

    public static ProjectileDesc TrollDwarf_Ball_Up
    {
        get { return Instance.trolldwarf_ball_up; }
    }

    public static ProjectileDesc TrollHeadThrower_Head
    {
        get { return Instance.trollheadthrower_head; }
    }

    public static ProjectileDesc TrollLindwormAir_Air
    {
        get { return Instance.trolllindwormair_air; }
    }

    public static ProjectileDesc TrollLindwormAir_Ground
    {
        get { return Instance.trolllindwormair_ground; }
    }

    public static ProjectileDesc TrollLindwormFireball
    {
        get { return Instance.trolllindwormfireball; }
    }

    public static ProjectileDesc TrollNuker_Spit
    {
        get { return Instance.trollnuker_spit; }
    }

    public static ProjectileDesc TrollNuker_SpitDouble
    {
        get { return Instance.trollnuker_spitdouble; }
    }

    public static ProjectileDesc TrollSlingshot_Rock
    {
        get { return Instance.trollslingshot_rock; }
    }

    public static ProjectileDesc VikingRangedBow_Arrow
    {
        get { return Instance.vikingrangedbow_arrow; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static ProjectileDesc FindByName(string name)
    {
        // Null slots in the list are skipped before Name is read, so an unassigned element does
        // not throw; the match uses == against name.
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<ProjectileDesc> FindByNames(params string[] names)
    {
        // Null or empty input returns null, not an empty list; calling with no arguments also
        // lands here.
        if (names == null || names.Length == 0)
            return null;

        // Example: with names "a" and "z" and a list holding a, a null slot and b, the result is
        // just the a entry; the output follows the list's order, not the order of the names.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<ProjectileDesc> FindByNames(List<string> names)
    {
        // The same guard as the array overload, so both overloads return null for empty input.
        if (names == null || names.Count == 0)
            return null;

        // List.Contains scans the argument list for each registry entry, and FindAll returns an
        // empty list, never null, when nothing matches.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
