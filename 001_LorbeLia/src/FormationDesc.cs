using System;
using UnityEngine;

/// <summary>
/// A troop of vikings that spawns together; Height is the number of columns it needs when it rises
/// from the ground.
/// </summary>
[Serializable]
public class FormationDesc : Desc
{
	[SerializeField]
	private FormationUnit[] units = new FormationUnit[0];

	[SerializeField]
	private float progressiveCost;

	[SerializeField]
	private int height = 1;

	[SerializeField]
	private float randomness;

	public FormationUnit[] Units
	{
		get { return units; }
		set { units = value; }
	}

	/// <summary>
	/// What the whole formation costs when spawn budgets are spent.
	/// </summary>
	public float ProgressiveCost
	{
		get { return progressiveCost; }
		set { progressiveCost = value; }
	}

	public int Height
	{
		get { return height; }
		set { height = value; }
	}

	/// <summary>
	/// Upper bound of the random delay each unit gets on top of its Time.
	/// </summary>
	public float Randomness
	{
		get { return randomness; }
		set { randomness = value; }
	}
}
