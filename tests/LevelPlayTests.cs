/*
 * Each test builds a small game of its own in the constructor: a temporary player-prefs file, a
 * camera, troll and background prefabs, a troll and two stages of one level each, and a
 * StartupScripts object that holds every registry and service the level code reaches. That object
 * is kept inactive until all its components and fields are set, so the services wake together and
 * find each other complete. The constructor then steps frames until the campaign reports that it
 * is initialized and records every level end raised by the stage's static event. Tests play a
 * level through Play, step frames, and check food, objectives, rewards, items, targeting, retries
 * and pickables; Dispose unsubscribes, resets the engine and deletes the save file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level through the game's own Stage, Campaign, LevelStats and end-of-level classes,
/// with a campaign of two one-level stages and a troll set up in code as the content loader
/// would set their serialized fields.
/// </summary>
[Collection("Engine")]
public class LevelPlayTests : IDisposable
{
	private readonly string save = Path.GetTempFileName();
	private readonly StageDesc first;
	private readonly StageDesc second;
	private readonly TrollDesc troll;
	private readonly Stage stage;
	private readonly List<LevelEndType> ends = new List<LevelEndType>();

	public LevelPlayTests()
	{
		// Each test reads and writes its progress in its own new temporary file, so no progress
		// from another test is loaded.
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", save);
		PlayerPrefs.Reload();
		// Objects of other tests may have left handlers on the stage's static events.
		TestGame.Stop();
		new GameObject("Main Camera").AddComponent<Camera>();

		Engine.BeginBuild();
		var trollPrefab = new GameObject("Troll");
		trollPrefab.AddComponent<Troll>();
		trollPrefab.AddComponent<TrollAI>();
		var background = ScriptableObject.CreateInstance<BackgroundDesc>();
		background.Prefab = new GameObject("Background");
		Engine.EndBuild(true);

		troll = TestGame.Asset<TrollDesc>("TrollFighter");
		troll.Prefab = trollPrefab;
		// The first troll on the field costs 50 food and the second 75; the tests below rely on
		// both values.
		troll.FoodCosts = new[] { 50, 75 };
		troll.HitPoints = 100;
		// Empty lists, so the troll has no abilities.
		TestGame.Set(troll, "Abilities", new List<AbilityDesc>());
		TestGame.Set(troll, "DisabledAbilities", new List<AbilityDesc>());
		first = CreateStage("Forest1", background);
		second = CreateStage("Forest2", background);
		var campaign = TestGame.Asset<CampaignDesc>("Forest");
		campaign.Stages = new[] { first, second };
		campaign.ChallengeStages = new StageDesc[0];

		var startup = new GameObject("StartupScripts");
		// Unity wakes components only on an active object, so the services added below all wake
		// together when it is activated, with their fields already set.
		startup.SetActive(false);
		startup.AddComponent<ConstantsService>().Constants = TestGame.Asset<Constants>("Constants");
		// The one campaign serves both as the only campaign and as the tutorial.
		TestGame.Set(startup.AddComponent<CampaignRegistry>(), "items", new List<CampaignDesc> { campaign }, "tutorial", campaign);
		TestGame.Set(startup.AddComponent<StageRegistry>(), "items", new List<StageDesc> { first, second });
		TestGame.Set(startup.AddComponent<TrollRegistry>(), "items", new List<TrollDesc> { troll });
		TestGame.Set(startup.AddComponent<CardRegistry>(), "items", new List<CardDesc>());
		TestGame.Set(startup.AddComponent<SpellRegistry>(), "items", new List<AbilityDesc>());
		// The achievements, leaderboards, stories and bosses that a won level reports on.
		Fill(startup.AddComponent<AchievementRegistry>());
		Fill(startup.AddComponent<LeaderboardRegistry>());
		Fill(startup.AddComponent<GraphStoryRegistry>());
		Fill(startup.AddComponent<VikingRegistry>());
		startup.AddComponent<Campaign>();
		TestGame.Set(startup.AddComponent<GameProgress>(), "key", "GameProgress");
		foreach (Type service in new[] { typeof(Deck), typeof(LevelStats), typeof(LevelCards), typeof(Layout), typeof(DebugSettings),
			typeof(MultiplayerLevel), typeof(LevelVictory), typeof(LevelDefeat), typeof(LevelRetry), typeof(UserService), typeof(BrimedorUserService),
			typeof(FacebookService), typeof(GooglePlayGameService), typeof(GameCenterService), typeof(LeaderboardServer),
			typeof(AchievementService), typeof(VictoryPanel), typeof(DefeatPanel) })
		{
			startup.AddComponent(service);
		}
		startup.SetActive(true);
		stage = new GameObject("Stage").AddComponent<Stage>();
		// At most ten frames, one simulated second; the loop ends quietly if the campaign is still
		// not initialized by then.
		for (int i = 0; i < 10 && !Campaign.Instance.Initialized; i++)
		{
			Engine.Step(0.1f);
		}
		// Subscribed after setup, so only the ends of levels that a test plays are recorded.
		Stage.LevelGameplayEndedEvent += OnLevelGameplayEnded;
	}

	public void Dispose()
	{
		// The event is static, so this instance must leave it; otherwise it would also record the
		// levels of later tests.
		Stage.LevelGameplayEndedEvent -= OnLevelGameplayEnded;
		Engine.Reset();
		File.Delete(save);
	}

	private void OnLevelGameplayEnded(LevelDesc level, LevelEndType end)
	{
		ends.Add(end);
	}

	/// <summary>
	/// One level with a scripted-win objective that completes as Success, a protect-unit objective
	/// that completes as Pending, and one protected troll at tile (1, 1); it rewards 100 gold on a
	/// first win and 10 on every win.
	/// </summary>
	private StageDesc CreateStage(string name, BackgroundDesc background)
	{
		var win = TestGame.Asset<ScriptedWinObjectiveDesc>("ScriptedWin");
		win.CompleteState = ObjectiveState.Success;
		var protect = TestGame.Asset<ProtectUnitObjectiveDesc>("ProtectUnit");
		protect.CompleteState = ObjectiveState.Pending;
		var level = TestGame.Asset<LevelDesc>(name);
		level.Objectives = new List<ObjectiveDesc> { win, protect };
		level.Units = new List<PreSpawnedUnit> { new PreSpawnedUnit { Desc = troll, X = 1, Y = 1, Protected = true } };
		level.Tiles = new List<TileProperty>(new TileProperty[60]);
		// Sixty default tiles; the flags all default to false, so no tile is invisible.
		level.InvisibleTiles = new List<bool>(new bool[60]);
		level.Abilities = new List<AbilityDesc>();
		level.Food = 100;
		level.RepeatReward = new Reward { Gold = 10 };
		level.Reward = new Reward { Gold = 100 };
		level.PremiumRepeatReward = new Reward();
		level.PremiumReward = new Reward();
		var stageDesc = TestGame.Asset<StageDesc>(name);
		stageDesc.Levels = new[] { level };
		stageDesc.BackgroundDesc = background;
		// Winning this stage unlocks the one after it in the campaign, which the reward test
		// checks.
		stageDesc.IsUnlockNextStage = true;
		return stageDesc;
	}

	/// <summary>
	/// Gives every data asset field of a registry an asset of its own.
	/// </summary>
	private static void Fill(Component registry)
	{
		// DeclaredOnly limits this to the registry's own fields; abstract types are skipped
		// because CreateInstance cannot create them.
		foreach (FieldInfo field in registry.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (typeof(ScriptableObject).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
			{
				ScriptableObject asset = ScriptableObject.CreateInstance(field.FieldType);
				// Each asset is named after its field.
				asset.name = field.Name;
				field.SetValue(registry, asset);
			}
		}
	}

	private Stage Play(StageDesc stageDesc)
	{
		// The stage to play is set before Play reads it.
		stage.Current = stageDesc;
		stage.Play();
		// The level sets itself up and places its units over the next frames.
		Step(5);
		return stage;
	}

	/// <summary>
	/// Each frame advances the engine by 0.1 seconds.
	/// </summary>
	private static void Step(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(0.1f);
		}
	}

	[Fact]
	public void PlacingATrollTakesItsFoodCostAndReservesItsTile()
	{
		Play(first);
		// Plenty of food, so the cost shows as the drop from 1000.
		stage.Food.UpdateValueAndApparentImmediate(1000);
		// A free tile away from the protected troll at (1, 1).
		var grid = new Grid(3, 2);

		Assert.NotNull(stage.AddTroll(grid, troll));
		// The level's protected troll was the first, so this one costs the second food cost.
		Assert.Equal(1000 - 75, stage.Food.Value);
		Assert.True(stage.Registry.IsReserved(grid, troll));
		// A second troll on the already reserved tile is refused.
		Assert.Null(stage.AddTroll(grid, troll, true));
	}

	[Fact]
	public void ATrollTakenOffTheFieldNoLongerRaisesTheNextOnesCost()
	{
		Play(first);
		stage.Food.UpdateValueAndApparentImmediate(1000);
		// Removing the level's protected troll leaves none on the field, so the next troll costs
		// the first cost, 50.
		stage.DestroyUnit(stage.ProtectedUnits[0]);

		Assert.NotNull(stage.AddTroll(new Grid(3, 2), troll));
		Assert.Equal(1000 - 50, stage.Food.Value);
	}

	[Fact]
	public void TheLevelIsWonWhenItsObjectivesAreMetAndLostWhenOneFails()
	{
		// Setting the flag meets the scripted-win objective; the protect objective, whose complete
		// state is Pending, does not stop the victory.
		Play(first).ScriptedWin = true;
		Step(2);
		Assert.Equal(new[] { LevelEndType.Victory }, ends);

		Play(second);
		Unit protectedTroll = stage.ProtectedUnits[0];
		// Destroying the protected troll fails the objective named after the "ProtectUnit" asset,
		// so the level ends in defeat.
		stage.DestroyUnit(protectedTroll);
		Step(2);
		Assert.Equal(new[] { LevelEndType.Victory, LevelEndType.Defeat }, ends);
		Assert.Equal("ProtectUnit", Singleton<LevelStats>.Instance.FirstFailedObjectiveName);
		Assert.False(Singleton<LevelStats>.Instance.IsWon);
	}

	[Fact]
	public void AWinRecordsTheStarsAndTheRewardAndUnlocksTheNextStage()
	{
		Assert.False(Campaign.Instance.IsStageUnlocked(second));
		// Gold before the win, so the reward can be measured as a difference.
		int gold = GameProgress.Instance.Gold.Value;

		Play(first);
		// Completes the level with a score of 5, which the stats report below.
		stage.DebugCompleteCurrentLevel(5);
		Step(2);

		LevelStats stats = Singleton<LevelStats>.Instance;
		Assert.True(stats.IsWon);
		Assert.Equal(5, stats.Score);
		Assert.Equal(0, GameProgress.Instance.GetDifficulty(first));
		// The repeat reward and, on a first win, the level's reward.
		Assert.Equal(gold + 110, GameProgress.Instance.Gold.Value);
		// 10 from the repeat reward plus 100 from the first-win reward.
		Assert.Equal(110, stats.TotalGoldGained);
		Assert.True(Campaign.Instance.IsStageUnlocked(second));
	}

	[Fact]
	public void AnItemThatCountersTheHitsDirectionTakesTheHitInsteadOfItsUnit()
	{
		Play(first);
		Unit unit = stage.ProtectedUnits[0];
		var shield = TestGame.Asset<ItemDesc>("Shield");
		// The shield absorbs horizontal hits, up to its 100 hit points.
		TestGame.Set(shield, "hitPoints", 100, "counterDirection", DamageDirection.Horizontal);
		unit.Item = new GameObject("Shield");
		unit.InitItem(shield);
		int hitPoints = unit.HitPoints;

		// A horizontal hit meets the shield, so the shield loses hit points and the unit keeps all
		// of its own.
		unit.Hit(new HitArgs(AttackType.Regular, false, 10, DamageMask.Physical, DamageDirection.Horizontal, Death.Regular, null, null));
		Assert.Equal(hitPoints, unit.HitPoints);
		Assert.True(unit.ItemHitPoints < 100);

		// A vertical hit is not countered and reaches the unit.
		unit.Hit(new HitArgs(AttackType.Regular, false, 10, DamageMask.Physical, DamageDirection.Vertical, Death.Regular, null, null));
		Assert.True(unit.HitPoints < hitPoints);
	}

	[Fact]
	public void ALightningFindsEachUnitInItsBandOnceHoweverOftenItStrikes()
	{
		Play(first);
		var lightningObject = new GameObject("Lightning");
		// Kept inactive, so the lightning does not wake; it only serves as the source of the
		// queries.
		lightningObject.SetActive(false);
		Lightning lightning = lightningObject.AddComponent<Lightning>();
		Vector2 row = stage.Field.ToWorld(new Grid(1, 1));
		// A band reaching 5 world units either side of tile (1, 1), where the protected troll
		// stands.
		var band = new Range { Start = row - new Vector2(5f, 0f), End = row + new Vector2(5f, 0f) };
		var targets = new List<Unit>();

		stage.Registry.GetEntities(targets, lightning, band, null);
		stage.Registry.GetEntities(targets, lightning, band, null);
		// After two queries into the same list, the only unit in the band appears once.
		Assert.Single(targets);
	}

	[Fact]
	public void ARetryPlaysTheLevelAgainFromItsStart()
	{
		Play(first).ScriptedWin = true;
		Step(2);
		stage.ScriptedWin = false;
		// The victory panel's retry, then the pause panel's.
		LevelEnd.HideAndRetry();
		// The first retry puts the level back into play.
		Step(3);
		Assert.Equal(LevelState.Playing, stage.LevelState);
		stage.Restart();
		Step(5);

		// The list holds one Retry after the two retries.
		Assert.Equal(new[] { LevelEndType.Victory, LevelEndType.Retry }, ends);
		Assert.Equal(LevelState.Playing, stage.LevelState);
		// The level starts again from its start with only its one pre-placed troll, so no troll
		// from the earlier play remains.
		Assert.Single(stage.Registry.GetEntities<Troll>());
	}

	[Fact]
	public void TappingAFoodPickableAddsItsFoodAndPoolsIt()
	{
		Play(first);
		Engine.BeginBuild();
		var prefab = new GameObject("Food");
		var model = new GameObject("Model");
		// The pickable's model is a child of the prefab; the pickable's entity is the food
		// component, snapped to the grid.
		model.transform.parent = prefab.transform;
		var pickable = prefab.AddComponent<Pickable>();
		pickable.Model = model.transform;
		TestGame.Set(pickable, "entity", prefab.AddComponent<PickableFood>(), "snapToGrid", true);
		Engine.EndBuild(true);
		var food = TestGame.Asset<PickableDesc>("PickableFood");
		food.Prefab = prefab;
		food.Amount = 20;
		// The services a pickup goes through, each with its data assets filled.
		foreach (Type service in new[] { typeof(PickableService), typeof(PickupEffects), typeof(Sound), typeof(PickableRegistry) })
		{
			Fill(new GameObject(service.Name).AddComponent(service));
		}
		int before = stage.Food.Value;

		Pickable added = PickableService.Instance.AddPickable(new Grid(4, 2), food);
		Step(2);
		// Pressing the world position of the pickable's tile picks it up.
		Assert.True(PickableService.Instance.PickupOnPress(stage.Field.ToWorld(new Grid(4, 2))));
		Assert.Equal(before + 20, stage.Food.Value);
		Assert.Empty(stage.Registry.GetAllPickables());
		// A new pickable reuses the instance taken up from the pool instead of making another.
		Assert.Same(added, PickableService.Instance.AddPickable(new Grid(5, 3), food));
	}
}
