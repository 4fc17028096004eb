/*
 * Turns a per-iteration budget into a random list of spawns. Each block computes a fund that grows
 * linearly with the iteration and may be capped. It sorts its unlocked entries by cost, then buys
 * random affordable ones until the fund is spent or nothing fits. The outer description sums the
 * blocks' funds for counts and joins their spawn lists. Clone copies blocks and entries so the
 * copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ProgressiveSpawnDesc {
	[Serializable]
	public class ProgressiveBlock {
		[Serializable]
		public class Entry
		{
			public FormationDesc Formation;
			public UnitDesc Unit;
			public ItemDesc Item;
			public float Cost;
			public int FromIteration;
            public int Cap;

			public ProgressiveSpawnDesc.ProgressiveBlock.Entry Clone ()
			{
				return new ProgressiveSpawnDesc.ProgressiveBlock.Entry {
					Formation = this.Formation,
					Unit = this.Unit,
					Item = this.Item,
					Cost = this.Cost,
					FromIteration = this.FromIteration,
					Cap = this.Cap,
				};
			}

			/// <summary>
			/// A Cost above zero wins. Otherwise a Formation's ProgressiveCost is used, else the
			/// Unit's plus the Item's when an Item is set. Example: Cost 0, no Formation, Unit 2
			/// and Item 0.5 give 2.5.
			/// </summary>
			public float GetCost()
			{
				if (Cost > 0f)
					return Cost;
				if (Formation != null)
					return Formation.ProgressiveCost;

				float baseMulti = Unit.ProgressiveCost;
				if (Item != null)
					baseMulti += Item.ProgressiveCost;
				return baseMulti;
			}
		}

		public float BaseValue;
		public float Increment;
		public float Cap;
		public ProgressiveSpawnDesc.ProgressiveBlock.Entry[] Entries;

		/// <summary>
		/// BaseValue plus Increment per iteration, clamped to Cap only when Cap is positive, then
		/// floored. Example: BaseValue 3, Increment 1.5 and iteration 2 give 6, or 5 with Cap 5.
		/// </summary>
		private int LinearFun(int iteration)
		{
			float value = BaseValue + Increment * iteration;
			if (Cap > 0)
				return Mathf.FloorToInt(Mathf.Min(value, Cap));
			return Mathf.FloorToInt(value);
		}

		/// <summary>
		/// The block gets a fund only once at least one entry has reached its FromIteration; before
		/// that it contributes 0.
		/// </summary>
		public int GetFund(int iteration)
		{
			bool isOver = false;
			foreach (var entry in Entries)
			{
				if (entry.FromIteration <= iteration)
				{
					isOver = true;
					break;
				}
			}
			return isOver ? LinearFun(iteration) : 0;
		}

        public List<SpawnDesc> GetSpawns(int iteration)
        {
            var entries = new List<ProgressiveSpawnDesc.ProgressiveBlock.Entry>();
            foreach (var entry in Entries)
            {
                if (entry.FromIteration <= iteration)
                    entries.Add(entry);
            }

            // With costs in ascending order, every entry up to the last affordable one is
            // affordable too. Drawing uniformly from index 0 to lastIndex therefore never takes
            // the fund below zero.
            entries.Sort((a, b) =>
                {
                    if (a.GetCost() < b.GetCost())
                        return -1;
                    if (a.GetCost() > b.GetCost())
                        return 1;
                    return 0;
                });

            var counter = new Dictionary<ProgressiveBlock.Entry, int>();
            float fund = GetFund(iteration);

            var spawns = new List<SpawnDesc>();
            // Example: costs 1, 2 and 5 with fund 6 give lastIndex 2. Drawing the 5 leaves fund 1
            // and lastIndex drops to 0, so the 1 is drawn and the loop ends at fund 0.
            int lastIndex = entries.FindLastIndex(entry => entry.GetCost() <= fund);
            while (fund > 0 && lastIndex >= 0)
            {
                // The int overload of Random.Range excludes its upper bound, hence the + 1.
                int index = UnityEngine.Random.Range(0, lastIndex + 1);
                var entry = entries[index];
                fund -= entry.GetCost();
                spawns.Add(new SpawnDesc { Formation = entry.Formation, Unit = entry.Unit, Item = entry.Item, Number = 1 });

                // Picks are counted per entry object. Reaching a positive Cap removes the entry
                // from this draw, while Cap 0 leaves it unlimited.
                counter[entry] = counter.TryGetValue(entry) + 1;
                if (entry.Cap > 0 && counter[entry] >= entry.Cap)
                    entries.Remove(entry);

                // Recomputed after each purchase because both the remaining fund and the list can
                // shrink.
                lastIndex = entries.FindLastIndex(match => match.GetCost() <= fund);
            }

            return spawns;
        }

		public ProgressiveSpawnDesc.ProgressiveBlock Clone ()
		{
			var result = new ProgressiveSpawnDesc.ProgressiveBlock();
			result.BaseValue = this.BaseValue;
			result.Increment = this.Increment;
            result.Cap = this.Cap;
			result.Entries = new ProgressiveSpawnDesc.ProgressiveBlock.Entry[Entries.Length];
			for (int i = 0; i < this.Entries.Length; i++)
			{
				result.Entries[i] = this.Entries[i].Clone();
			}
			return result;
		}
	}

	public List<ProgressiveBlock> Blocks;

	public ProgressiveSpawnDesc()
	{
	}

	/// <summary>
	/// This is the sum of block funds for the iteration, not the number of spawns GetSpawns would
	/// return.
	/// </summary>
	public int GetCount(int iteration)
	{
		int result = 0;
		foreach (var block in Blocks)
		{
			result += block.GetFund(iteration);
		}
		return result;
	}

	/// <summary>
	/// Each block draws independently at random, so repeated calls can give different lists.
	/// </summary>
	public List<SpawnDesc> GetSpawns(int iteration)
	{
		var spawns = new List<SpawnDesc>();
		foreach (var block in Blocks)
		{
			spawns.AddRange(block.GetSpawns(iteration));
		}
		return spawns;
	}

	public ProgressiveSpawnDesc Clone ()
	{
		var result = new ProgressiveSpawnDesc();
		result.Blocks = new List<ProgressiveBlock>();
		for (int i = 0; i < Blocks.Count; i++)
		{
			result.Blocks.Add(Blocks[i].Clone());
		}
		return result;
	}
}
