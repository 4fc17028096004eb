/*
 * Describes one block of spawns. It uses either the fixed Spawns array or, when Progressive, a
 * random draw from ProgressiveSpawnDesc for the iteration. Endless blocks also keep EndlessSpawns
 * bought out of EndlessFund, whose size for an iteration comes from GetEndlessFund. Interval,
 * padding, randomization and spawn type come from an optional shared preset that overrides the
 * block's own fields. TotalDuration, UnitCount and GetCount summarize the block, and Clone makes a
 * copy with its own spawn arrays and lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SpawnBlockDesc {
    public SpawnBlockPresetDesc Preset;
    public bool Progressive;
    public bool Endless;
    public List<AbilityDesc> Abilities;
    public bool Rise;
    public GridDesc RiseMin;
    public GridDesc RiseMax;
    public float EndlessBaseValue;
    public float EndlessIncrement;
    public float EndlessCap;
    [HideInInspector]
    public bool[] DisabledLanes;

    public bool Enabled = true;

    [SerializeField]
    private float spawnInterval;
    [SerializeField]
    private float padding;
    [SerializeField]
    private RandomizationType randomization = RandomizationType.Block;

    public SpawnDesc[] Spawns = new SpawnDesc[] { };
    public ProgressiveSpawnDesc ProgressiveSpawn;

    public int EndlessAmbushCount;

    [SerializeField]
    private SpawnBlockType spawnType;

    /// <summary>
    /// With a Preset that tests true, reads come from the preset while the setter still writes the
    /// local field. A set value only shows once Preset is cleared, and the same holds for Padding,
    /// Randomization and SpawnType.
    /// </summary>
    public float SpawnInterval {
        get { return this.Preset ? this.Preset.SpawnInterval : this.spawnInterval; }
        set { this.spawnInterval = value; }
    }
    public float Padding {
        get { return this.Preset ? this.Preset.Padding : this.padding; }
        set { this.padding = value; }
    }
    public RandomizationType Randomization {
        get { return this.Preset ? this.Preset.Randomization : this.randomization; }
        set { this.randomization = value; }
    }

    [SerializeField]
    private int ambushSpawnCount;
    public SpawnPickableType SpawnPickableType;
    public int SpawnPickableCount;
    public PickableDesc SpawnPickable;
    public GridDesc SpawnPickableCoord;
    /// <summary>
    /// Unity does not serialize auto-properties, so these start empty. EndlessSpawns must be
    /// assigned before endless GetSpawns or AddEndlessSpawn use it.
    /// </summary>
    public List<SpawnDesc> EndlessSpawns { get; set; }
    public int EndlessFund { get; set; }

    public SpawnBlockType SpawnType {
        get { return Preset ? Preset.SpawnType : spawnType; }
        set { this.spawnType = value; }
    }

    public int AmbushSpawnCount {
        get { return ambushSpawnCount; }
        set { this.ambushSpawnCount = value; }
    }

    /// <summary>
    /// None plays spawns one after another, Block takes a single interval, and any other value
    /// throws. Example: interval 2, Numbers 3 and 1 and Padding 1 give 9 for None and 3 for Block.
    /// </summary>
    public float TotalDuration {
        get {
            if (Spawns != null)
            {
                if (Randomization == RandomizationType.None)
                {
                    float result = 0;
                    foreach (var spawn in Spawns)
                    {
                        result += SpawnInterval * spawn.Number;
                    }
                    return Padding + result;
                }
                else if (Randomization == RandomizationType.Block)
                {
                    return Padding + SpawnInterval;
                }
                else
                    throw new System.Exception();
            }
            return Padding;
        }
    }

    /// <summary>
    /// A formation counts its Units and ignores Number, while a plain spawn counts Number. Example:
    /// a four-unit formation plus a spawn with Number 2 gives 6.
    /// </summary>
    public int UnitCount { get {
        int result = 0;
        foreach (var spawn in Spawns)
        {
            if (spawn.Formation != null)
                result += spawn.Formation.Units.Length;
            else
                result += spawn.Number;
        }
        return result;
    } }

    /// <summary>
    /// Endless mode copies EndlessSpawns into a new list before appending the progressive draw, so
    /// the stored list is not extended. The fixed path returns the Spawns array itself.
    /// </summary>
    public IEnumerable<SpawnDesc> GetSpawns(int iteration)
    {
        if (Progressive)
        {
            if (Endless)
            {
                var list = new List<SpawnDesc>(EndlessSpawns);
                list.AddRange(ProgressiveSpawn.GetSpawns(iteration));
                return list;
            }
            else
                return ProgressiveSpawn.GetSpawns(iteration);
        }
        else
            return Spawns;
    }

    /// <summary>
    /// Stores count spawns as a single SpawnDesc and charges the entry's Cost once, whatever count
    /// is.
    /// </summary>
    public void AddEndlessSpawn(EndlessSpecialUnitDesc.UnitEntry unitEntry, int count)
    {
        EndlessSpawns.Add(new SpawnDesc { Unit = unitEntry.Viking, Item = unitEntry.Item, Formation = unitEntry.Formation, Number = count });
        EndlessFund -= unitEntry.Cost;
    }

    /// <summary>
    /// For progressive blocks this is the summed block fund for the iteration, a budget rather than
    /// a unit tally.
    /// </summary>
    public int GetCount(int iteration)
    {
        if (Progressive)
            return ProgressiveSpawn.GetCount(iteration);
        return UnitCount;
    }

    /// <summary>
    /// Same linear formula as the progressive blocks, with the cap applied only when EndlessCap is
    /// positive. Example: base 10, increment 2 and iteration 3 give 16, or 12 with cap 12.
    /// </summary>
    public int GetEndlessFund(int iteration)
    {
        float value = EndlessBaseValue + EndlessIncrement * iteration;
        if (EndlessCap > 0)
            return Mathf.FloorToInt(Mathf.Min(value, EndlessCap));
        return Mathf.FloorToInt(value);
    }

    /// <summary>
    /// Copies through the properties, so with a Preset the preset's values land in the copy's own
    /// fields. Spawns are cloned one by one, ProgressiveSpawn only when Progressive, and Abilities
    /// gets a new list with the same elements. Fields not assigned here, such as Enabled,
    /// DisabledLanes, EndlessAmbushCount, EndlessSpawns and EndlessFund, keep their defaults.
    /// </summary>
    public SpawnBlockDesc Clone ()
	{
		var result = new SpawnBlockDesc();
        result.Rise = this.Rise;
        result.RiseMin = this.RiseMin;
        result.RiseMax = this.RiseMax;
		result.SpawnInterval = this.SpawnInterval;
		result.Padding = this.Padding;
        result.Spawns = new SpawnDesc[Spawns.Length];
		result.Randomization = this.Randomization;
		result.Progressive = this.Progressive;
        result.Preset = this.Preset;
        result.AmbushSpawnCount = this.AmbushSpawnCount;
        result.SpawnPickable = this.SpawnPickable;
        result.SpawnPickableType = this.SpawnPickableType;
        result.SpawnPickableCoord = this.SpawnPickableCoord;
        result.SpawnPickableCount = this.SpawnPickableCount;
        result.Endless = this.Endless;
        result.EndlessBaseValue = this.EndlessBaseValue;
        result.EndlessIncrement = this.EndlessIncrement;
        result.EndlessCap = this.EndlessCap;
		if (result.Progressive)
			result.ProgressiveSpawn = this.ProgressiveSpawn.Clone();
		for (int i = 0; i < Spawns.Length; i++)
		{
			result.Spawns[i] = this.Spawns[i].Clone();
		}
		result.SpawnType = this.SpawnType;
        result.Abilities = new List<AbilityDesc>(this.Abilities.Count);
		for (int j = 0; j < this.Abilities.Count; j++)
		{
			result.Abilities.Add(this.Abilities[j]);
		}
		return result;
	}
}

[Serializable]
public class SpawnBlockPresetDesc : Desc {
    public SpawnBlockType SpawnType;
    public float SpawnInterval;
    public float Padding;
    public RandomizationType Randomization = RandomizationType.Block;
}
