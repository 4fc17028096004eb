using System;
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;

public class LevelStats : ServiceSingleton<LevelStats>
{
	#region public

	public static event Action<int> CollectedFoodChanged;

	/// <summary>
	/// Static, so these lists are shared by every instance. Clear still empties the achievement
	/// list.
	/// </summary>
	[NonSerialized] private static readonly List<VikingDesc> bosses = new List<VikingDesc>();
	[NonSerialized] private static readonly List<VikingDesc> goats = new List<VikingDesc>();
	[NonSerialized] private static readonly List<AchievementDesc> gainedAchievements = new List<AchievementDesc>();

	public int Difficulty;

	public int OldLeaderboardScore { get; set; }
	public bool LastPlaySessionWasWon = true;

	/// <summary>
	/// Per-level counters, keyed by descriptor, that the achievement checks read; Clear empties
	/// them when a level starts.
	/// </summary>
	private readonly Dictionary<TrollDesc, int> trollsPlaced = new Dictionary<TrollDesc, int>();
	private readonly Dictionary<TrollDesc, int> trollsLost = new Dictionary<TrollDesc, int>();
	private readonly Dictionary<VikingDesc, int> vikingsKilled = new Dictionary<VikingDesc, int>();
	private readonly Dictionary<Death, int> vikingDeathType = new Dictionary<Death, int>();
	private readonly Reward rewardGained = new Reward();
	private readonly Reward rewardDropped = new Reward();
	private int totalVikingsKilled;

	private int firstVikingAddedId = -1;
	private int lastVikingKilledId = -1;

	private ResultType resultType;
	private readonly List<ObjectiveDesc> failedObjectives = new List<ObjectiveDesc>();

	private int score;
	private int foodLeft;
	private int pvpResourcesLeft;
	private bool firstTimeWin;
	private int collectedFood;
	private int trollsLostCount;
	private int einherjarsAdded;
	private bool bigFoodAdded;
	[NonSerialized] private int round;

	public Dictionary<CardDesc, CardUse> CardUses = new Dictionary<CardDesc, CardUse>();

	public List<TrollState> TrollsLeft;

	public bool IsCardUsed(CardFlag flags)
	{
		foreach (var cardDesc in CardUses.Keys)
		{
			// True only if one card has all the requested flags; a zero mask matches any used
			// card.
			if ((cardDesc.Flags & flags) == flags)
			{
				return true;
			}
		}
		return false;
	}

	public int TotalGoldGained
	{
		get
		{
			// The level's gold reward counts only on a win; a loss reports just the gold picked
			// up.
			if (!IsWon)
			{
				return RewardGained.Gold;
			}
			return RewardGained.Gold + LevelRewardGold;
		}
	}

	/// <summary>
	/// It uses firstTimeWin from the last Victory, so it is only meaningful after a win.
	/// </summary>
	private int LevelRewardGold
	{
		get
		{
			int levelRewardGold = 0;
			if (!GameProgress.IsPremium)
			{
				levelRewardGold = Level.RepeatReward.Gold;
				if (firstTimeWin)
				{
					levelRewardGold += Level.Reward.Gold;
				}
			}
			else
			{
				levelRewardGold = Level.PremiumRepeatReward.Gold;
				if (firstTimeWin)
				{
					levelRewardGold += Level.PremiumReward.Gold;
				}
			}
			return levelRewardGold;
		}
	}

	public int Score
	{
		// Reads as 0 unless the level was won; the stored value is kept so the win path can still
		// report it.
		get { return Result == ResultType.Won ? score : 0; }
		set { score = value; }
	}

	public Reward RewardDropped { get { return rewardDropped; } }
	public Reward RewardGained { get { return rewardGained; } }
	public bool IsWon { get { return Result == ResultType.Won; } }
	public int FoodLeft { get { return foodLeft; } }
	public int PvpResourcesLeft { get { return pvpResourcesLeft; } }
	public int CollectedFood { get { return collectedFood; } }

	public LevelDesc Level { get; set; }
	public List<ObjectiveDesc> FailedObjectives { get { return failedObjectives; } }

	public string FirstFailedObjectiveName
	{
		get
		{
			return failedObjectives.Count > 0 ? failedObjectives[0].Name : null;
		}
	}

	public int TrollsLostCount { get { return trollsLostCount; } }
	public int Round { get { return round; } set { round = value; } }

	public static List<AchievementDesc> GainedAchievements { get { return gainedAchievements; } }

	#endregion

	#region callbacks

	protected override void InitializeService()
	{
		Stage.LevelStartedEvent += LevelStartedEvent;
		Stage.LevelGameplayEndedEvent += StageOnLevelGameplayEndedEvent;
		Stage.LevelEndedEvent += LevelEndedEvent;
		AchievementService.AchievementUnlocked += OnAchievementUnlocked;
	}

	private void StageOnLevelGameplayEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
	{
		Round = Stage.Instance.Round;
		Score = Stage.Instance.Score;
		Difficulty = Stage.Instance.Difficulty;
		Stage.Instance.Food.ChangedDelta -= FoodOnChanged;
		GameProgress.Instance.Gold.ChangedDelta -= GoldOnChanged;
	}

	private void LevelEndedEvent(LevelDesc level, LevelEndType type)
	{
		switch (type)
		{
			case LevelEndType.Defeat:
				Defeat(level);
				break;
			case LevelEndType.Surrender:
				Surrender(level);
				break;
			case LevelEndType.Victory:
				Victory(level);
				break;
			case LevelEndType.Retry:
				Retry(level);
				break;
		}
	}
	private void OnAchievementUnlocked(AchievementDesc achievementDesc)
	{
		gainedAchievements.Add(achievementDesc);
	}

	private void GoldOnChanged(int delta)
	{
		IncreaseCollectedGold(delta);
	}

	public void IncreaseCollectedGold(int delta)
	{
		// Only gains count; spending gold or food during the level does not lower the collected
		// totals.
		if (delta > 0)
		{
			RewardGained.Gold += delta;
		}
	}

	private void FoodOnChanged(int delta)
	{
		IncreaseCollectedFood(delta);
	}

	public void IncreaseCollectedFood(int delta)
	{
		if (delta > 0)
		{
			collectedFood += delta;
			FireFoodChanged();
		}
	}

	private void LevelStartedEvent(LevelDesc levelDesc)
	{
		// Clear sets Level to null, so Level must be assigned after it.
		Clear();
		Level = Stage.Instance.Level;
		// Gold and food picked up count while the level is played.
		Stage.Instance.Food.ChangedDelta -= FoodOnChanged;
		Stage.Instance.Food.ChangedDelta += FoodOnChanged;
		GameProgress.Instance.Gold.ChangedDelta -= GoldOnChanged;
		GameProgress.Instance.Gold.ChangedDelta += GoldOnChanged;

		if (levelDesc.HasLeaderboard)
		{
			var leaderboard = LeaderboardService.Get(Level.LoaderboardId, true);
			OldLeaderboardScore = leaderboard.MyScore;
		}
	}

	public void TrollPlaced(TrollDesc desc)
	{
		IncreaseCounter(trollsPlaced, desc);
	}

	public void TrollLost(TrollDesc desc)
	{
		trollsLostCount++;
		IncreaseCounter(trollsLost, desc);
	}

	public void VikingWasKilled(Viking viking, DeathArgs args)
	{
		// Suicides do not count as kills and do not change the last-killed id.
		if (args.Suicide)
		{
			return;
		}
		IncreaseCounter(vikingsKilled, viking.Desc);
		IncreaseCounter(vikingDeathType, args.Death);
		lastVikingKilledId = viking.Id;
		totalVikingsKilled++;
	}

	protected void FireFoodChanged()
	{
		if (CollectedFoodChanged != null)
		{
			CollectedFoodChanged(collectedFood);
		}
	}


	/// <summary>
	/// Adds 1 to the count for key, or starts it at 1 if the key is new.
	/// </summary>
	private static void IncreaseCounter<TKey>(IDictionary<TKey, int> map, TKey key)
	{
		int count;
		if (map.TryGetValue(key, out count))
		{
			map[key] = count + 1;
		}
		else
		{
			map[key] = 1;
		}
	}

	/// <summary>
	/// Difficulty, firstTimeWin, TrollsLeft, foodLeft and pvpResourcesLeft are not reset here;
	/// their values stay from the last level.
	/// </summary>
	public void Clear()
	{
		resultType = ResultType.None;
		Level = null;

		totalVikingsKilled = 0;
		trollsLostCount = 0;
		einherjarsAdded = 0;

		Score = 0;
		collectedFood = 0;

		firstVikingAddedId = -1;
		lastVikingKilledId = -1;

		bigFoodAdded = false;
		Round = 1;

		CurrentLeaderboardIndex = -1;
		PreviousLeaderboardIndex = -1;
		LeaderboardFriendPassed = null;
		LastPlaySessionWasWon = true;

		OldLeaderboardScore = 0;

		RewardGained.Clear();
		RewardDropped.Clear();
		trollsPlaced.Clear();
		trollsLost.Clear();
		vikingsKilled.Clear();
		vikingDeathType.Clear();
		FailedObjectives.Clear();
		CardUses.Clear();

		gainedAchievements.Clear();
	}

	private void OnLevelEnd()
	{
		var totalKilledLeaderboard = LeaderboardService.Get(LeaderboardId.VikingsKilled, true);
		// Adds to the running total, so OnLevelEnd must run only once per level end.
		totalKilledLeaderboard.MyScore += totalVikingsKilled;
		if (Stage.Instance.Registry != null)
		{
			var trolls = Stage.Instance.Registry.GetEntities<Troll>();
			TrollsLeft = trolls.CreateList(CreateTrollState);
		}

		foodLeft = Stage.Instance.Food.Value;
		pvpResourcesLeft = Stage.Instance.PvpResource;
	}

	private TrollState CreateTrollState(Troll troll)
	{
		var trollState = new TrollState();
		trollState.HitPoints = troll.HitPoints;
		trollState.TrollName = troll.Desc.Name;
		trollState.X = troll.Grid.x;
		trollState.Y = troll.Grid.y;
		return trollState;
	}

	public class TrollState
	{
		public string _id;

		public string TrollName;
		public int X;
		public int Y;
		public int HitPoints;
	}

	private void Victory(LevelDesc level)
	{
		LastPlaySessionWasWon = true;

		resultType = ResultType.Won;
		Level = level;
		OnLevelEnd();

		var completedDifficulty = Singleton<GameProgress>.Instance.GetDifficulty(Level.Stage);
		// A first-time win means the chosen difficulty beats the best one stored; it must be
		// computed before SetDifficulty overwrites that record.
		firstTimeWin = completedDifficulty < Difficulty;
		if (Level.Stage.EndlessLevel != null)
		{
			// Endless stages move on to the next round on a win.
			Stage.Instance.Round++;
		}
		Singleton<GameProgress>.Instance.SetDifficulty(Level.Stage, Difficulty);

		var starsReceivedLeaderboard = LeaderboardService.Get(LeaderboardId.StarsReceived, true);
		starsReceivedLeaderboard.MyScore = GameProgress.ComputeStarsReceived;

		UpdateHordeLeaderboard();

		if (level.HasLeaderboard)
		{
			UpdateLeaderboard();
		}

		if (GameProgress.IsPremium)
		{
			// Only the repeat gold is credited here. First-win gold is in LevelRewardGold, and on
			// a first win only cards are granted.
			Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentDelta(Level.PremiumRepeatReward.Gold, false);
		}
		else
		{
			Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentDelta(Level.RepeatReward.Gold, false);
		}

		if (firstTimeWin)
		{
			// Cards picked up during the level are replaced by the level's reward cards.
			RewardGained.Cards.Clear();
			if (GameProgress.IsPremium)
			{
				RewardGained.Cards.AddRange(Level.PremiumReward.Cards);
			}
			else
			{
				RewardGained.Cards.AddRange(Level.Reward.Cards);
			}
			Level.Unlock();
		}

		Singleton<GameProgress>.Instance.SetDirty();

		ReportAchievements();
		ReportGraphPosts();
	}

	private void ReportGraphPosts()
	{
		ReportPassedFriendsGraphPosts();
		ReportCompletedLevel();
	}

	private void ReportCompletedLevel()
	{
		Singleton<FacebookService>.Instance.PostGraphStory(GraphStoryRegistry.CompleteLevel, Level);
	}

	private void ReportPassedFriendsGraphPosts()
	{
	}

	private void UpdateLeaderboard()
	{
		var leaderboard = LeaderboardService.Get(Level.LoaderboardId, true);
		if (leaderboard != null)
		{
			// The index read before MyScore is set is kept, so a rise in rank can be detected.
			PreviousLeaderboardIndex = leaderboard.MyIndex;
			leaderboard.MyScore = LeaderboardScore;

			CurrentLeaderboardIndex = leaderboard.MyIndex;
			// After moving up, the entry right below the player is the friend just passed.
			var friendPassedIndex = CurrentLeaderboardIndex + 1;
			if (CurrentLeaderboardIndex < PreviousLeaderboardIndex && leaderboard.Entries.Count > friendPassedIndex)
			{
				LeaderboardFriendPassed = leaderboard.Entries[friendPassedIndex].User;
			}
		}
		else
		{
			Log.WarnNullRef("Leaderboards", "leaderboard", null);
		}
	}

	public User LeaderboardFriendPassed { get; private set; }
	public bool LeaderboardIndexImproved { get { return CurrentLeaderboardIndex < PreviousLeaderboardIndex && LeaderboardFriendPassed != null; } }
	public int CurrentLeaderboardIndex { get; private set; }
	public int PreviousLeaderboardIndex { get; private set; }

	public int LeaderboardScore
	{
		get
		{
			if (Level == null)
			{
				Log.WarnNullRef("Game", "Desc", null);
				return 0;
			}
			var stageDesc = Level.Stage;
			if (stageDesc == null)
			{
				Log.WarnNullRef("Game", "stageDesc", null);
				return 0;
			}
			// Horde stages rank by the level reached from the round count; other stages rank by
			// score, which is 0 unless the level was won.
			return stageDesc.IsHorde ? HordeStage.Level(Stage.Instance.Round) : Score;
		}
	}

	public ResultType Result { get { return resultType; } }

	private void UpdateHordeLeaderboard()
	{
		if (Level.IsHorde)
		{
			Log.Info("Leaderboard", "Submitting horde score as " + LeaderboardScore, null);
			var leaderboard = LeaderboardService.Get(LeaderboardId.ValhallaAllTime, true);
			leaderboard.MyScore = LeaderboardScore;
		}
	}

	private void ReportAchievements()
	{
		if (Level.Stage.StageType == StageDesc.Type.Tutorial)
		{
			return;
		}

		ReportAchievement(AchievementRegistry.AllStarsReceived, GameProgress.ComputeStarsReceived);
		ReportAchievement(AchievementRegistry.FirstLevelCompleted, 1);
		var totalKilled = GameProgress.GetScore(LeaderboardId.VikingsKilled);
		ReportAchievement(AchievementRegistry.VikingsKilled1, totalKilled);
		ReportAchievement(AchievementRegistry.VikingsKilled2, totalKilled);
		ReportAchievement(AchievementRegistry.VikingsKilled3, totalKilled);

		if (VikingKilled(VikingRegistry.BossGimp_Normal) || VikingKilled(VikingRegistry.BossGimp_Hard))
		{
			if (NoTrollsInCategoryPlaced(UnitDesc.UnitCategory.Ranged))
			{
				ReportAchievement(AchievementRegistry.BossEricKilledSpecial, 1);
			}
		}

		if (VikingKilled(VikingRegistry.BossThor_Normal) || VikingKilled(VikingRegistry.BossThor_Hard))
		{
			var goatsKilled = VikingsInCategoryKilled(UnitDesc.UnitCategory.Goat);
			if (goatsKilled == 0)
			{
				ReportAchievement(AchievementRegistry.BossThorKilledSpecial, 1);
			}
		}

		if (VikingKilled(VikingRegistry.BossOdin_Normal) || VikingKilled(VikingRegistry.BossOdin_Hard))
		{
			// Granted only if Odin dies within the first half of the fail time.
			if (Stage.Instance.Time < Level.FailTime / 2f)
			{
				ReportAchievement(AchievementRegistry.BossOdinKilledSpecial, 1);
			}
		}

		if (Level.Stage.StageType == StageDesc.Type.Normal)
		{
			// Holds only when the first viking to spawn was also the last one killed; -1 means
			// none has been seen.
			if (firstVikingAddedId >= 0 && firstVikingAddedId == lastVikingKilledId)
			{
				ReportAchievement(AchievementRegistry.KillFirstVikingLast, 1);
			}

			if (Level.Stage.Environment == LorbeLia.Environment.Meadow)
			{
				TrollDesc lurkerDesc = TrollRegistry.TrollLurker;
				if (OnlyOneTrollDescPlaced(lurkerDesc) && Level.Stage.Environment == LorbeLia.Environment.Meadow)
				{
					ReportAchievement(AchievementRegistry.PlaceNoTrolls, 1);
				}
			}

			if (Level.Stage.Environment == LorbeLia.Environment.Marshland)
			{
				TrollDesc fighterDesc = TrollRegistry.TrollFighter;
				if (OnlyOneTrollDescPlaced(fighterDesc))
				{
					ReportAchievement(AchievementRegistry.OnlyBuster, 1);
				}

				// Every counted kill was by fire: the one death type recorded is PileOfAshes.
				if (vikingDeathType.Count == 1 && vikingDeathType.ContainsKey(Death.PileOfAshes))
				{
					ReportAchievement(AchievementRegistry.AllVikingsKilledByFire, 1);
				}
			}

			if (Level.Stage.Environment == LorbeLia.Environment.Mountain)
			{
				if (trollsLost.Count == 0)
				{
					ReportAchievement(AchievementRegistry.LoseNoTrolls, 1);
				}

				if (!bigFoodAdded)
				{
					ReportAchievement(AchievementRegistry.NoHacks, 1);
				}
			}
		}

		if (Level.IsHorde)
		{
			ReportAchievement(AchievementRegistry.HordeProgress0, LeaderboardScore);
			ReportAchievement(AchievementRegistry.HordeProgress1, LeaderboardScore);
		}
	}

	public bool VikingKilled(VikingDesc vikingDesc)
	{
		return vikingsKilled.ContainsKey(vikingDesc);
	}

	private bool NoTrollsInCategoryPlaced(UnitDesc.UnitCategory category)
	{
		foreach (var desc in trollsPlaced.Keys)
		{
			// Any overlap with the category bits excludes a troll.
			if ((desc.Categories & category) != 0)
			{
				return false;
			}
		}
		return true;
	}

	public int CardUsed(CardDesc desc)
	{
		// Troll cards count placements; spell cards count uses. A card with neither is always 0.
		if (desc.Troll != null && trollsPlaced.ContainsKey(desc.Troll))
		{
			return trollsPlaced[desc.Troll];
		}
		if (desc.Spell != null && CardUses.ContainsKey(desc))
		{
			return CardUses[desc].UsedCount;
		}
		return 0;
	}

	private int VikingsInCategoryKilled(UnitDesc.UnitCategory category)
	{
		int count = 0;
		foreach (var keyValuePair in vikingsKilled)
		{
			VikingDesc desc = keyValuePair.Key;
			// Here every bit of category must match, unlike the any-bit test above.
			if ((desc.Categories & category) == category)
			{
				count += keyValuePair.Value;
			}
		}
		return count;
	}

	private void ReportAchievement(AchievementDesc desc, int count)
	{
		Singleton<AchievementService>.Instance.ReportAchievement(desc, count);
	}

	/// <summary>
	/// Retry and Surrender are handled as defeats.
	/// </summary>
	private void Retry(LevelDesc level)
	{
		Defeat(level);
	}

	private void Surrender(LevelDesc level)
	{
		Defeat(level);
	}

	private void Defeat(LevelDesc level)
	{
		LastPlaySessionWasWon = false;

		Level = level;
		if (level == null)
		{
			Log.ErrorNullRef("Game", "level", null);
			return;
		}

		resultType = ResultType.Lost;
		var stageDesc = Level.Stage;
		// On an endless stage a loss sets the round back to the start of its block. With 5 rounds
		// per level, round 13 goes back to 10.
		if (stageDesc.EndlessLevel != null)
		{
			int round = Stage.Instance.Round % HordeStage.RoundsPerLevel;
			Stage.Instance.Round -= round;
		}

		OnLevelEnd();
	}

	private bool OnlyOneTrollDescPlaced(TrollDesc shyDesc)
	{
		return trollsPlaced.Count == 1 && trollsPlaced.ContainsKey(shyDesc);
	}

	public int TrollsPlacedCount(TrollDesc trollDesc)
	{
		return trollsPlaced.TryGetValue(trollDesc, 0);
	}

	public void VikingAdded(Viking viking)
	{
		// Stores only the first viking added in the level; Clear sets it back to -1.
		if (firstVikingAddedId == -1)
		{
			firstVikingAddedId = viking.Id;
		}
	}

	public void EinherjarAdded()
	{
		einherjarsAdded++;
	}

	public void PickableAdded(Pickable pickable)
	{
		if (pickable.Desc == Constants.Instance.PickableFoodBig)
		{
			bigFoodAdded = true;
		}
	}

	public void AddFailedObjective(ObjectiveDesc objectiveDesc)
	{
		// Each objective is listed once, so the first failure stays at index 0.
		if (!FailedObjectives.Contains(objectiveDesc))
		{
			FailedObjectives.Add(objectiveDesc);
		}
	}

	public void UseCard(CardDesc cardDesc)
	{
		var cardUsage = CardUses.TryGetValue(cardDesc);
		if (cardUsage == null)
		{
			CardUses[cardDesc] = new CardUse {UsedCount = 1};
		}
		else
		{
			++cardUsage.UsedCount;
		}
	}

	/// <summary>
	/// A charge use also raises the total use count.
	/// </summary>
	public void UseCardCharge(CardDesc cardDesc)
	{
		var cardUsage = CardUses.TryGetValue(cardDesc);
		if (cardUsage == null)
		{
			CardUses[cardDesc] = new CardUse { UsedCount = 1, UsedChargesCount = 1};
		}
		else
		{
			++cardUsage.UsedChargesCount;
			++cardUsage.UsedCount;
		}
	}

	public class CardUse
	{
		public int UsedCount;
		public int UsedChargesCount;
	}

	public enum ResultType
	{
		None = 0,
		Lost = 1,
		Won = 2,
	}

	#endregion
}
