/*
 * Exposes serialized story item descriptors through static properties, plus a lookup by name over
 * the items list. Every accessor goes through the singleton Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryItemRegistry : Singleton<StoryItemRegistry>
{
    #region StaticItems

    public static List<StoryItemDesc> Items
    {
        get { return Instance.items; }
    }

    public static StoryItemDesc StoryItem_RainbowRock
    {
        get { return Instance.storyitem_rainbowrock; }
    }

    public static StoryItemDesc StoryItem_ThorsDiary
    {
        get { return Instance.storyitem_thorsdiary; }
    }

    public static StoryItemDesc StoryItem_WorldWolfChain
    {
        get { return Instance.storyitem_worldwolfchain; }
    }

    #endregion

    /// <summary>
    /// Matches the descriptor's name exactly and returns the first hit, or the default value when
    /// nothing matches.
    /// </summary>
    public static StoryItemDesc FindByName(string name)
    {
        return Items.FindFirstOrDefault(desc => desc.name == name);
    }

    /// <summary>
    /// Fixed at three, matching the three named items; it is not derived from the items list.
    /// </summary>
    public const int Length = 3;

    [SerializeField] private List<StoryItemDesc> items;
    [SerializeField] private StoryItemDesc storyitem_rainbowrock;
    [SerializeField] private StoryItemDesc storyitem_thorsdiary;
    [SerializeField] private StoryItemDesc storyitem_worldwolfchain;
}
