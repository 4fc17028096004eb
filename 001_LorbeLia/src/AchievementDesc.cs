/*
 * Describes one achievement: its Android ID, hidden flag, target count, sprite and sort order. Its
 * title and descriptions are localized from keys built on the achievement's Name. Achievements
 * sort by SortOrder, then by Name.
 */
using System;
using UnityEngine;

public class AchievementDesc : Desc, IComparable, ISortedDesc, IComparable<AchievementDesc>
{
    [SerializeField]
    string achievementAndroidId;

    public string AchievementAndroidId
    {
        get { return achievementAndroidId; }
        set { achievementAndroidId = value; }
    }

    public bool IsHidden;

    [SerializeField]
    int count;

    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    [SpriteNameField]
    [SerializeField]
    string sprite;

    [SerializeField]
    int sortOrder;

    public int SortOrder
    {
        get { return sortOrder; }
        set { sortOrder = value; }
    }

    public string Title
    {
        get {
            return DoLocalize("Achievement." + Name + ".Title");
        }
    }

    public string Description
    {
        get {
            return DoLocalize("Achievement." + Name + ".Description");
        }
    }

    public string UnachievedDescription
    {
        get {
            return DoLocalize("Achievement." + Name + ".UnachievedDescription");
        }
    }

    /// <summary>
    /// All three text properties go through here, so the "[#Count]" placeholder is replaced by
    /// Count in each of them. For example, Count 10 turns "Win [#Count] battles" into "Win 10
    /// battles".
    /// </summary>
    private string DoLocalize(string key)
    {
        return LocalizationExt.Get(key).Replace("[#Count]", Count.ToString());
    }

    public string Sprite { get { return sprite; } set { sprite = value; } }

    public int CompareTo(System.Object obj)
    {
        AchievementDesc other = obj as AchievementDesc;
        return CompareTo(other);
    }

    /// <summary>
    /// Lower SortOrder comes first, and an ordinal Name comparison breaks ties, so "Axe" comes
    /// before "axe". A null other gives -1, which places this one first. The object overload passes
    /// any non-AchievementDesc value here as null.
    /// </summary>
    public int CompareTo(AchievementDesc other)
    {
        if (other == null)
        {
            return -1;
        }
        else
        {
            int orderCheck = SortOrder.CompareTo(other.SortOrder);
            if (orderCheck == 0)
            {
                return String.Compare(Name, other.Name, StringComparison.Ordinal);
            }
            else
            {
                return orderCheck;
            }
        }
    }
}
