/*
 * Gathers dialogue descriptors behind one singleton component and lets any code reach them through
 * static members on the type. There are two access paths: thirty-eight fixed getters that each
 * return a field wired in the inspector, and three name lookups that search only the items list.
 * The two paths share no data, so a descriptor assigned to a named field is found by name only if
 * it is also placed in items. Every static member goes through Instance on each call and keeps no
 * copy of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Debug = UnityEngine.Debug;

public class DialogueRegistry : Singleton<DialogueRegistry>
{
    /// <summary>
    /// Nothing derives or checks this value, so it stays equal to the 38 named fields only while it
    /// is edited alongside them.
    /// </summary>
    public const int Length = 38;

    /// <summary>
    /// Source for all three lookups; the predicates tolerate null slots, but a null list makes
    /// FindAll throw a NullReferenceException.
    /// </summary>
    [SerializeField]
    private List<DialogueDesc> items;

    /// <summary>
    /// Fields are in ordinal string order, so dialogue_forest_10 and _11 come before _2, and the
    /// getters below keep that order. Unity binds inspector data by field name, so renaming one of
    /// these fields drops its assigned asset unless FormerlySerializedAs carries the old name over.
    /// </summary>
    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_forest_1;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_forest_10;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_forest_11;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_forest_2;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_forest_3;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_forest_4;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_forest_5;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_forest_7;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_forest_8;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_forest_boss;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_gimp_emma;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_gimp_loki;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_marsh_1;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_marsh_2;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_marsh_3;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_marsh_4;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_marsh_5;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_marsh_7;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_marsh_7_petrified1;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_marsh_7_petrified2;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_marsh_8;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_marsh_9;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_mountains_1;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_mountains_10;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_mountains_3;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_mountains_4;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_mountains_5;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_mountains_6;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_mountains_8;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_mountains_9;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_mountains_boss;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_test;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_tutorial_1;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_tutorial_2;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_tutorial_3;

    [SerializeField]
    [RequiredField]
    private DialogueDesc dialogue_tutorial_map;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_tutorial_shop;

    [RequiredField]
    [SerializeField]
    private DialogueDesc dialogue_tutorial_shop_2;

    /// <summary>
    /// Returns the live serialized list, not a copy, so a caller that adds or removes entries
    /// changes what every later lookup sees.
    /// </summary>
    public static List<DialogueDesc> Items => Instance.items;

    /// <summary>
    /// Each getter resolves Instance on every read and returns the field as assigned, which is null
    /// if nothing was assigned to it.
    /// </summary>
    public static DialogueDesc Dialogue_Forest_1 => Instance.dialogue_forest_1;

    public static DialogueDesc Dialogue_Forest_10 => Instance.dialogue_forest_10;

    public static DialogueDesc Dialogue_Forest_11 => Instance.dialogue_forest_11;

    public static DialogueDesc Dialogue_Forest_2 => Instance.dialogue_forest_2;

    public static DialogueDesc Dialogue_Forest_3 => Instance.dialogue_forest_3;

    public static DialogueDesc Dialogue_Forest_4 => Instance.dialogue_forest_4;

    public static DialogueDesc Dialogue_Forest_5 => Instance.dialogue_forest_5;

    public static DialogueDesc Dialogue_Forest_7 => Instance.dialogue_forest_7;

    public static DialogueDesc Dialogue_Forest_8 => Instance.dialogue_forest_8;

    public static DialogueDesc Dialogue_Forest_Boss => Instance.dialogue_forest_boss;

    public static DialogueDesc Dialogue_Gimp_Emma => Instance.dialogue_gimp_emma;

    public static DialogueDesc Dialogue_Gimp_Loki => Instance.dialogue_gimp_loki;

    public static DialogueDesc Dialogue_Marsh_1 => Instance.dialogue_marsh_1;

    public static DialogueDesc Dialogue_Marsh_2 => Instance.dialogue_marsh_2;

    public static DialogueDesc Dialogue_Marsh_3 => Instance.dialogue_marsh_3;

    public static DialogueDesc Dialogue_Marsh_4 => Instance.dialogue_marsh_4;

    public static DialogueDesc Dialogue_Marsh_5 => Instance.dialogue_marsh_5;

    public static DialogueDesc Dialogue_Marsh_7 => Instance.dialogue_marsh_7;

    public static DialogueDesc Dialogue_Marsh_7_Petrified1 => Instance.dialogue_marsh_7_petrified1;

    public static DialogueDesc Dialogue_Marsh_7_Petrified2 => Instance.dialogue_marsh_7_petrified2;

    public static DialogueDesc Dialogue_Marsh_8 => Instance.dialogue_marsh_8;

    public static DialogueDesc Dialogue_Marsh_9 => Instance.dialogue_marsh_9;

    public static DialogueDesc Dialogue_Mountains_1 => Instance.dialogue_mountains_1;

    public static DialogueDesc Dialogue_Mountains_10 => Instance.dialogue_mountains_10;

    public static DialogueDesc Dialogue_Mountains_3 => Instance.dialogue_mountains_3;

    public static DialogueDesc Dialogue_Mountains_4 => Instance.dialogue_mountains_4;

    public static DialogueDesc Dialogue_Mountains_5 => Instance.dialogue_mountains_5;

    public static DialogueDesc Dialogue_Mountains_6 => Instance.dialogue_mountains_6;

    public static DialogueDesc Dialogue_Mountains_8 => Instance.dialogue_mountains_8;

    public static DialogueDesc Dialogue_Mountains_9 => Instance.dialogue_mountains_9;

    public static DialogueDesc Dialogue_Mountains_Boss => Instance.dialogue_mountains_boss;

    public static DialogueDesc Dialogue_Test => Instance.dialogue_test;

    public static DialogueDesc Dialogue_Tutorial_1 => Instance.dialogue_tutorial_1;

    public static DialogueDesc Dialogue_Tutorial_2 => Instance.dialogue_tutorial_2;

    public static DialogueDesc Dialogue_Tutorial_3 => Instance.dialogue_tutorial_3;

    public static DialogueDesc Dialogue_Tutorial_Map => Instance.dialogue_tutorial_map;

    public static DialogueDesc Dialogue_Tutorial_Shop => Instance.dialogue_tutorial_shop;

    public static DialogueDesc Dialogue_Tutorial_Shop_2 => Instance.dialogue_tutorial_shop_2;

    /// <summary>
    /// Tests entries with string ==, so matching is exact and case-sensitive, and FindByName(null)
    /// matches an entry whose Name is null.
    /// </summary>
    public static DialogueDesc FindByName(string name)
    {
        return Items.FindFirstOrDefault((desc) => desc != null && desc.Name == name);
    }

    /// <summary>
    /// Returns null for a null or empty argument but an empty list when nothing matches, so callers
    /// need both checks. Result order follows items, not names: FindByNames("b", "a") with items
    /// [a, b] yields [a, b], and repeating a name does not repeat its entry.
    /// </summary>
    public static List<DialogueDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        // Enumerable.Contains from System.Linq scans the whole array for each entry, so the cost
        // grows as items times names.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    /// <summary>
    /// Same rules as the array overload; List.Contains here is also a linear scan.
    /// </summary>
    public static List<DialogueDesc> FindByNames(List<string> names)
    {
        if (names == null || names.Count == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}
