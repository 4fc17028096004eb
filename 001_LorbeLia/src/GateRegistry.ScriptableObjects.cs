/*
 * Gives static access to gate descriptors held by one Singleton instance: a serialized list of all
 * gates plus three separately assigned gate fields. Every static property and lookup reads through
 * Instance, so that instance must be available before any of them is called. The lookups search
 * only the list and never the named fields, so a named gate can be found by name only if it is
 * also in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all GateDesc objects.
/// </summary>
public class GateRegistry : Singleton<GateRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Equals the number of named gate fields below.
    /// </summary>
    public const int Length = 3;

    #endregion

    #region Variables (4)

    [SerializeField]
    private List<GateDesc> items;
    [SerializeField]
    [RequiredField]
    private GateDesc gate_bridge;
    [RequiredField]
    [SerializeField]
    private GateDesc gate_mountaincave;
    [RequiredField]
    [SerializeField]
    private GateDesc gate_vikingship;

    #endregion

    #region Properties (4)

    public static List<GateDesc> Items
    {
        // Returns the serialized list itself, not a copy, so a caller that adds or removes entries
        // changes what every later lookup sees.
        get { return Instance.items; }
    }

    public static GateDesc Gate_Bridge
    {
        get { return Instance.gate_bridge; }
    }

    public static GateDesc Gate_MountainCave
    {
        get { return Instance.gate_mountaincave; }
    }

    public static GateDesc Gate_VikingShip
    {
        get { return Instance.gate_vikingship; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static GateDesc FindByName(string name)
    {
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<GateDesc> FindByNames(params string[] names)
    {
        // Null or empty input returns null rather than an empty list, so callers must check for
        // null; a call with no arguments also ends here.
        if (names == null || names.Length == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<GateDesc> FindByNames(List<string> names)
    {
        if (names == null || names.Count == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
