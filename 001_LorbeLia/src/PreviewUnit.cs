/*
 * One enemy preview entry: a unit, its item and a count, plus grid indices that start at -1 and
 * are not set by LevelDesc.CreatePreviewUnits.
 */
using System;
using UnityEngine;


[Serializable]
public class PreviewUnit : IEquatable<PreviewUnit>
{
	[SerializeField]
	private UnitDesc unit;
	[SerializeField]
	private ItemDesc item;
	[SerializeField]
	private int count;
	[SerializeField]
	private int indexX = -1;
	[SerializeField]
	private int indexY = -1;

	public UnitDesc Unit
	{
		get { return unit; }
		set { unit = value; }
	}

	public ItemDesc Item
	{
		get { return item; }
		set { item = value; }
	}

	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	public int IndexX
	{
		get { return indexX; }
		set { indexX = value; }
	}

	public int IndexY
	{
		get { return indexY; }
		set { indexY = value; }
	}

	/// <summary>
	/// Equality covers unit and item only, so entries that differ in count or indices still compare
	/// equal; null gives false.
	/// </summary>
	public bool Equals(PreviewUnit other)
	{
		if (other == null)
		{
			return false;
		}
		return other.unit == unit && other.item == item;
	}

	public override string ToString()
	{
		// E.g. a count of 2 gives 2x, then the unit and item as text.
		return count + "x " + unit + " + " + item;
	}
}
