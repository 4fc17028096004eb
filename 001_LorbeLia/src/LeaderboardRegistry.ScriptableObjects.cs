/*
 * Gives static access to leaderboard descriptors: a serialized list plus five named fields, each
 * read through the Singleton Instance. The named properties return their field directly and never
 * consult the list, while every lookup by name consults only the list, so the two can disagree if
 * the list and the fields are filled in differently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all LeaderboardDesc objects.
/// </summary>
public class LeaderboardRegistry : Singleton<LeaderboardRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Equals the number of named leaderboard fields.
    /// </summary>
    public const int Length = 5;

    #endregion

    #region Variables (6)

    [SerializeField]
    private List<LeaderboardDesc> items;
    [RequiredField]
    [SerializeField]
    private LeaderboardDesc levelscore;
    [SerializeField]
    [RequiredField]
    private LeaderboardDesc starsreceived;
    [SerializeField]
    [RequiredField]
    private LeaderboardDesc valhallaalltime;
    [SerializeField]
    [RequiredField]
    private LeaderboardDesc valhallacurrent;
    [SerializeField]
    [RequiredField]
    private LeaderboardDesc vikingskilled;

    #endregion

    #region Properties (6)

    public static List<LeaderboardDesc> Items
    {
        // The list is returned by reference, so edits made through this property change the
        // registry's own data.
        get { return Instance.items; }
    }

    public static LeaderboardDesc LevelScore
    {
        get { return Instance.levelscore; }
    }

    public static LeaderboardDesc StarsReceived
    {
        get { return Instance.starsreceived; }
    }

    public static LeaderboardDesc ValhallaAllTime
    {
        get { return Instance.valhallaalltime; }
    }

    public static LeaderboardDesc ValhallaCurrent
    {
        get { return Instance.valhallacurrent; }
    }

    public static LeaderboardDesc VikingsKilled
    {
        get { return Instance.vikingskilled; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static LeaderboardDesc FindByName(string name)
    {
        // The desc != null check comes first, so an empty list slot is passed over before Name is
        // read, which would otherwise throw.
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<LeaderboardDesc> FindByNames(params string[] names)
    {
        // Returns null, not an empty list, for a null array or zero names; without this guard
        // FindAll below would give an empty list for zero names.
        if (names == null || names.Length == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<LeaderboardDesc> FindByNames(List<string> names)
    {
        // Same guard as the array overload, so callers get null from both overloads for empty
        // input.
        if (names == null || names.Count == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
