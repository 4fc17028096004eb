/*
 * Provides static access to pickable descriptors: a serialized list of all pickables plus nine
 * named fields, each returned by a static property through the Singleton Instance. Lookups by name
 * search only the list, skip null slots and compare Name with ==. The name-list overloads return
 * null for null or empty input and otherwise a new list holding the matching entries in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all PickableDesc objects.
/// </summary>
public class PickableRegistry : Singleton<PickableRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Equals the number of named pickable fields below.
    /// </summary>
    public const int Length = 9;

    #endregion

    #region Variables (10)

    /// <summary>
    /// Only this list is searched by name; a pickable set in a named field but missing here is
    /// still reachable through its property but not through the lookups.
    /// </summary>
    [SerializeField]
    private List<PickableDesc> items;
    [RequiredField]
    [SerializeField]
    private PickableDesc pickablecard;
    [SerializeField]
    [RequiredField]
    private PickableDesc pickablefood;
    [SerializeField]
    [RequiredField]
    private PickableDesc pickablefoodbig;
    [SerializeField]
    [RequiredField]
    private PickableDesc pickablefoodtutorial;
    [SerializeField]
    [RequiredField]
    private PickableDesc pickablegold1;
    [RequiredField]
    [SerializeField]
    private PickableDesc pickablegold2;
    [SerializeField]
    [RequiredField]
    private PickableDesc pickablegold3;
    [SerializeField]
    [RequiredField]
    private PickableDesc pickableinfocard;
    [SerializeField]
    [RequiredField]
    private PickableDesc pickablemystery;

    #endregion

    #region Properties (10)

    public static List<PickableDesc> Items
    {
        // Returns the live serialized list, so a caller that edits it changes what the lookups
        // find.
        get { return Instance.items; }
    }

    public static PickableDesc PickableCard
    {
        get { return Instance.pickablecard; }
    }

    public static PickableDesc PickableFood
    {
        get { return Instance.pickablefood; }
    }

    public static PickableDesc PickableFoodBig
    {
        get { return Instance.pickablefoodbig; }
    }

    public static PickableDesc PickableFoodTutorial
    {
        get { return Instance.pickablefoodtutorial; }
    }

    public static PickableDesc PickableGold1
    {
        get { return Instance.pickablegold1; }
    }

    public static PickableDesc PickableGold2
    {
        get { return Instance.pickablegold2; }
    }

    public static PickableDesc PickableGold3
    {
        get { return Instance.pickablegold3; }
    }

    public static PickableDesc PickableInfoCard
    {
        get { return Instance.pickableinfocard; }
    }

    public static PickableDesc PickableMystery
    {
        get { return Instance.pickablemystery; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static PickableDesc FindByName(string name)
    {
        // The desc != null test comes first so an empty slot never has its Name read.
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<PickableDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        // Example: with names "p1" and "p1" and a list holding p1, p2 and p1 again, the result is
        // both p1 entries, once each; the repeated argument adds nothing.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<PickableDesc> FindByNames(List<string> names)
    {
        // Returns null for a null or empty list of names, so callers must tell null apart from an
        // empty result.
        if (names == null || names.Count == 0)
            return null;

        // When nothing matches, FindAll returns an empty list rather than null.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
