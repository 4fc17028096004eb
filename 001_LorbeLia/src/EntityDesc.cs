using System;
using UnityEngine;

/// <summary>
/// Descriptor of something that stands on the field (unit, pickable, projectile, gas): its prefab,
/// the way it faces when it stands still and the cells it covers.
/// </summary>
[Serializable]
public abstract class EntityDesc : PrefabDesc
{
	[SerializeField]
	private Facing standFacing;

	[SerializeField]
	private Vector2 size = Vector2.one;

	public Facing StandFacing
	{
		get { return standFacing; }
		set { standFacing = value; }
	}

	public Vector2 Size
	{
		get { return size; }
		set { size = value; }
	}
}
