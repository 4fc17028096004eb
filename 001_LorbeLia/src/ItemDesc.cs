using System;
using UnityEngine;

/// <summary>
/// An item a viking carries (shield, barrel, ram): it takes the hits from the directions it
/// counters until its hit points are gone, then drops or burns.
/// </summary>
[Serializable]
public class ItemDesc : PrefabDesc
{
	[SerializeField]
	private int hitPoints;

	[SerializeField]
	private int armor;

	[SerializeField]
	private ItemMaterial material;

	[SerializeField, FlagMask]
	private DamageDirection counterDirection;

	[SerializeField]
	private int reactiveDamage;

	[SerializeField]
	private bool autoDrop;

	[SerializeField]
	private float progressiveCost;

	public override string PrefabDir
	{
		get { return "Items"; }
	}

	public int HitPoints
	{
		get { return hitPoints; }
	}

	public int Armor
	{
		get { return armor; }
	}

	public ItemMaterial Material
	{
		get { return material; }
	}

	public DamageDirection CounterDirection
	{
		get { return counterDirection; }
	}

	/// <summary>
	/// Damage dealt back to a regular attacker on each hit the item takes.
	/// </summary>
	public int ReactiveDamage
	{
		get { return reactiveDamage; }
	}

	/// <summary>
	/// Whether the item falls off once its hit points are gone (wood hit by fire burns instead).
	/// </summary>
	public bool AutoDrop
	{
		get { return autoDrop; }
	}

	/// <summary>
	/// Added to the carrier's cost when spawn budgets are spent.
	/// </summary>
	public float ProgressiveCost
	{
		get { return progressiveCost; }
	}
}
