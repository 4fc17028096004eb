/*
 * Serialized description of one level on a 6-row, 10-column grid: stage link, cutscenes,
 * objectives, rewards, food and gold settings, cards, pre-placed units and spawn blocks. Its
 * methods read the spawn blocks for a given iteration to build the enemy preview, count known
 * vikings, detect bosses and sum durations. Unlock grants the premium or normal reward depending
 * on GameProgress.IsPremium and may ask the campaign to open the next stage, so Stage must be set
 * before calling it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TrollsModel;


[System.Serializable]
public class LevelDesc : Desc
{
	/// <summary>
	/// Grid size; Columns also limits how many preview entries CreatePreviewUnits begins to add.
	/// </summary>
	public const int Rows = 6;
	public const int Columns = 10;

	[SerializeField][RequiredField]	private StageDesc stage;
	public GameObject[] DecorationPrefabs;

	// DIALOGUE
	public DialogueDesc PreDialogue;

	public CutsceneDesc PreCutscene;
	public CutsceneDesc PostCutscene;
	public RandomUnitDesc AmbushUnit;

	// OBJECTIVE
	[FlagMask] public ProgressBarType ProgressBar;
	public List<ObjectiveDesc> Objectives;

	/// <summary>
	/// Only Reward and PremiumReward are unlocked by Unlock; the repeat rewards are reached through
	/// their properties alone.
	/// </summary>
	[SerializeField] private Reward repeatReward;
	[SerializeField] private Reward reward;

	[SerializeField] private Reward premiumRepeatReward;
	[SerializeField] private Reward premiumReward;

	public int WinResourcesAmount;

	public int LoopLastWaves;

	public int Food;

	public bool InfiniteFood;
	public int InitialFoodGenerationDelay;
	public int FoodGenerationTick;

	public float GoldPerMinute;

	public float RewardDropChance;
	/// <summary>
	/// Defaults to true and is read through HasLeaderboard, which has no setter.
	/// </summary>
	[SerializeField] private bool hasLeaderboard = true;

	public DropTableDesc DropTable;
	public ScoreMode ScoreMode;
	public int TargetScore;
	public float TargetPlayTime;
	public int UnitLostPenalty;

	public bool FixedCards;

	[HideInInspector] public List<PreSpawnedUnit> Units;

	[HideInInspector] public List<TileProperty> Tiles = new List<TileProperty>(70);

	[HideInInspector] public List<bool> InvisibleTiles = new List<bool>(70);

	[HideInInspector] public List<PreviewUnit> PreviewUnits;

	[HideInInspector] public SpawnBlockDesc[] SpawnBlocks = new SpawnBlockDesc[0];

	public List<CardDesc> DefaultCards;

	public List<CardDesc> ForcedCards;

	public List<CardDesc> BannedCards;

	public List<AbilityDesc> Abilities;

	// Timed Objective
	public ObjectiveDesc TimedObjective;
	public float FailTime;

	public bool LogInAnalytics;

	[Multiline(3)]
	public string ExtendedInfo;

	/// <summary>
	/// Builds the enemy preview for one spawn iteration in two passes: first it maps each unit to
	/// the distinct items it appears with and counts vikingsFound, then it emits one entry per unit
	/// and item for units of the Normal class. Unlike IsBoss and TotalKnownVikings, blocks are read
	/// here without checking Enabled. E.g. 3 of unit A with item x plus a formation holding B with
	/// y and B with z gives A:[x], B:[y,z], vikingsFound 5, and entries Ax, By, Bz if both are
	/// Normal.
	/// </summary>
	public List<PreviewUnit> CreatePreviewUnits(int iteration = 0)
	{
		var vikings = new Dictionary<UnitDesc, List<ItemDesc>>();
		int vikingsFound = 0;
		var createdPreviewUnits = new List<PreviewUnit>();

		// Add all vikings to the dictionary of vikings
		foreach (var block in SpawnBlocks)
		{
			foreach (var spawner in block.GetSpawns(iteration))
			{
				var formation = spawner.Formation;
				// A formation counts once per slot with a unit set; a plain spawner adds its
				// single unit and item and counts Number.
				if (formation) {

					foreach (var formationUnit in formation.Units)
					{
						var unit = formationUnit.Unit;
						if (unit != null) {
							List<ItemDesc> currentUnitItems;
							if (!vikings.TryGetValue(unit, out currentUnitItems))
							{
								currentUnitItems = new List<ItemDesc>();
								vikings.Add(unit, currentUnitItems);
							}
							// Items are kept distinct per unit, so repeated spawns of the same
							// pair add no new entry; a null item counts as its own entry.
							if (!currentUnitItems.Contains(formationUnit.Item))
							{
								currentUnitItems.Add(formationUnit.Item);
							}
							++vikingsFound;
						}
					}

				} else {
					List<ItemDesc> currentUnitItems;
					if (!vikings.TryGetValue(spawner.Unit, out currentUnitItems))
					{
						currentUnitItems = new List<ItemDesc>();
						vikings.Add(spawner.Unit, currentUnitItems);
					}
					if (!currentUnitItems.Contains(spawner.Item))
					{
						currentUnitItems.Add(spawner.Item);
					}

					// Adds Number one at a time, so a zero or negative Number adds nothing.
					for (int i = 0; i < spawner.Number; i++)
					{
						++vikingsFound;
					}
				}
			}
		}

		int catchDictForInfiniteLoops = 0;
		// If there are no vikings - this is a fort with no units, so the preview should also be empty
		if (vikings.Count > 0)
		{
			foreach (var viking in vikings)
			{
				// The three limits, fewer entries than Columns and than vikingsFound and fewer
				// than 15 pairs added, are tested once per unit before its items are walked.
				if (createdPreviewUnits.Count < Columns && createdPreviewUnits.Count < vikingsFound && catchDictForInfiniteLoops < 15)
				{
					foreach (var item in viking.Value)
					{
						var unitDesc = viking.Key;
						if (unitDesc.Class == UnitClass.Normal)
						{
							var previewUnit = FindFirstOrDefaultUnitWithItem(createdPreviewUnits, unitDesc, item);
							if (previewUnit != null)
							{
								++previewUnit.Count;
							}
							else {
								createdPreviewUnits.Add(new PreviewUnit() {
									Count = 1,
									Item = item,
									Unit = unitDesc
								});
							}
							++catchDictForInfiniteLoops;
						}
					}

				}
			}

		}

		return createdPreviewUnits;
	}

	/// <summary>
	/// Linear search matching both unit and item with ==; returns null when none matches.
	/// </summary>
	private static PreviewUnit FindFirstOrDefaultUnitWithItem(IEnumerable<PreviewUnit> previewUnits, UnitDesc unitDesc, ItemDesc item)
	{
		foreach (var previewUnit in previewUnits)
		{
			if (previewUnit.Unit == unitDesc && previewUnit.Item == item)
			{
				return previewUnit;
			}
		}

		return null;
	}

	/// <summary>
	/// True only when every flag in type is set: with ProgressBar A|B, A gives true and A|C gives
	/// false; a zero type gives true.
	/// </summary>
	public bool IsProgressBar(ProgressBarType type)
	{
		return (ProgressBar & type) == type;
	}

	public Reward RepeatReward { get { return repeatReward; } set { repeatReward = value; } }
	public Reward Reward { get { return reward; } set { reward = value; } }
	public Reward PremiumRepeatReward { get { return premiumRepeatReward; } set { premiumRepeatReward = value; } }
	public Reward PremiumReward { get { return premiumReward; } set { premiumReward = value; } }

	public StageDesc Stage
	{
		get { return stage; }
		set { stage = value; }
	}

	public bool IsHorde
	{
		get { return Stage != null && Stage.IsHorde; }
	}

	/// <summary>
	/// Checks only enabled blocks for the given iteration and returns on the first spawn flagged as
	/// boss.
	/// </summary>
	public bool IsBoss(int iteration) {
		for (int i = 0; i < SpawnBlocks.Length; i++) {
			SpawnBlockDesc block = SpawnBlocks[i];
			if (block.Enabled) {
				IEnumerable<SpawnDesc> spawns = block.GetSpawns(iteration);
				foreach (var spawn in spawns) {
					if (spawn.IsBoss) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sums every block's duration, disabled ones included; CalculateTotalLevelDuration gives the
	/// same sum.
	/// </summary>
	public float TotalDuration
	{
		get
		{
			float duration = 0;
			for (int i = 0; i < SpawnBlocks.Length; ++i)
			{
				SpawnBlockDesc desc = SpawnBlocks[i];
				duration += desc.TotalDuration;
			}
			return duration;
		}
	}

	public int ProtectedUnitCount
	{
		get
		{
			int retVal = 0;
			foreach (PreSpawnedUnit unit in Units)
			{
				if (unit.Protected)
				{
					++retVal;
				}
			}
			return retVal;
		}
	}

	/// <summary>
	/// Counts units expected from enabled blocks in the given iteration: formation slots with a
	/// unit set, or Number for a plain spawn. E.g. a formation with 4 filled slots plus a spawn of
	/// Number 6 gives 10; unlike CreatePreviewUnits, unit class is not filtered.
	/// </summary>
	public int TotalKnownVikings(int iteration) {
		int totalNumberOfVikings = 0;
		for (int i = 0; i < SpawnBlocks.Length; ++i) {
			SpawnBlockDesc desc = SpawnBlocks[i];
			if (desc.Enabled) {
				foreach (SpawnDesc spawn in desc.GetSpawns(iteration)) {
					FormationDesc formation = spawn.Formation;
					if (formation) {
						totalNumberOfVikings += CountFormationUnits(formation);
					}
					else {
						totalNumberOfVikings += spawn.Number;
					}
				}
			}
		}
		return totalNumberOfVikings;
	}

	public float CalculateTotalLevelDuration()
	{
		float totalDuration = 0;

		// Spawn blocks
		for (int i = 0; i < SpawnBlocks.Length; ++i)
		{
			var desc = SpawnBlocks[i];
			totalDuration += desc.TotalDuration;
		}

		float retVal = totalDuration;

		return retVal;
	}

	private static int CountFormationUnits(FormationDesc formation)
	{
		int index = 0;
		foreach (FormationUnit formationUnit in formation.Units)
		{
			if (formationUnit.Unit)
			{
				++index;
			}
		}

		return index;
	}

	public void Unlock()
	{
		if (GameProgress.IsPremium)
		{
			PremiumReward.Unlock();
		}
		else
		{
			this.Reward.Unlock();
		}

		if (this.Stage.IsUnlockNextStage)
		{
			Campaign.Instance.UnlockNextStage(this.Stage);
		}
	}

	public string TitleLoc
	{
		// Localization key Level.<stage name>.Title, resolved through the string Get extension.
		get { return ("Level." + this.Stage.Name + ".Title").Get(); }
	}

	/// <summary>
	/// A stage with its own leaderboard, different from the main level-score board, gets an id
	/// holding only that board's name; otherwise the id is the main board plus this level's Name.
	/// </summary>
	public LeaderboardId LoaderboardId {
		get {
			string mainLeaderboardName = LeaderboardRegistry.LevelScore.Name;
			if (this.Stage.Leaderboard != null && this.Stage.Leaderboard.Name != mainLeaderboardName) {
				return new LeaderboardId {
					LeaderboardName = this.Stage.Leaderboard.Name,
				};
			}
			return new LeaderboardId {
				LeaderboardName = mainLeaderboardName,
				LevelName = this.Name,
			};
		}
	}

	public bool HasLeaderboard {
		get { return this.hasLeaderboard; }
	}

}
