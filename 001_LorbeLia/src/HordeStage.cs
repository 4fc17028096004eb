/*
 * Builds endless horde rounds and runs the HordePower meter. GenerateEndlessLevel takes a random
 * room and shares the round's fund among its endless spawn blocks: first ambushes, then special
 * units, then filler vikings. FindEndlessBlock chooses the block that receives each purchase. The
 * static HordePower is loaded from saved data, grows in VikingKilled and is emptied by Fire, which
 * casts the ability of the highest power level reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using TrollsModel;

public class HordeStage : ServiceSingleton<HordeStage> {

    [SerializeField]
    private Color defaultHordePowerColor;

    // ordered by limit; the current level's color is the HordePower fire button color
    [SerializeField]
    private List<HordePowerLevel> powerLevels;

    // the maximum HordePower
    public int MaxPower = 9000;

    public static int RoundsPerLevel = 3;
    /// <summary>
    /// Level is one-based: with 3 rounds per level, rounds 0–2 give level 1 and round 7 gives 3.
    /// </summary>
    public static int Level(int rounds) { return (rounds / RoundsPerLevel) + 1; }
    public static int GemCount(int rounds) { return rounds % 3; }
    /// <summary>
    /// Static and shared by the whole game, so its value carries over between rounds until it is
    /// reloaded or fired.
    /// </summary>
    public static readonly Resource HordePower = new Resource();

	/// <summary>
	/// Replaced on every GenerateEndlessLevel call with that round's special units.
	/// </summary>
	private static List<EndlessSpecialUnitDesc.UnitEntry> specialUnits;
	public static List<EndlessSpecialUnitDesc.UnitEntry> SpecialUnits { get { return specialUnits; } }

	/// <summary>
	/// The room's SpawnBlockDesc objects are changed in place: their endless spawns, fund and
	/// ambush count are reset and then filled again.
	/// </summary>
	public static LevelDesc GenerateEndlessLevel(LevelDesc Level, int round, LevelDesc previousLevel) {
		TrollsModel.HordeData hordeData = Singleton<GameProgress>.Instance.GetHordeData(Level.Stage.EndlessLevel);
		// A saved seed makes the room choice and every later random pick repeat for the same horde
		// run.
		Random.seed = (hordeData != null) ? hordeData.Seed : Random.Range(0, int.MaxValue);
		HordePower.UpdateValueAndApparentImmediate ((hordeData != null) ? hordeData.HordePower : 0);
		EndlessLevelDesc.LevelEntry levelEntry = Level.Stage.EndlessLevel.GetLevelEntry(round);
		LevelDesc room = Level.Stage.EndlessLevel.GetRandomLevel(levelEntry);
		List<SpawnBlockDesc> spawnableBlocks = new List<SpawnBlockDesc>();
		int totalFund = 0;
		for(int i = 0; i < room.SpawnBlocks.Length; i++) {
			SpawnBlockDesc block = room.SpawnBlocks[i];
			if(block.Endless) {
				spawnableBlocks.Add(block);
				block.EndlessSpawns = new List<SpawnDesc>();
				// The fund index counts from the entry's RoundOffset and is clamped at 0, so round
				// 3 with offset 5 uses index 0.
				block.EndlessFund = block.GetEndlessFund(Mathf.Max(0, round - levelEntry.RoundOffset)); // 0 indexed
				block.EndlessAmbushCount = 0;
				totalFund += block.EndlessFund;
			}

		}

		specialUnits = Level.Stage.EndlessLevel.GetSpecialUnits(round);
		var fillerUnit = Level.Stage.EndlessLevel.FillerUnit;
		var ambushPercent = EndlessRamping.GetAmount (round, Level.Stage.EndlessLevel.AmbushPercent);
		if (Level.Stage.EndlessLevel.TileSpawner != null) {
			// no ambush units when the tile spawner spawned no vikings
			var spawnedVikings = Level.Stage.EndlessLevel.TileSpawner.Spawn(round);
			if(spawnedVikings == 0) {
				ambushPercent = 0;
			}
		}

		if(ambushPercent > 0) {
			var ambushCost = (int)room.AmbushUnit.ProgressiveCost;
			// With a total fund of 1000, 20% ambush and an ambush cost of 50, this buys 4
			// ambushes.
			var ambushCount = (int)((totalFund * ambushPercent) / ambushCost);
			for (int i = 0; i < ambushCount; i++) {
				// FindEndlessBlock may return null when no trickle or wave block exists; the
				// remaining ambushes are then skipped.
				var block = FindEndlessBlock (spawnableBlocks, 0, spawnableBlocks.Count, ambushCost);
				if (block == null) {
					break;
				}
				++block.EndlessAmbushCount;
				// The fallback block may hold less than the cost, so its fund can go negative
				// here.
				block.EndlessFund -= ambushCost;
			}
		}

		List<EndlessSpecialUnitDesc.UnitEntry> units = new List<EndlessSpecialUnitDesc.UnitEntry> ();
		if (specialUnits != null && specialUnits.Count > 0) {
			var specialUnitPercent = EndlessRamping.GetAmount (round, Level.Stage.EndlessLevel.SpecialUnitPercent);
			// The special-unit share is split evenly between unit types: 1000 × 0.3 across 3 types
			// gives 100 each.
			float specialUnitFund = totalFund * specialUnitPercent / specialUnits.Count;
			float spentSpecialUnits = 0;
			for(int i = 0; i < specialUnits.Count; i++) {
				float variation = Level.Stage.EndlessLevel.SpecialUnitVariation;
				var fund = Random.Range (specialUnitFund * (1 - variation), specialUnitFund * (1 + variation));
				float numInFund = specialUnits [i].Cost;
				// With 0.2 variation the fund falls between 80 and 120; a fund of 110 with cost 40
				// rounds to 3. At least one unit of each type is always added.
				var num = Mathf.Max(1, Mathf.RoundToInt(fund / numInFund));
				spentSpecialUnits += num * numInFund;
				for(int j = 0; j < num; j++) {
					units.Add (specialUnits[i]);
				}
			}
		}

		int wallTag = -1;
		var lastType = SpawnBlockType.Empty;
		var spawnUnits = new List<EndlessSpecialUnitDesc.UnitEntry>(units);
		// Walks the blocks backwards. At each change of SpawnType it places one random special
		// unit within the run of same-type blocks just passed, which spreads special units over
		// the room.
		for(int i = spawnableBlocks.Count - 1; i >= 0 && spawnUnits.Count > 0; i--) {
			var block = spawnableBlocks[i];
			if(block.SpawnType == lastType && i != 0) {
				continue;
			}
			if(wallTag >= 0) {
				var firstBlocIndex = i;
				if(i != 0) {
					firstBlocIndex += 1;
				}
				var unitIndex = Random.Range(0, spawnUnits.Count);
				var unit = spawnUnits[unitIndex];
				var wallBlock = FindEndlessBlock (spawnableBlocks, firstBlocIndex, wallTag + 1, unit.Cost);
				if (wallBlock != null) {
					wallBlock.AddEndlessSpawn(unit, 1);
					spawnUnits.RemoveAt(unitIndex);
				}
			}
			lastType = block.SpawnType;
			wallTag = i;
		}

		// Any units left over go wherever FindEndlessBlock points; they are dropped if it finds no
		// block.
		while(spawnUnits.Count > 0) {
			var unit = spawnUnits[0];
			var block = FindEndlessBlock (spawnableBlocks, 0, spawnableBlocks.Count, unit.Cost);
			if(block == null) {
				break;
			}
			block.AddEndlessSpawn (unit, 1);
			spawnUnits.RemoveAt (0);
		}

		for(int i = 0; i < spawnableBlocks.Count; i++) {
			if(spawnableBlocks[i].EndlessFund > 0) {
				var costPerViking = fillerUnit.Cost;
				// Integer division turns leftover fund into filler units: 230 with cost 50 gives
				// 4, and the remaining 30 is cleared on the next line.
				var num = spawnableBlocks[i].EndlessFund / costPerViking;
				if(num > 0) {
					spawnableBlocks[i].AddEndlessSpawn (fillerUnit, num);
				}
				spawnableBlocks[i].EndlessFund = 0;
			}
		}

		// Reseeds from the clock so later random calls no longer follow the level seed.
		Random.seed = DateTime.Now.GetHashCode();
		return room;
	}

	/// <summary>
	/// Searches blocks[start, end). It returns a random block whose fund covers the cost; otherwise
	/// it returns the Trickle or Wave block with the most fund, the earliest one on ties, or null
	/// if there is none.
	/// </summary>
	public static SpawnBlockDesc FindEndlessBlock(List<SpawnBlockDesc> blocks, int start, int end, int cost) {
		List<SpawnBlockDesc> fundableBlocks = new List<SpawnBlockDesc> ();
		SpawnBlockDesc mostFundedBlock = null;
		for (int i = start; i < end; i++) {
			var block = blocks [i];
			if (block.EndlessFund >= cost) {
				fundableBlocks.Add (block);
			}
			if (mostFundedBlock == null || block.EndlessFund > mostFundedBlock.EndlessFund) {
				if(block.SpawnType == SpawnBlockType.Trickle || block.SpawnType == SpawnBlockType.Wave) {
					mostFundedBlock = block;
				}
			}
		}
		// Only spend as much fund as we can: choose am entry randomly from fundable blocks
		if (fundableBlocks.Count > 0) {
			return fundableBlocks[Random.Range(0,fundableBlocks.Count)];
		}
		// If none has enough fund, target the one with most fund
		return mostFundedBlock;
	}

    // this is called when a viking is killed; its cost is added to HordePower
    public static void VikingKilled(Viking viking, DeathArgs args) {
        // Kills only add power in horde mode.
        if (!PausableSingleton<Stage>.Instance.IsHorde) {
            return;
        }

        // Progressive cost is truncated and the sum clamped to MaxPower: 8950 + 100 becomes 9000.
        HordePower.UpdateValue(Mathf.Clamp(HordePower.Value + (int)viking.Desc.ProgressiveCost, 0, Singleton<HordeStage>.Instance.MaxPower));
    }

    protected override void InitializeService() {
        // initialize all the abilities
        for (int i = 0; i < powerLevels.Count; i++) {
            HordePowerLevel level = powerLevels[i];
            // Each level adds its own Ability component to this object, so powerLevels must be
            // assigned before the service starts.
            level.Init();
        }
    }

    public void Fire() {
        // fire the spell corresponding to the current HordePower level, then empty HordePower
        HordePowerLevel level = CurrentHordePowerLevel;
        if(level == null) {
            // (if you do not have enough to fire the ability)
            LogWarn("Game", "Not enough HordePower.");
            return;
        }

        Ability spell = level.Spell;
        if (spell == null) {
            Log.ErrorNullRef("Horde", "spell", this);
            return;
        }

        // HordePower is reset only after a successful cast; every early return leaves it
        // unchanged.
        spell.Clear();

        AbilityArgs args = new AbilityArgs();
        // The ability always receives a fixed grid of (0, 0).
        args.Grid = new Grid(0, 0);
        if(!spell.IsReady) {
            LogWarn("Game", spell + " is not ready.");
            return;
        }
        if(!spell.IsValid(args)) {
            LogWarn("Game", spell + " is not valid for " + args + ".");
            return;
        }
        spell.Cast(args);
        HordePower.UpdateValue(0);
    }

    private HordePowerLevel CurrentHordePowerLevel {
        get {
            // the current HordePower level is based on the HordePower fill amount
            HordePowerLevel level = null;
            // Keeps the last level whose Limit has been reached, which relies on ascending order:
            // with limits 1000, 3000 and 6000, power 4000 picks the second level. Below the first
            // limit the result is null.
            for (int i = 0; i < powerLevels.Count; i++) {
                HordePowerLevel powerLevel = powerLevels[i];
                if (powerLevel.Limit <= HordePower.Value) {
                    level = powerLevel;
                }
            }
            return level;
        }
    }

    public int CurrentHordePowerLevelIndex {
        get {
            // the current HordePower level is based on the HordePower fill amount
            int index = -1;
            for (int i = 0; i < powerLevels.Count; i++) {
                HordePowerLevel powerLevel = powerLevels[i];
                if (powerLevel.Limit <= HordePower.Value) {
                    index = i;
                }
            }
            return index;
        }
    }

    public Color HordePowerColor {
        get {
            // for setting the HordePower fire button color
            int index = CurrentHordePowerLevelIndex;
            // An index of -1 means no level has been reached yet, so the default color is used.
            if (index >= 0) {
                return powerLevels[index].Color;
            } else {
                return defaultHordePowerColor;
            }
        }
    }
}
