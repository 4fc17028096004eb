/*
 * Registers the mystery drop table descriptors: a serialized list of all tables plus nine named
 * fields, each exposed as a static property that reads the Singleton Instance. Name lookups scan
 * only the list, skip null slots and compare Name with ==, while the named properties return their
 * field as assigned without searching. The two name-list overloads behave alike: null for null or
 * empty input, otherwise a new list in the order of the registry list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all MysteryDropTableDesc objects.
/// </summary>
public class MysteryDropTableRegistry : Singleton<MysteryDropTableRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Matches the nine named table fields; nothing here ties it to the size of the serialized
    /// list.
    /// </summary>
    public const int Length = 9;

    #endregion

    #region Variables (10)

    /// <summary>
    /// The only collection the lookup methods search; a table assigned to a named field but left
    /// out of this list cannot be found by name.
    /// </summary>
    [SerializeField]
    private List<MysteryDropTableDesc> items;
    [RequiredField]
    [SerializeField]
    private MysteryDropTableDesc mysterydroptable_1;
    [SerializeField]
    [RequiredField]
    private MysteryDropTableDesc mysterydroptable_1_5;
    [RequiredField]
    [SerializeField]
    private MysteryDropTableDesc mysterydroptable_2;
    [RequiredField]
    [SerializeField]
    private MysteryDropTableDesc mysterydroptable_2_5;
    [RequiredField]
    [SerializeField]
    private MysteryDropTableDesc mysterydroptable_3;
    [RequiredField]
    [SerializeField]
    private MysteryDropTableDesc mysterydroptable_3_5;
    [SerializeField]
    [RequiredField]
    private MysteryDropTableDesc mysterydroptable_4;
    [RequiredField]
    [SerializeField]
    private MysteryDropTableDesc mysterydroptable_4_5;
    [SerializeField]
    [RequiredField]
    private MysteryDropTableDesc mysterydroptable_5;

    #endregion

    #region Properties (10)

    public static List<MysteryDropTableDesc> Items
    {
        get { return Instance.items; }
    }

    public static MysteryDropTableDesc MysteryDropTable_1
    {
        // Returns the field as assigned, with no search and no fallback to the list.
        get { return Instance.mysterydroptable_1; }
    }

    public static MysteryDropTableDesc MysteryDropTable_1_5
    {
        get { return Instance.mysterydroptable_1_5; }
    }

    public static MysteryDropTableDesc MysteryDropTable_2
    {
        get { return Instance.mysterydroptable_2; }
    }

    public static MysteryDropTableDesc MysteryDropTable_2_5
    {
        get { return Instance.mysterydroptable_2_5; }
    }

    public static MysteryDropTableDesc MysteryDropTable_3
    {
        get { return Instance.mysterydroptable_3; }
    }

    public static MysteryDropTableDesc MysteryDropTable_3_5
    {
        get { return Instance.mysterydroptable_3_5; }
    }

    public static MysteryDropTableDesc MysteryDropTable_4
    {
        get { return Instance.mysterydroptable_4; }
    }

    public static MysteryDropTableDesc MysteryDropTable_4_5
    {
        get { return Instance.mysterydroptable_4_5; }
    }

    public static MysteryDropTableDesc MysteryDropTable_5
    {
        get { return Instance.mysterydroptable_5; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static MysteryDropTableDesc FindByName(string name)
    {
        // Null slots are skipped by the predicate before Name is read, and the match is an ==
        // comparison with the given name.
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<MysteryDropTableDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        // Example: with names "t1" and "t2" and a list holding tables named t2, t3 and t1, the
        // result is t2 then t1, in list order, not argument order.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<MysteryDropTableDesc> FindByNames(List<string> names)
    {
        // Null or empty input returns null, not an empty list, so callers must test for null
        // before iterating.
        if (names == null || names.Count == 0)
            return null;

        // A list that matches nothing still yields an empty list from FindAll, so null here always
        // means the input was null or empty.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
