/*
 * Orders achievement list entries: those carrying an AchievementItem sort by its AchievementDesc,
 * the rest by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementSort : GameObjectSort
{
	public override void Sort(List<GameObject> list)
	{
		list.Sort(SortByAchievement);
	}

	/// <summary>
	/// Null objects and objects without an AchievementItem sort after valid ones. When a's Desc is
	/// null, the ordinal name comparison decides instead.
	/// </summary>
	private int SortByAchievement(GameObject a, GameObject b)
	{
		if (b == null) return -1;
		if (a == null) return 1;
		AchievementItem aa = a.GetComponent<AchievementItem>();
		if (aa == null) return 1;
		AchievementItem bb = b.GetComponent<AchievementItem>();
		if (bb == null) return -1;
        AchievementDesc achievement_aa = aa.Desc;
        AchievementDesc achievement_bb = bb.Desc;
		if (achievement_aa != null) return achievement_aa.CompareTo(achievement_bb);
		#pragma warning disable 612
		return string.Compare(a.name, b.name, System.StringComparison.Ordinal);
		#pragma warning restore 612
	}
}
