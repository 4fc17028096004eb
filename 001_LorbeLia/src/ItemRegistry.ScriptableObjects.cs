/*
 * Holds item descriptors for lookup: a serialized list of all items and seven individually
 * assigned fields, each exposed as a static property that reads the Singleton Instance. The three
 * lookup methods follow one rule set: null list slots are skipped, names are compared with ==, and
 * the name-list overloads return null for null or empty input but an empty list when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all ItemDesc objects.
/// </summary>
public class ItemRegistry : Singleton<ItemRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Same as the count of the seven named item fields; nothing in this class compares it with the
    /// size of the list.
    /// </summary>
    public const int Length = 7;

    #endregion

    #region Variables (8)

    [SerializeField]
    private List<ItemDesc> items;
    [RequiredField]
    [SerializeField]
    private ItemDesc barrels;
    [SerializeField]
    [RequiredField]
    private ItemDesc bomberbarrel;
    [RequiredField]
    [SerializeField]
    private ItemDesc ram;
    [SerializeField]
    [RequiredField]
    private ItemDesc shieldmetal;
    [RequiredField]
    [SerializeField]
    private ItemDesc shieldmetalspikes;
    [SerializeField]
    [RequiredField]
    private ItemDesc shieldwood;
    [RequiredField]
    [SerializeField]
    private ItemDesc shieldwoodspikes;

    #endregion

    #region Properties (8)

    public static List<ItemDesc> Items
    {
        // Hands out the serialized list itself rather than a copy, so any change a caller makes is
        // seen by all later lookups.
        get { return Instance.items; }
    }

    public static ItemDesc Barrels
    {
        get { return Instance.barrels; }
    }

    public static ItemDesc BomberBarrel
    {
        get { return Instance.bomberbarrel; }
    }

    public static ItemDesc Ram
    {
        get { return Instance.ram; }
    }

    public static ItemDesc ShieldMetal
    {
        get { return Instance.shieldmetal; }
    }

    public static ItemDesc ShieldMetalSpikes
    {
        get { return Instance.shieldmetalspikes; }
    }

    public static ItemDesc ShieldWood
    {
        get { return Instance.shieldwood; }
    }

    public static ItemDesc ShieldWoodSpikes
    {
        get { return Instance.shieldwoodspikes; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static ItemDesc FindByName(string name)
    {
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<ItemDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        // Each list entry is tested with LINQ Contains over the array, so the work grows with the
        // list size times the number of names.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<ItemDesc> FindByNames(List<string> names)
    {
        if (names == null || names.Count == 0)
            return null;

        // List.Contains on the argument list does the same linear scan as the array overload
        // above, and the result is built the same way.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
