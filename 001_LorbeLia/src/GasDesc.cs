using System;
using UnityEngine;

/// <summary>
/// A gas cloud: it marks the cells within Extents of its centre as an area of AreaType for
/// Duration seconds.
/// </summary>
[Serializable]
public class GasDesc : EntityDesc
{
	[SerializeField]
	private GridDesc extents = new GridDesc();

	[SerializeField]
	private float duration;

	[SerializeField]
	private Registry.AreaType areaType;

	public override string PrefabDir
	{
		get { return "Effects"; }
	}

	public Grid Extents
	{
		get { return extents; }
	}

	public float Duration
	{
		get { return duration; }
	}

	public Registry.AreaType AreaType
	{
		get { return areaType; }
	}
}
