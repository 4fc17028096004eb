/*
 * Serves one Unity-serialized set of achievement descriptors through static members, each of which
 * reads the inherited Instance on every call. The items list backs the name lookups, and 27
 * separately serialized fields back the named properties. The two are assigned independently, so a
 * descriptor reachable through a named property is found by FindByName only if it is also in
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementRegistry : Singleton<AchievementRegistry>
{

    /// <summary>
    /// Equals the number of named descriptor fields declared below (27). It is a plain constant
    /// that nothing in this class compares with items.Count, so adding or removing a field means
    /// updating it by hand.
    /// </summary>
    public const int Length = 27;
	#pragma warning disable
	/// <summary>
	/// The only collection that FindByName and FindByNames search. Null entries are allowed and
	/// skipped, and the list's order sets the order of FindByNames results.
	/// </summary>
	[SerializeField]
	private List<AchievementDesc> items;

	/// <summary>
	/// Named fields are kept in alphabetical order, and each field name is the lowercase form of
	/// the property that returns it, e.g. bosserickilledhard behind BossEricKilledHard.
	/// </summary>
	[SerializeField]
	[RequiredField]
	private AchievementDesc allstarsreceived;

	[SerializeField]
	[RequiredField]
	private AchievementDesc allvikingskilledbyfire;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bosserickilled;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bosserickilledhard;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bosserickilledspecial;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bossodinkilled;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bossodinkilledhard;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bossodinkilledspecial;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bossthorkilled;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bossthorkilledhard;

	[SerializeField]
	[RequiredField]
	private AchievementDesc bossthorkilledspecial;

	[SerializeField]
	[RequiredField]
	private AchievementDesc firstlevelcompleted;

	[SerializeField]
	[RequiredField]
	private AchievementDesc firstquestcompleted;

	[SerializeField]
	[RequiredField]
	private AchievementDesc hordeprogress0;

	[SerializeField]
	[RequiredField]
	private AchievementDesc hordeprogress1;

	[SerializeField]
	[RequiredField]
	private AchievementDesc killfirstvikinglast;

	[SerializeField]
	[RequiredField]
	private AchievementDesc killvikinginfirstcolumn;

	[SerializeField]
	[RequiredField]
	private AchievementDesc losenotrolls;

	[SerializeField]
	[RequiredField]
	private AchievementDesc noeinherjars;

	[SerializeField]
	[RequiredField]
	private AchievementDesc nohacks;

	[SerializeField]
	[RequiredField]
	private AchievementDesc onlybuster;

	[SerializeField]
	[RequiredField]
	private AchievementDesc placenotrolls;

	[SerializeField]
	[RequiredField]
	private AchievementDesc questweekcompleted;

	[SerializeField]
	[RequiredField]
	private AchievementDesc vikingskilled1;

	[SerializeField]
	[RequiredField]
	private AchievementDesc vikingskilled2;

	[SerializeField]
	[RequiredField]
	private AchievementDesc vikingskilled3;

	[SerializeField]
	[RequiredField]
	private AchievementDesc zapmultikill;

	#pragma warning restore
	/// <summary>
	/// Returns the serialized list itself, not a copy, so a caller that adds or removes entries
	/// changes what later lookups see.
	/// </summary>
	public static List<AchievementDesc> Items { get { return Instance.items; } }

	public static AchievementDesc AllStarsReceived { get { return Instance.allstarsreceived; } }

	public static AchievementDesc AllVikingsKilledByFire { get { return Instance.allvikingskilledbyfire; } }

	public static AchievementDesc BossEricKilled { get { return Instance.bosserickilled; } }

	public static AchievementDesc BossEricKilledHard { get { return Instance.bosserickilledhard; } }

	public static AchievementDesc BossEricKilledSpecial { get { return Instance.bosserickilledspecial; } }

	public static AchievementDesc BossOdinKilled { get { return Instance.bossodinkilled; } }

	public static AchievementDesc BossOdinKilledHard { get { return Instance.bossodinkilledhard; } }

	public static AchievementDesc BossOdinKilledSpecial { get { return Instance.bossodinkilledspecial; } }

	public static AchievementDesc BossThorKilled { get { return Instance.bossthorkilled; } }

	public static AchievementDesc BossThorKilledHard { get { return Instance.bossthorkilledhard; } }

	public static AchievementDesc BossThorKilledSpecial { get { return Instance.bossthorkilledspecial; } }

	public static AchievementDesc FirstLevelCompleted { get { return Instance.firstlevelcompleted; } }

	public static AchievementDesc FirstQuestCompleted { get { return Instance.firstquestcompleted; } }

	public static AchievementDesc HordeProgress0 { get { return Instance.hordeprogress0; } }

	public static AchievementDesc HordeProgress1 { get { return Instance.hordeprogress1; } }

	public static AchievementDesc KillFirstVikingLast { get { return Instance.killfirstvikinglast; } }

	public static AchievementDesc KillVikingInFirstColumn { get { return Instance.killvikinginfirstcolumn; } }

	public static AchievementDesc LoseNoTrolls { get { return Instance.losenotrolls; } }

	public static AchievementDesc NoEinherjars { get { return Instance.noeinherjars; } }

	public static AchievementDesc NoHacks { get { return Instance.nohacks; } }

	public static AchievementDesc OnlyBuster { get { return Instance.onlybuster; } }

	public static AchievementDesc PlaceNoTrolls { get { return Instance.placenotrolls; } }

	public static AchievementDesc QuestWeekCompleted { get { return Instance.questweekcompleted; } }

	public static AchievementDesc VikingsKilled1 { get { return Instance.vikingskilled1; } }

	public static AchievementDesc VikingsKilled2 { get { return Instance.vikingskilled2; } }

	public static AchievementDesc VikingsKilled3 { get { return Instance.vikingskilled3; } }

	public static AchievementDesc ZapMultikill { get { return Instance.zapmultikill; } }

	/// <summary>
	/// Matches Name with C# string ==, which is ordinal and case-sensitive, so "abc" does not match
	/// an entry named "ABC". Null entries are passed over by the predicate before Name is read.
	/// </summary>
	public static AchievementDesc FindByName(string name) { return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name); }

	/// <summary>
	/// Returns null, not an empty list, when names is null or empty; a call with no arguments
	/// passes an empty array and lands here. Otherwise List.FindAll builds a new list in items
	/// order: over items [a, b], FindByNames("b", "a") yields [a, b], and repeating a name does not
	/// repeat the entry.
	/// </summary>
	public static List<AchievementDesc> FindByNames(params string[] names) { return names == null || names.Length == 0 ? null : Items.FindAll(desc => desc != null && names.Contains(desc.Name)); }

	/// <summary>
	/// Follows the same rules as the array overload, including null for a null or empty list.
	/// List.Contains scans linearly, so the work grows with items.Count times names.Count.
	/// </summary>
	public static List<AchievementDesc> FindByNames(List<string> names) { return names == null || names.Count == 0 ? null : Items.FindAll(desc => desc != null && names.Contains(desc.Name)); }

}
