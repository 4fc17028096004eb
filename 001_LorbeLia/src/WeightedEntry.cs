using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entry of a weighted random table. An entry takes part in a pick while it is valid and its
/// weight is above zero, with a chance of its weight over the sum of those weights.
/// </summary>
[Serializable]
public abstract class WeightedEntry
{
	[SerializeField]
	private float weight = 1f;

	public float Weight
	{
		get { return weight; }
		set { weight = value; }
	}

	public virtual bool IsValid
	{
		get { return true; }
	}

	/// <summary>
	/// Sum of the weights of the entries that take part, optionally narrowed by filter. For example
	/// weights 1, 3 and an invalid 2 give 4.
	/// </summary>
	public static float CalculateMaxWeight<T>(IList<T> entries, Predicate<T> filter = null) where T : WeightedEntry
	{
		float maxWeight = 0f;
		for (int i = 0; i < entries.Count; i++)
		{
			if (TakesPart(entries[i], filter))
			{
				maxWeight += entries[i].Weight;
			}
		}
		return maxWeight;
	}

	/// <summary>
	/// Picks one entry at random by weight (UnityEngine.Random); null when no entry takes part. With
	/// weights 1 and 3 the second entry comes three times as often as the first.
	/// </summary>
	public static T FindRandomEntry<T>(IList<T> entries, Predicate<T> filter = null) where T : WeightedEntry
	{
		float value = UnityEngine.Random.Range(0f, CalculateMaxWeight(entries, filter));
		T last = null;
		for (int i = 0; i < entries.Count; i++)
		{
			T entry = entries[i];
			if (!TakesPart(entry, filter))
			{
				continue;
			}
			if (value < entry.Weight)
			{
				return entry;
			}
			value -= entry.Weight;
			last = entry;
		}
		// Reached only when the roll hits the upper bound exactly, or nothing takes part.
		return last;
	}

	private static bool TakesPart<T>(T entry, Predicate<T> filter) where T : WeightedEntry
	{
		return entry != null && entry.IsValid && entry.Weight > 0f && (filter == null || filter(entry));
	}
}
