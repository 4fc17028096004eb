/*
 * Keeps the story-graph descriptors in one serialized list and four separately assigned fields,
 * and serves them through static members that all go through the Singleton Instance. The name
 * lookups scan the list, pass over null slots and compare each Name with ==. The named properties
 * return their field directly and never touch the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all GraphStoryDesc objects.
/// </summary>
public class GraphStoryRegistry : Singleton<GraphStoryRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Equals the number of named story fields.
    /// </summary>
    public const int Length = 4;

    #endregion

    #region Variables (5)

    [SerializeField]
    private List<GraphStoryDesc> items;
    [RequiredField]
    [SerializeField]
    private GraphStoryDesc completelevel;
    [RequiredField]
    [SerializeField]
    private GraphStoryDesc defeatboss;
    [SerializeField]
    [RequiredField]
    private GraphStoryDesc defeatelite;
    [SerializeField]
    [RequiredField]
    private GraphStoryDesc passfriend;

    #endregion

    #region Properties (5)

    public static List<GraphStoryDesc> Items
    {
        get { return Instance.items; }
    }

    public static GraphStoryDesc CompleteLevel
    {
        get { return Instance.completelevel; }
    }

    public static GraphStoryDesc DefeatBoss
    {
        get { return Instance.defeatboss; }
    }

    public static GraphStoryDesc DefeatElite
    {
        get { return Instance.defeatelite; }
    }

    public static GraphStoryDesc PassFriend
    {
        get { return Instance.passfriend; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static GraphStoryDesc FindByName(string name)
    {
        // The desc != null test runs before Name is read, so an empty slot in the list is skipped
        // instead of throwing.
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<GraphStoryDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        // The result follows the list's order, not the order of the names given, and holds each
        // matching entry once per place it occurs in the list; a name repeated in the arguments
        // adds nothing.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<GraphStoryDesc> FindByNames(List<string> names)
    {
        if (names == null || names.Count == 0)
            return null;

        // Example: for names "a" and "x" and a list holding entries named a, an empty slot and b,
        // only the a entry is returned; with no match at all FindAll returns an empty list, not
        // null.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
