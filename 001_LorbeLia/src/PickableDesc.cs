/*
 * Entity data for collectible pickables: value, lifetime, variance, chance and pickup flags, with
 * PrefabDir Pickables.
 */
using System;
using UnityEngine;

[Serializable]
public class PickableDesc : EntityDesc
{
	/// <summary>
	/// GoldEntry spends its budget in steps of this value and MoonstoneEntry multiplies counts by
	/// the food pickable's value.
	/// </summary>
	public int Amount;
	public float Lifetime;
	public float Variance;
	public float Chance;
	public bool SingularPickup;
	[SerializeField]
	private bool autoPickup;
	[SerializeField]
	private bool pickupOnPress;

	public override string PrefabDir
	{
		get { return "Pickables"; }
	}

	public bool AutoPickup
	{
		get
		{
			return autoPickup;
		}
		set
		{
			autoPickup = value;
		}
	}

	public bool PickupOnPress
	{
		get
		{
			return this.pickupOnPress;
		}

		set
		{
			pickupOnPress = value;
		}
	}
}
