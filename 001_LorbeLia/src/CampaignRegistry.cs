/*
 * Serves one Unity-serialized set of campaign descriptors through static members that read the
 * inherited Instance. The items list backs the name lookups, and eight named fields back the
 * direct properties; these are assigned separately from items. The lookups skip null entries and
 * match names ordinally, and FindByNames returns null when given no names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CampaignRegistry : Singleton<CampaignRegistry>
{

    /// <summary>
    /// Matches the eight named fields below and has to be updated by hand alongside them.
    /// </summary>
    public const int Length = 8;
	#pragma warning disable
	[SerializeField]
	private List<CampaignDesc> items;

	[SerializeField]
	[RequiredField]
	private CampaignDesc awesome;

	[SerializeField]
	[RequiredField]
	private CampaignDesc debug;

	[SerializeField]
	[RequiredField]
	private CampaignDesc forest;

	[SerializeField]
	[RequiredField]
	private CampaignDesc marsh;

	[SerializeField]
	[RequiredField]
	private CampaignDesc mountains;

	[SerializeField]
	[RequiredField]
	private CampaignDesc multiplayer;

	[SerializeField]
	[RequiredField]
	private CampaignDesc tutorial;

	[SerializeField]
	[RequiredField]
	private CampaignDesc valhalla;

	#pragma warning restore
	/// <summary>
	/// Hands out the live serialized list, so changes made through it affect every later lookup.
	/// </summary>
	public static List<CampaignDesc> Items { get { return Instance.items; } }

	public static CampaignDesc Awesome { get { return Instance.awesome; } }

	public static CampaignDesc Debug { get { return Instance.debug; } }

	public static CampaignDesc Forest { get { return Instance.forest; } }

	public static CampaignDesc Marsh { get { return Instance.marsh; } }

	public static CampaignDesc Mountains { get { return Instance.mountains; } }

	public static CampaignDesc Multiplayer { get { return Instance.multiplayer; } }

	public static CampaignDesc Tutorial { get { return Instance.tutorial; } }

	public static CampaignDesc Valhalla { get { return Instance.valhalla; } }

	/// <summary>
	/// Only items is searched, so a campaign held solely in a named field such as debug is not
	/// found by name.
	/// </summary>
	public static CampaignDesc FindByName(string name) { return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name); }

	public static List<CampaignDesc> FindByNames(params string[] names) { return names == null || names.Length == 0 ? null : Items.FindAll(desc => desc != null && names.Contains(desc.Name)); }

	public static List<CampaignDesc> FindByNames(List<string> names) { return names == null || names.Count == 0 ? null : Items.FindAll(desc => desc != null && names.Contains(desc.Name)); }

}
