using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The endless (horde) mode of a stage: the rooms each round is played in, the special and filler
/// units its budget buys, and the mystery drop tables, all ramping up with the round.
/// </summary>
[Serializable]
public class EndlessLevelDesc : Desc
{
	/// <summary>
	/// The rooms used from RoundOffset on; their spawn budgets count rounds from RoundOffset.
	/// </summary>
	[Serializable]
	public class LevelEntry
	{
		[SerializeField]
		private int roundOffset;

		[SerializeField]
		private LevelDesc[] levels = new LevelDesc[0];

		public int RoundOffset
		{
			get { return roundOffset; }
			set { roundOffset = value; }
		}

		public LevelDesc[] Levels
		{
			get { return levels; }
			set { levels = value; }
		}
	}

	/// <summary>
	/// Sorted by ascending RoundOffset.
	/// </summary>
	[SerializeField]
	private LevelEntry[] levels = new LevelEntry[0];

	[SerializeField]
	private EndlessSpecialUnitDesc specialUnits;

	[SerializeField]
	private EndlessSpecialUnitDesc.UnitEntry fillerUnit = new EndlessSpecialUnitDesc.UnitEntry();

	[SerializeField]
	private EndlessRamping[] ambushPercent = new EndlessRamping[0];

	[SerializeField]
	private EndlessRamping[] specialUnitPercent = new EndlessRamping[0];

	[SerializeField]
	private float specialUnitVariation;

	[SerializeField]
	private EndlessTileSpawnDesc tileSpawner;

	/// <summary>
	/// Sorted by ascending Round.
	/// </summary>
	[SerializeField]
	private EndlessMystery[] mysteries = new EndlessMystery[0];

	/// <summary>
	/// The unit that fills whatever budget the special units leave.
	/// </summary>
	public EndlessSpecialUnitDesc.UnitEntry FillerUnit
	{
		get { return fillerUnit; }
		set { fillerUnit = value; }
	}

	/// <summary>
	/// Share of a round's budget spent on ambushes, by round.
	/// </summary>
	public EndlessRamping[] AmbushPercent
	{
		get { return ambushPercent; }
		set { ambushPercent = value; }
	}

	/// <summary>
	/// Share of a round's budget spent on special units, by round.
	/// </summary>
	public EndlessRamping[] SpecialUnitPercent
	{
		get { return specialUnitPercent; }
		set { specialUnitPercent = value; }
	}

	/// <summary>
	/// How far each special unit's share may stray, as a fraction: 0.2 gives 80% to 120%.
	/// </summary>
	public float SpecialUnitVariation
	{
		get { return specialUnitVariation; }
		set { specialUnitVariation = value; }
	}

	public EndlessTileSpawnDesc TileSpawner
	{
		get { return tileSpawner; }
		set { tileSpawner = value; }
	}

	/// <summary>
	/// The last entry whose RoundOffset is at or below round; null before the first one. Entries at
	/// 0, 5 and 10 give the one at 5 for round 7.
	/// </summary>
	public LevelEntry GetLevelEntry(int round)
	{
		return levels.TakeWhile(entry => entry.RoundOffset <= round).LastOrDefault();
	}

	/// <summary>
	/// One of the entry's rooms, drawn with UnityEngine.Random; null for no entry or no rooms.
	/// </summary>
	public LevelDesc GetRandomLevel(LevelEntry entry)
	{
		return entry != null && entry.Levels != null ? entry.Levels.Random() : null;
	}

	/// <summary>
	/// A new list of the special units available in round, so callers may prune it.
	/// </summary>
	public List<EndlessSpecialUnitDesc.UnitEntry> GetSpecialUnits(int round)
	{
		if (specialUnits == null)
		{
			return new List<EndlessSpecialUnitDesc.UnitEntry>();
		}
		return specialUnits.Units.FindAll(unit => unit != null && unit.FromRound <= round);
	}

	/// <summary>
	/// The last mystery entry whose Round is at or below round; null before the first one.
	/// </summary>
	public EndlessMystery GetDropTableForRound(int round)
	{
		return mysteries.TakeWhile(mystery => mystery.Round <= round).LastOrDefault();
	}
}
