/*
 * Keeps the scene-assigned cutscene descriptors on one singleton component and exposes them
 * through static members, so callers need no reference to it. Each static getter reads Instance on
 * every call and returns its serialized field as is. The name lookups search only the items list,
 * which nothing here ties to the nine named fields, so a descriptor set on a named field but
 * absent from items is reachable by getter and not by name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Debug = UnityEngine.Debug;

public class CutsceneRegistry : Singleton<CutsceneRegistry>
{
    /// <summary>
    /// Equals the count of named descriptor fields below, nine; no code here compares it with
    /// items.Count.
    /// </summary>
    public const int Length = 9;

    [SerializeField]
    private List<CutsceneDesc> items;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscene01;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscene02;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscene03;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscene04;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscene05;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscene06;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscenegimp;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutsceneodin;

    [RequiredField]
    [SerializeField]
    private CutsceneDesc cutscenethor;

    public static List<CutsceneDesc> Items => Instance.items;

    public static CutsceneDesc Cutscene01 => Instance.cutscene01;

    public static CutsceneDesc Cutscene02 => Instance.cutscene02;

    public static CutsceneDesc Cutscene03 => Instance.cutscene03;

    public static CutsceneDesc Cutscene04 => Instance.cutscene04;

    public static CutsceneDesc Cutscene05 => Instance.cutscene05;

    public static CutsceneDesc Cutscene06 => Instance.cutscene06;

    public static CutsceneDesc CutsceneGimp => Instance.cutscenegimp;

    public static CutsceneDesc CutsceneOdin => Instance.cutsceneodin;

    public static CutsceneDesc CutsceneThor => Instance.cutscenethor;

    /// <summary>
    /// Matches with string ==, which is exact and case-sensitive, and skips null slots in items.
    /// </summary>
    public static CutsceneDesc FindByName(string name)
    {
        return Items.FindFirstOrDefault((desc) => desc != null && desc.Name == name);
    }

    public static List<CutsceneDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<CutsceneDesc> FindByNames(List<string> names)
    {
        if (names == null || names.Count == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}
