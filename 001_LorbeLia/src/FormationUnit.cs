using System;
using UnityEngine;

/// <summary>
/// One viking of a formation: who it is (or a random pick), its item, its lane below the
/// formation's anchor lane and when it spawns after the formation starts.
/// </summary>
[Serializable]
public class FormationUnit
{
	[SerializeField]
	private UnitDesc unit;

	[SerializeField]
	private RandomUnitDesc randomUnit;

	[SerializeField]
	private ItemDesc item;

	[SerializeField]
	private int lane;

	[SerializeField]
	private float time;

	public UnitDesc Unit
	{
		get { return unit; }
		set { unit = value; }
	}

	public RandomUnitDesc RandomUnit
	{
		get { return randomUnit; }
		set { randomUnit = value; }
	}

	public ItemDesc Item
	{
		get { return item; }
		set { item = value; }
	}

	public int Lane
	{
		get { return lane; }
		set { lane = value; }
	}

	public float Time
	{
		get { return time; }
		set { time = value; }
	}

	/// <summary>
	/// Extra delay drawn each time the formation spawns, between 0 and the formation's Randomness.
	/// </summary>
	public float RandomValue { get; set; }
}
