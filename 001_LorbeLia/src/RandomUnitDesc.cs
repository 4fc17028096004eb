/*
 * Weighted random choice of a unit and item pair from a list of entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class RandomUnitDesc : ScriptableObject {
	[Serializable]
	public class Entry
	{
        public UnitDesc Unit;
        public ItemDesc Item;
        public float Weight = -1;
	}

	public List<Entry> Entries;

    /// <summary>
    /// Average Unit ProgressiveCost over the entries; Items are ignored, and an empty list gives
    /// NaN.
    /// </summary>
    public float ProgressiveCost { get { 
        var sum = 0f;
        foreach (var entry in Entries)
            sum += entry.Unit.ProgressiveCost;
        return sum / Entries.Count;
    } }

    public void GetRandom(out UnitDesc unit, out ItemDesc item)
    {
        // Positive weights are fixed probabilities. The rest of 1 is split equally among
        // negative-weight entries, and weight 0 excludes an entry. Example: 0.5, -1, -1 give 0.25
        // each.
        float weightRemains = 1;
        int zeroWeightCount = 0;
        foreach (var entry in this.Entries)
        {
            if (entry.Weight > 0)
                weightRemains -= entry.Weight;
            else if (entry.Weight < 0)
                ++zeroWeightCount;
        }

        float p = UnityEngine.Random.value;
        foreach (var entry in this.Entries)
        {
            if (entry.Weight != 0)
            {
                float pp = entry.Weight > 0 ? entry.Weight : weightRemains / zeroWeightCount;
                if (p < pp)
                {
                    unit = entry.Unit;
                    item = entry.Item;
                    return;
                }
                p -= pp;
            }
        }

        unit = null;
        item = null;
    }
}
