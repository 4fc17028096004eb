/*
 * Gathers the objective descriptors: a serialized list typed as ObjectiveDesc and fourteen named
 * fields typed as more specific descriptor kinds, such as boss, viking, hold-line, food-collect,
 * heal, protect and scripted-win objectives. The named properties return those specific types,
 * while the lookups return ObjectiveDesc whatever object matches, so a caller wanting the specific
 * type must cast or test it. All access passes through the Singleton Instance, and the lookups
 * search only the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all ObjectiveDesc objects.
/// </summary>
public class ObjectiveRegistry : Singleton<ObjectiveRegistry>
{
    #region Constants (1)

    /// <summary>
    /// Counts the fourteen named objective fields below.
    /// </summary>
    public const int Length = 14;

    #endregion

    #region Variables (15)

    [SerializeField]
    private List<ObjectiveDesc> items;
    /// <summary>
    /// Several fields share one descriptor type, both boss fields here for example, so callers
    /// choose an objective by its property, not by its type.
    /// </summary>
    [SerializeField]
    [RequiredField]
    private DefeatBossObjectiveDesc defeatboss;
    [SerializeField]
    [RequiredField]
    private DefeatBossObjectiveDesc defeatodinontimer;
    [SerializeField]
    [RequiredField]
    private DefeatVikingsObjectiveDesc defeatvikings;
    [SerializeField]
    [RequiredField]
    private DefeatVikingsObjectiveDesc defeatvikingslimited;
    [SerializeField]
    [RequiredField]
    private HoldLineObjectiveDesc defendvillage;
    [SerializeField]
    [RequiredField]
    private CollectFoodObjectiveDesc gathermoonstone;
    [SerializeField]
    [RequiredField]
    private CollectFoodObjectiveDesc gathermoonstonelimited;
    [RequiredField]
    [SerializeField]
    private HealObjectiveDesc healpetrifiedtroll;
    [SerializeField]
    [RequiredField]
    private HealObjectiveDesc healtrolls;
    [RequiredField]
    [SerializeField]
    private HoldLineObjectiveDesc holddefensiveline4;
    [SerializeField]
    [RequiredField]
    private ProtectUnitObjectiveDesc protectcryingmushrooms;
    [SerializeField]
    [RequiredField]
    private ProtectUnitObjectiveDesc protectemma;
    [SerializeField]
    [RequiredField]
    private ProtectUnitObjectiveDesc protecttrolls;
    [SerializeField]
    [RequiredField]
    private ScriptedWinObjectiveDesc scriptedwin;

    #endregion

    #region Properties (15)

    public static List<ObjectiveDesc> Items
    {
        // Returns the serialized list itself, so adding or removing entries through it changes
        // every later lookup.
        get { return Instance.items; }
    }

    /// <summary>
    /// Typed as the specific boss descriptor, unlike the list and the lookups, which hand back
    /// ObjectiveDesc.
    /// </summary>
    public static DefeatBossObjectiveDesc DefeatBoss
    {
        get { return Instance.defeatboss; }
    }

    public static DefeatBossObjectiveDesc DefeatOdinOnTimer
    {
        get { return Instance.defeatodinontimer; }
    }

    public static DefeatVikingsObjectiveDesc DefeatVikings
    {
        get { return Instance.defeatvikings; }
    }

    public static DefeatVikingsObjectiveDesc DefeatVikingsLimited
    {
        get { return Instance.defeatvikingslimited; }
    }

    public static HoldLineObjectiveDesc DefendVillage
    {
        get { return Instance.defendvillage; }
    }

    public static CollectFoodObjectiveDesc GatherMoonstone
    {
        get { return Instance.gathermoonstone; }
    }

    public static CollectFoodObjectiveDesc GatherMoonstoneLimited
    {
        get { return Instance.gathermoonstonelimited; }
    }

    public static HealObjectiveDesc HealPetrifiedTroll
    {
        get { return Instance.healpetrifiedtroll; }
    }

    public static HealObjectiveDesc HealTrolls
    {
        get { return Instance.healtrolls; }
    }

    public static HoldLineObjectiveDesc HoldDefensiveLine4
    {
        get { return Instance.holddefensiveline4; }
    }

    public static ProtectUnitObjectiveDesc ProtectCryingMushrooms
    {
        get { return Instance.protectcryingmushrooms; }
    }

    public static ProtectUnitObjectiveDesc ProtectEmma
    {
        get { return Instance.protectemma; }
    }

    public static ProtectUnitObjectiveDesc ProtectTrolls
    {
        get { return Instance.protecttrolls; }
    }

    public static ScriptedWinObjectiveDesc ScriptedWin
    {
        get { return Instance.scriptedwin; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static ObjectiveDesc FindByName(string name)
    {
        // The predicate skips null slots before reading Name and matches on == with the given
        // name; the return type is ObjectiveDesc even when a more specific object is found.
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<ObjectiveDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        // Example: with names "a" and "b" and a list holding a, a null slot and c, only a comes
        // back; the result keeps the list's order and ignores repeated names.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<ObjectiveDesc> FindByNames(List<string> names)
    {
        // Null or empty input returns null rather than an empty list, matching the array overload.
        if (names == null || names.Count == 0)
            return null;

        // List.Contains scans the argument list once per registry entry, so the cost is the list
        // size times the number of names.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
