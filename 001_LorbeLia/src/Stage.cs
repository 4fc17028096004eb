/*
 * Runs one level of play as a pausable singleton. Choosing a stage or difficulty rebuilds the grid
 * field, and Play resets per-level state and builds the registry, objectives and spawn level.
 * InitLoop then starts Loop, which initializes spells, pre-spawns units, shows the preview and
 * countdown, and walks the spawn blocks through DoSpawnWave. PausableUpdate checks objectives
 * every frame and, once the level state leaves Playing, stops the level and runs the matching end
 * sequence. Units pass through CreateUnit and RemoveUnit, which keep the registry, troll counts,
 * lane costs and kill time in step, while Fight gates every clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage : PausableSingleton<Stage>
{
	/// <summary>
	/// Number of recent spawn lanes remembered in previousLane; RandomLane leaves these out of the
	/// next pick while more than one candidate lane remains.
	/// </summary>
	const int BannedLaneCount = 1;

	public FSM GameBackgroundFSM;
	public string FirstLevelName;

	#region Filled-in by Unity
	public GameObject Background;
	public GameObject Grid;
	public GameObject Weather;
	public List<GameObject> Decorations;
	#endregion

	int difficulty;

	GridField field;
	Registry registry;

	/// <summary>
	/// Global and level spells keyed by descriptor, each an Ability component on this GameObject;
	/// InitSpell refuses a descriptor already present, and DestroyUnitsAndAbilities empties the
	/// dictionary so a new play can add them again.
	/// </summary>
	readonly Dictionary<AbilityDesc, Ability> spells = new Dictionary<AbilityDesc, Ability>();
	/// <summary>
	/// One timer per troll type from TrollRegistry, rebuilt in DoPlay; UpdateTime counts each down
	/// while Fight is true, and AddTroll restarts it on placement.
	/// </summary>
	readonly List<RechargeTimer> rechargeTimesLeft = new List<RechargeTimer>();
	/// <summary>
	/// Spawn clock shared by every DoSpawnWave; it only advances through LevelDeltaTime, so it
	/// stops while Fight is false, and each block schedules its spawns from the value it finds on
	/// entry.
	/// </summary>
	float spawnTime;
	/// <summary>
	/// Type of the last finished spawn block; a Wave block sends a warning viking first only when
	/// this was not also Wave.
	/// </summary>
	SpawnBlockType previousSpawnType;

	LevelState levelState;
	List<Ability> abilities;

	/// <summary>
	/// Most recent spawn lanes, newest first; seeded with random lanes on the first Start and
	/// shifted along by DoSpawnWave on every normal spawn.
	/// </summary>
	int[] previousLane;
	/// <summary>
	/// Running ProgressiveCost per lane, one entry per grid row, raised by AddViking for Normal
	/// vikings and rebased in RandomLane so lanes that already received more cost are avoided.
	/// </summary>
	float[] laneCosts;

	bool scriptedWin;
	/// <summary>
	/// Value normalDeathCount must reach before a qualifying floor death produces an einherjar;
	/// RemoveUnit moves it on after each resurrection.
	/// </summary>
	int nextEinherjar;
	int normalDeathCount;

	/// The level the spawn blocks are read from (generated for Horde levels).
	public LevelDesc SpawnLevel;

	#region Public properties

	/// <summary>
	/// Static events for level flow and units; each is raised only when it has subscribers, and the
	/// level-based ones pass the Level in effect at the moment they are raised.
	/// </summary>
	public static event Action<LevelDesc> LevelChangedEvent;
	public static event Action<LevelDesc, LevelEndType> LevelEndedEvent;
	public static event Action<LevelDesc, LevelEndType> LevelGameplayEndedEvent;
	public static event Action<LevelDesc> LevelStartedEvent;
	public static event Action<LevelDesc> LevelSetupEvent;
	public static event Action<LevelDesc> CardSelection;
	public static event Action<int> ScoreChangedEvent;
	public static event Action<Viking> VikingKilledEvent;
	public static event Action<WaveMarker> WaveStarted;
	public static event Action<WaveMarker> WaveEnded;
	public static event Action<Viking> AmbushVikingSpawnedEvent;
	public static event Action<Viking> VikingSpawned;

	/// Returns the index of most difficult level completed by the player in the current stage.
	public int DifficultyCompleted
	{
		get
		{
			// Delegates to the current stage; with no stage it logs and returns -1, so callers
			// must treat -1 as no answer.
			if (Current != null)
			{
				return Current.DifficultyCompleted;
			}
			LogErrorNullRef(Log.Category.Game, "Current", this);
			return -1;
		}
	}

	/// <summary>
	/// Returns the index of most difficult level that should be played by the player in the current stage.
	/// This is handled differently than DifficultyCompleted because we want to be able to pass through levels we have completed already.
	/// </summary>
	public int MaxDifficultyToPlay
	{
		get
		{
			if (Current != null)
			{
				return Current.MaxDifficultyToPlay;
			}
			LogErrorNullRef(Log.Category.Game, "Current", this);
			return -1;
		}
	}

	/// Returns the largest number of stars which can be earned in the current stage.
	public int MaxStarsPossible
	{
		get
		{
			if (Current != null)
			{
				return Current.MaxStarsPossible;
			}
			LogErrorNullRef(Log.Category.Game, "Current", this);
			return -1;
		}
	}

	/// The difficulty of the current level
	public int Difficulty
	{
		get { return difficulty; }
		set
		{
			// Negative values become 0, and a value above MaxDifficultyToPlay drops to one below
			// it. Example: MaxDifficultyToPlay 3 and a request of 5 give 2; with no stage
			// MaxDifficultyToPlay is -1, so any positive request gives 0.
			value = Mathf.Clamp(value, 0, int.MaxValue);
			if (value > 0 && value > MaxDifficultyToPlay)
			{
				value = Mathf.Max(0, MaxDifficultyToPlay-1);
			}
			// An unchanged value returns early, so LevelChanged, which tears the level down, runs
			// only on a real change.
			if (difficulty == value)
			{
				return;
			}
			difficulty = value;
			LevelChanged();
		}
	}

	/// The maximum number that the Round property can take.  If HORDE.
	public int MaxRound
	{
		// Reads the saved Horde round cap of the stage's endless level, or 0 when the stage has
		// none.
		get { return Current.EndlessLevel != null ? GameProgress.Instance.GetHordeMaxRound(Current.EndlessLevel) : 0; }
	}

	/// The number of rounds completed in the current stage.  If HORDE.
	public int Round
	{
		get { return (Current != null) && (Current.EndlessLevel != null) ? GameProgress.Instance.GetHordeRound(Current.EndlessLevel) : 0; }
		set
		{
			// Stores the round in saved progress together with the current Horde power, so the
			// getter reads back what this writes.
			GameProgress.Instance.SetHordeData(Current.EndlessLevel, value, HordeStage.HordePower.Value);
		}
	}

	/// The current level of the Horde.
	public int HordeLevelLabel
	{
		// Derived from Round through HordeStage, so it changes whenever Round is written, as Loop
		// does at each replay cycle.
		get { return HordeStage.Level(Round); }
	}

	/// The current number of stars in the current Horde level.
	public int HordeLevelStarsCount
	{
		get { return HordeStage.GemCount(Round); }
	}

	/// The level's score; a change raises ScoreChangedEvent.
	int score;
	public int Score
	{
		get { return score; }
		set
		{
			score = value;
			// Raised on every assignment, even with an unchanged value, so listeners also see the
			// reset to 0 at the start of each play.
			if (ScoreChangedEvent != null)
			{
				ScoreChangedEvent(score);
			}
		}
	}

	/// Returns the number of Vikings removed from the game, either by being killed or called back.
	public int VikingsRemoved { get; private set; }

	/// Sometimes we want LevelCompleted == true but we don't want to end the level yet (because of Boss or Grief objectives.)
	public bool LevelCompleted { get; private set; }

	/// Returns protected (unkillable) units.
	public List<Unit> ProtectedUnits { get; private set; }

	/// The time (in seconds) that the vikings killed during the level spent in the battle field as a group.
	/// For example, a group of 10 dying after spending 3 seconds in the level will make this counter increase by 3x10=30.
	public float KillTime { get; private set; }

	/// Returns the target kill time in seconds.  This is used to award "Viking Slayer" star.
	public float DynamicTargetKillTime { get; private set; }

	/// Returns the boss Viking, if he is spawned.  Otherwise null.
	public Viking Boss { get; private set; }
	/// Returns the boss spawn effect, if he is spawned. Otherwise null.
	public GameObject BossObject { get; private set; }
	/// Returns true if the boss has spawned already.
	public bool BossSpawned { get; private set; }

	/// The type of spawn currently running
	public SpawnBlockType CurrentSpawnType { get; set; }

	/// The state of the level, for outsiders to query.
	public LevelState LevelState
	{
		get { return levelState; }
	}

	/// True if all vikings under this level have been spawned.
	public bool LastSpawnPast { get; private set; }

	/// List of the objectives that this level must win.
	public List<Objective> Objectives { get; set; } = new List<Objective>();

	/// List of the objectives that this level can tell us about
	public List<ObjectiveDesc> ObjectiveDescs
	{
		get { return Level != null ? Level.Objectives : null; }
	}

	/// Setting this allows to finish your scripted spawn block.
	public bool FinishScriptedSpawnBlock { private get; set; }

	/// True if we are fighting, false when in menus.
	public bool Fight { get; private set; }
	
	/// True if we are fighting, but don't want the timer to count for Speed bonuses.
	public bool TimerPaused { get; private set; }

	/// Sum of the health percentage of protected units still alive (stops increasing as soon as they die).
	public float ProtectedUnitTotalHealthPercent
	{
		get
		{
			// Walks every Unit in the registry and adds the HealthPercent of those flagged
			// Protected; units removed from the registry no longer contribute.
			List<Unit> unitList = registry.GetEntities<Unit>();
			float sum = 0f;
			for (int i = 0; i < unitList.Count; ++i)
			{
				Unit unit = unitList[i];
				if (unit.Protected)
				{
					sum += unit.HealthPercent;
				}
			}
			return sum;
		}
	}

	public GridField Field
	{
		get
		{
			return field;
		}
	}

	public Registry Registry
	{
		get { return registry; }
	}

	/// Time elapsed since the level started.
	public float Time { get; private set; }

	/// The amount of food available to spend.
	Resource food = new Resource();
	public Resource Food
	{
		get { return food; }
		set { food = value; }
	}

	/// The current amount of PvP resources held.
	int pvpResource;
	public int PvpResource
	{
		get
		{
			return pvpResource;
		}
		set
		{
			// Clamped to the range 0 to MaxPvpResource on every write, so spending or gaining
			// through += and -= cannot leave that range; the multiplayer display is updated when
			// it exists.
			pvpResource = Mathf.Clamp(value, 0, Constants.Instance.MaxPvpResource);
			if (MultiplayerResource.HasInstance())
			{
				MultiplayerResource.Instance.UpdateValue(pvpResource);
			}
		}
	}

	/// Returns true if this level is a multiplayer stage.
	public bool IsMultiplayer
	{
		get
		{
			// False when there is no level or the level has no stage.
			return Level != null && Level.Stage != null && Level.Stage.StageType == StageDesc.Type.Multiplayer;
		}
	}

	/// The current stage that the game is in.
	StageDesc current;
	public StageDesc Current
	{
		get { return current; }
		set
		{
			// Assigning a different stage resets Difficulty to 0 and then calls LevelChanged
			// itself, so the level is rebuilt even when Difficulty was already 0.
			if (current != value)
			{
				current = value;
				Difficulty = 0;
				LevelChanged();
			}
		}
	}

	/// The current level in the level pack.
	public LevelDesc Level
	{
		// Null when no stage is set or Difficulty lies outside the stage's level array, so code
		// that can run between levels must check it.
		get { return (Current != null) && (Difficulty >= 0) && (Difficulty < Current.Levels.Length) ? Current.Levels[Difficulty] : null; }
	}

	#endregion

	private void LevelChanged()
	{
		// Teardown comes first: Stop sets LevelCompleted, which ends spawn loops and objective
		// checks, then DestroyAll returns units, spells and background to the pool before the new
		// field is built.
		Stop();
		DestroyAll();
		MultiplayerLevel.Instance.Game = null;

		LevelStats.Instance.Level = Level;

		// A fresh 10 by 6 field for every level; the six lane costs in DoPlay match its rows, and
		// Layout gets the size so the screen grid agrees.
		field = new GridField(new Grid(10, 6));
		Layout.Instance.GridSize = Field.Size;

		if (LevelChangedEvent != null)
		{
			LevelChangedEvent(Level);
		}
	}

	public int GetTrollCount(TrollDesc troll)
	{
		// Number of placed trolls of that type as tracked in trollCounts, read through
		// DictionaryHelper.
		return DictionaryHelper.TryGetValue(trollCounts, troll);
	}
	
	public IEnumerator FadeAndPlay(bool retry = false)
	{
		// The fade to black runs only on a first attempt; a retry goes straight to DoPlay.
		if (!retry)
		{
			yield return StartCoroutine(FadeToBlack.Instance.HideGame());
		}
		yield return StartCoroutine(DoPlay(retry));
	}
	
	public void Play(bool retry = false)
	{
		StartCoroutine(DoPlay(retry));
	}
	
	IEnumerator DoPlay(bool retry)
	{
		// The pre-cutscene plays only on a first attempt and is awaited before any state is reset.
		if ((Level.PreCutscene != null) && !retry)
		{
			yield return StartCoroutine(CutsceneService.Instance.Play(Level.PreCutscene));
		}
		
		PausableCoroutineBehaviour.GlobalTimeScale = 1f;
		
		Stopped = false;
		LastSpawnPast = false;
		TotalVikingsInLevel = 0;

		this.Retry = retry;

		ProtectedUnits = new List<Unit>();
		// The starting food is set without animating the shown value; in multiplayer it is
		// replaced just below by the food carried from the player's last round.
		int startingFood = ComputeStartingFood();
		Food.UpdateValueAndApparentImmediate(startingFood);
		PvpResource = 0;
		Score = 0;
		KillTime = 0f;
		DynamicTargetKillTime = 0f;
		this.scriptedWin = false;
		Time = 0f;
		laneCosts = new float[6];
		normalDeathCount = 0;
		// First einherjar threshold; the integer Random.Range excludes its maximum, so with a
		// spacing of 5 the threshold is 0 to 4, and at 0 the very first qualifying death
		// resurrects.
		nextEinherjar = UnityEngine.Random.Range(0, Constants.Instance.ResurrectionSpacing);

		abilities = new List<Ability>();

		MultiplayerGame.GameRound lastRound = MultiplayerLevel.Instance.Game != null ? MultiplayerLevel.Instance.Game.Me.LastRound : null;
		if (IsMultiplayer && lastRound != null)
		{
			Food.UpdateValueAndApparentImmediate(lastRound.Food);
			PvpResource = lastRound.PvpResources;
		}

		// The registry is rebuilt for every play from the level's tiles, so no entity from an
		// earlier attempt survives in it.
		registry = new Registry(Field, Level.Tiles, Level.InvisibleTiles);

		rechargeTimesLeft.Clear();
		// Each troll type starts at its InitialRechargeTime, so some trolls can be unavailable
		// when the level begins.
		List<TrollDesc> trolls = TrollRegistry.Items;
		for (int i = 0; i < trolls.Count; ++i)
		{
			TrollDesc trollDesc = trolls[i];
			rechargeTimesLeft.Add(new RechargeTimer { Troll = trollDesc, RechargeTimeLeft = trollDesc.InitialRechargeTime });
		}

		if (MainGUIFSM.HasInstance())
		{
			MainGUIFSM.Instance.MainFSM.Go("Play");
			MainGUIFSM.Instance.PlayFSM.Go("Intro");
		}

		Objectives = new List<Objective>();
		// Each objective is created by reflection from the descriptor's Logic type, which must
		// derive from Objective and have a parameterless constructor; only the one matching
		// TimedObjective gets the level's FailTime.
		for (int i = 0; i < Level.Objectives.Count; ++i)
		{
			ObjectiveDesc objectiveDesc = Level.Objectives[i];
			Objective objective = (Objective)Activator.CreateInstance(objectiveDesc.Logic);
			objective.Desc = objectiveDesc;
			if (Level.TimedObjective == objective.Desc)
			{
				objective.FailTime = Level.FailTime;
			}
			Objectives.Add(objective);
		}

		SpawnLevel = Level;
		// Horde levels read their spawn blocks from a level generated for the current Round; other
		// levels spawn straight from Level.
		if (Level.IsHorde)
		{
			SpawnLevel = HordeStage.GenerateEndlessLevel(Level, Round, SpawnLevel);
		}

		// The background is created only on a first attempt.
		if (!retry)
		{
			CreateBackground();
		}
		// InitLoop runs to its first yield here; the two lines below then clear LevelCompleted and
		// the state left by Stop, before Loop starts two frames later.
		StartCoroutine(InitLoop());

		LevelCompleted = false;
		levelState = LevelState.Playing;

		// Multiplayer levels are not saved as the player's last level.
		if (Level.Stage.StageType != StageDesc.Type.Multiplayer)
		{
			BrimedorUserService.Instance.SetLastLevel(Level);
		}

		GameProgress.Instance.SetDirty();

		Analytics.LogTimedEvent("PlayLevel", "Name", Level.Name, "Type", Level.Stage.StageType.ToString());
		if (Level.LogInAnalytics)
		{
			// A second timed event named after the level is logged only for levels flagged
			// LogInAnalytics.
			Analytics.LogTimedEvent("PlayLevel." + Level.Name, "Name", Level.Name, "Type", Level.Stage.StageType.ToString());
		}
	}

	int ComputeStartingFood()
	{
		// Level base food plus 25 when the deck holds the extra-start card; example: a base of 150
		// becomes 175.
		int food = Level.Food;

		if (Deck.Instance.Contains(CardRegistry.CardUnlock_ExtraMoonstoneStart))
		{
			food += 25;
		}

		return food;
	}

	bool Retry { get; set; }

	/// <summary>
	/// Removes all objects from a level in preparation for restarting the stage.
	/// </summary>
	public void DestroyAll()
	{
		Log.Info(Log.Category.Game, "DestroyAll");
		DestroyUnitsAndAbilities();
		DestroyBackground();
	}

	public void DestroyUnitsAndAbilities()
	{
		// Resets the removed-viking count and ability list, clears the registry, then interrupts
		// and pools every spell and its visual; a null entry is logged and skipped.
		VikingsRemoved = 0;
		if (abilities != null)
		{
			abilities.Clear();
		}
		if (registry != null)
		{
			registry.Clear();
		}
		foreach (Ability ability in spells.Values)
		{
			if (ability == null)
			{
				LogError(Log.Category.Game, ErrorCode.NullSpell, "Spell is null.", GameObject);
				continue;
			}
			ability.Interrupt();
			if (ability.Visual != null)
			{
				PoolService.Destroy(ability.Visual.GameObject);
			}
			PoolService.Destroy(ability);
		}
		// Emptying spells lets InitSpell add the same descriptors again on the next play.
		spells.Clear();
		DestroyBeachUnits();
	}

	public void Stop()
	{
		// Nothing is destroyed here: clearing Fight freezes the clocks, and setting LevelCompleted
		// makes the spawn loops, UpdateAbilities and PausableUpdate stop working.
		Fight = false;
		LevelCompleted = true;
		FinishScriptedSpawnBlock = false;
		BossSpawned = false;
		if (TutorialPanel.HasInstance())
		{
			TutorialPanel.Instance.HideInteractionArea();
			TutorialPanel.Instance.ShowAllGUIElements();
		}
		Stopped = true;
	}

	public static void NotifyLevelEnded (LevelEndType levelEndType)
	{
		if (LevelEndedEvent != null)
		{
			// Uses the singleton's current Level, so it has to be raised before the level changes.
			LevelEndedEvent(PausableSingleton<Stage>.Instance.Level, levelEndType);
		}
	}
	public static void NotifyLevelGameplayEnded (LevelEndType levelEndType)
	{
		if (LevelGameplayEndedEvent!= null)
		{
			LevelGameplayEndedEvent(PausableSingleton<Stage>.Instance.Level, levelEndType);
		}
	}

	public Ability GetAbility(AbilityDesc abilityDesc)
	{
		// Searches only the level abilities collected by Loop and DoSpawnWave, not the global
		// spells.
		return abilities.Find((ability) => ability.Desc == abilityDesc);
	}

	public Ability InitSpell(AbilityDesc spellDesc)
	{
		// A descriptor already initialized gives null; callers that want the existing spell use
		// GetSpell.
		if (spells.ContainsKey(spellDesc))
		{
			return null;
		}

		// The spell is a component of the descriptor's Logic type added to this GameObject; if
		// that type is not an Ability the cast gives null and nothing is registered.
		Ability spell = GameObject.AddComponent(spellDesc.Logic) as Ability;
		if (spell != null)
		{
			spell.Desc = spellDesc;
			spell.Clear();
			spells[spellDesc] = spell;

			GameObject visualPrefab = spellDesc.VisualPrefab;
			if (visualPrefab != null)
			{
				// The visual is a pooled copy named after its prefab and parented under this
				// transform, and the spell drives the first Visual found in it.
				GameObject visualObj = PoolService.Instantiate(visualPrefab) as GameObject;
				if (visualObj != null)
				{
					visualObj.name = visualPrefab.name;
					visualObj.transform.parent = Transform;
					spell.Visual = visualObj.GetComponentInChildren<Visual>();
				}
			}
		}
		return spell;
	}

	public bool IsSpellValid(Grid grid, AbilityDesc spellDesc)
	{
		Ability spell = GetSpell(spellDesc);
		// Validity is tested at the mouse position; IsValid fills args.Targets, and each target is
		// told to highlight for this frame.
		AbilityArgs args = new AbilityArgs { Grid = grid, Position = Layout.Instance.MouseToWorld() };
		bool valid = spell != null && spell.IsValid(args);
		if (args.Targets != null)
		{
			for (int i = 0; i < args.Targets.Count; ++i)
			{
				args.Targets[i].SendMessage("OnHighlightOneFrame");
			}
		}
		return valid;
	}

	public void UseSpell(Grid grid, Card card)
	{
		AbilityDesc spellDesc = card.Desc.Spell;
		// The indexer requires the spell to have been initialized; an unknown descriptor throws
		// KeyNotFoundException.
		Ability spell = spells[spellDesc];
		AbilityArgs abilityArgs = new AbilityArgs { Grid = grid, Position = Layout.Instance.MouseToWorld() };

		if (!spell.IsReady)
		{
			LogWarn(Log.Category.Game, spell + " is not ready.", null);
			return;
		}

		if (!spell.IsValid(abilityArgs))
		{
			return;
		}

		// Charges are used first: a card with charges casts for one charge and costs no PvP
		// resource or gold; only a card without charges pays both descriptor costs, and both must
		// be affordable.
		if (card.Charges > 0)
		{
			LogWarn(Log.Category.Game, "Removing a charge from "+card, this);
			GameProgress.Instance.SetCharges(card, card.Charges-1);
			spell.Cast(abilityArgs);
			LevelStats.Instance.UseCardCharge(card.Desc);
			if (DebugSettings.Instance.LowSpellCooldowns)
			{
				// A debug setting shortens the cooldown that Cast just started to 0.1 seconds.
				spell.OverrideCurrentCooldown(0.1f);
			}
		}
		else if (PvpResource >= spellDesc.PvpResourceCost && GameProgress.Instance.Gold.Value >= spellDesc.GoldCost)
		{
			PvpResource -= spellDesc.PvpResourceCost;
			GameProgress.Instance.Gold.UpdateValueAndApparentDelta(-spellDesc.GoldCost);
			spell.Cast(abilityArgs);
			LevelStats.Instance.UseCard(card.Desc);
			if (DebugSettings.Instance.LowSpellCooldowns)
			{
				spell.OverrideCurrentCooldown(0.1f);
			}
		}
		else
		{
			LogWarn(Log.Category.Game, spell + " not enough resources.", null);
		}
	}

	public Ability GetSpell(AbilityDesc spellDesc)
	{
		if (spellDesc == null)
		{
			// Null descriptors throw while unknown ones give null, so a null result means the
			// spell was never initialized.
			throw new ArgumentNullException("spellDesc");
		}

		Ability spell;
		if (spells.TryGetValue(spellDesc, out spell))
		{
			return spell;
		}
		return null;
	}

	protected override void Initialize ()
	{
	}

	void Shuffle<T> (T[] arr)
	{
		// In-place Fisher–Yates shuffle; the integer Random.Range excludes its upper bound, so
		// each index swaps with a random index from itself to the end, and every order is equally
		// likely.
		for (int i = 0; i < arr.Length; ++i)
		{
			T tmp = arr[i];
			int randomElement = UnityEngine.Random.Range(i, arr.Length);
			arr[i] = arr[randomElement];
			arr[randomElement] = tmp;
		}
	}

	public IEnumerator Start()
	{
		// Waits frame by frame until saved progress is loaded and the campaign is initialized,
		// since the default stage comes from both.
		while (!GameProgress.HasInstance() || !GameProgress.Instance.Loaded)
		{
			yield return null;
		}

		while (!Campaign.HasInstance() || !Campaign.Instance.Initialized)
		{
			yield return null;
		}

		// Only a Start with no stage chosen seeds previousLane and picks the stage; setting
		// Current runs LevelChanged, which builds the field.
		if (Current == null)
		{
			previousLane = new int[BannedLaneCount];
			for (int i = 0; i < previousLane.Length; ++i)
			{
				// Lanes 0 to 4, because the integer Random.Range excludes 5.
				previousLane[i] = UnityEngine.Random.Range(0, 5);
			}

			// Falls back to the first tutorial stage when no previous stage is saved.
			Current = GameProgress.Instance.PreviousStageDesc ?? CampaignRegistry.Tutorial.Stages[0];
		}
	}

	int testCount;

	IEnumerator UpdateTime(int testCount)
	{
		Time = 0f;
		spawnTime = 0f;
		while (true)
		{
			// While Fight is true the level clock advances unless TimerPaused is set, but troll
			// recharge timers count down either way and stop at 0; the loop never exits, and each
			// start resets Time and spawnTime to 0.
			if (Fight)
			{
				if (!TimerPaused)
				{
					Time += UnityEngine.Time.deltaTime;
				}

				for (int i = 0; i < rechargeTimesLeft.Count; ++i)
				{
					RechargeTimer rechargeTime = rechargeTimesLeft[i];
					rechargeTime.RechargeTimeLeft = Mathf.Max(rechargeTime.RechargeTimeLeft - UnityEngine.Time.deltaTime, 0f);
				}
			}

			yield return null;
		}
	}

	List<GameObject> beachUnits = new List<GameObject>();
	List<Transform> beachUnitShadows = new List<Transform>();

	void DestroyBeachUnits()
	{
		// Pools the preview figures and returns their shadows to ShadowCache when it exists; both
		// lists are cleared either way, so a second call does nothing.
		for (int i = 0; i < beachUnits.Count; ++i)
		{
			GameObject unit = beachUnits[i];
			PoolService.Destroy(unit);
		}
		if (ShadowCache.HasInstance())
		{
			for (int i = 0; i < beachUnitShadows.Count; ++i)
			{
				Transform shadow = beachUnitShadows[i];
				ShadowCache.Instance.Put(shadow);
			}
		}
		beachUnits.Clear();
		beachUnitShadows.Clear();
	}

	void CreateBackground()
	{
		// The background always comes from the stage; grid and weather are created only when the
		// stage sets prefabs for them.
		Background = PoolService.Instantiate(Level.Stage.BackgroundDesc.Prefab) as GameObject;
		if (Level.Stage.GridPrefab)
		{
			 Grid = PoolService.Instantiate(Level.Stage.GridPrefab) as GameObject;
		}
		if (Level.Stage.WeatherPrefab)
		{
			Weather = PoolService.Instantiate(Level.Stage.WeatherPrefab) as GameObject;
			// Weather is placed at the camera position with z raised by 1, and parented to the
			// camera when AnchorWeather is set so it moves with it.
			Weather.transform.position = Camera.main.transform.position + new Vector3(0f, 0f, 1f);
			if (Level.Stage.AnchorWeather)
			{
				Weather.transform.parent = Camera.main.transform;
			}
		}
		if (Level.DecorationPrefabs != null)
		{
			// A new decoration list per level; null prefab entries are logged against the level
			// and skipped.
			Decorations = new List<GameObject>();
			for (int i = 0; i < Level.DecorationPrefabs.Length; ++i)
			{
				GameObject decoration = Level.DecorationPrefabs[i];
				if (decoration == null)
				{
					Log.ErrorNullRef(Log.Category.Game, "decoration in level", Level);
					continue;
				}
				Decorations.Add(PoolService.Instantiate(decoration) as GameObject);
			}
		}

		// Layout is refreshed after all the new objects exist.
		Layout.Instance.UpdateGridLayout();
	}

	public void DestroyBackground()
	{
		// Pools the background pieces, then drops the decoration list so the next CreateBackground
		// starts a new one.
		PoolService.Destroy(Background);
		PoolService.Destroy(Grid);
		PoolService.Destroy(Weather);

		if (Decorations != null)
		{
			for (int i = 0; i < Decorations.Count; ++i)
			{
				PoolService.Destroy(Decorations[i]);
			}
		}
		Decorations = null;
	}

	IEnumerator UpdateGasArea()
	{
		FartAbilityDesc fart = Constants.Instance.Fart;
		// A single HitArgs is built once and reused for every tick.
		HitArgs hitargs = new HitArgs(AttackType.Ranged, fart, null, null);
		while (true)
		{
			if (Fight)
			{
				// Each tick waits DamageTick seconds, then hits every viking standing on a Fart
				// area tile; outside a fight the loop polls every frame.
				yield return WaitForSeconds(fart.DamageTick);
				List<Viking> vikings = registry.GetEntities<Viking>();
				foreach (Viking viking in vikings)
				{
					if (registry.IsArea(Registry.AreaType.Fart, viking.Grid))
					{
						viking.Hit(hitargs);
					}
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	IEnumerator UpdateHealArea()
	{
		HealAbilityDesc heal = Constants.Instance.Heal;
		while (true)
		{
			if (Fight)
			{
				// Each tick heals every troll on a Heal area tile by HealPoints, truncated to an
				// int, unless the heal descriptor ignores that troll.
				yield return WaitForSeconds(heal.HealTick);
				List<Troll> trolls = registry.GetEntities<Troll>();
				for (int i = 0; i < trolls.Count; ++i)
				{
					Troll troll = trolls[i];
					if (registry.IsArea(Registry.AreaType.Heal, troll.Grid) && !heal.IsUnitIgnored(troll))
					{
						troll.Heal((int)heal.HealPoints);
					}
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	IEnumerator UpdateDebuffArea()
	{
		DebuffAbilityDesc debuff = Constants.Instance.Debuff;
		while (true)
		{
			// Also idles when no debuff descriptor is configured; otherwise each Tick gives every
			// viking on a Debuff area tile the debuff for DebuffDuration.
			if (Fight && debuff != null)
			{
				yield return WaitForSeconds(debuff.Tick);
				List<Viking> vikings = registry.GetEntities<Viking>();
				for (int i = 0; i < vikings.Count; ++i)
				{
					Viking viking = vikings[i];
					if (registry.IsArea(Registry.AreaType.Debuff, viking.Grid))
					{
						viking.OnDebuff(debuff.DebuffDuration);
					}
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	void PreSpawn()
	{
		// Places the level's fixed units: trolls reserve their tile, vikings count toward
		// TotalVikingsInLevel, and protected units go into ProtectedUnits.
		if (Level.Units != null)
		{
			for (int i = 0; i < Level.Units.Count; ++i)
			{
				PreSpawnedUnit preSpawnedUnit = Level.Units[i];

				Grid grid = new Grid(preSpawnedUnit.X, preSpawnedUnit.Y);
				Unit unit = CreateUnit(grid, preSpawnedUnit.Desc);
				Troll troll = unit as Troll;
				if (troll != null)
				{
					registry.Reserve(unit.Grid, troll);
				}
				else if (unit is Viking)
				{
					TotalVikingsInLevel++;
				}
				if (preSpawnedUnit.Protected)
				{
					ProtectedUnits.Add(unit);
				}

				unit.IsPreSpawned = true;
				unit.Protected = preSpawnedUnit.Protected;
				// Health comes from the level data, not from the descriptor.
				unit.StartingHealthPercent = preSpawnedUnit.HealthPercent;
			}
		}

		// In multiplayer, trolls from the player's last round are recreated where their tile is
		// free, at the health they ended with; example: 30 of 120 hit points starts the troll at
		// 0.25.
		MultiplayerGame game = MultiplayerLevel.Instance.Game;
		if (game != null)
		{
			MultiplayerGame.GameRound lastRound = game.Me.LastRound;
			if (lastRound != null && lastRound.Trolls != null)
			{
				for (int i = 0; i < lastRound.Trolls.Count; ++i)
				{
					LevelStats.TrollState troll = lastRound.Trolls[i];
					string trollName = troll.TrollName;
					TrollDesc trollDesc = TrollRegistry.FindByName(trollName);
					if (trollDesc != null)
					{
						Grid trollGrid = new Grid(troll.X, troll.Y);

						if (!registry.IsReserved(trollGrid, trollDesc))
						{
							Troll unit = (Troll)CreateUnit(trollGrid, trollDesc);
							registry.Reserve(trollGrid, unit);
							unit.IsPreSpawned = true;
							unit.StartingHealthPercent = (float)troll.HitPoints / trollDesc.HitPoints;
						}
					}
					else
					{
						// A troll name that TrollRegistry cannot find is logged and skipped.
						LogError(Log.Category.Multiplayer, ErrorCode.VikingNotFound, "Viking not found: " + trollName, trollName, this);
					}
				}
			}
		}
	}

	public void PauseGameplay()
	{
		// Freezes Time, spawnTime, troll recharge and the area ticks, all of which test Fight.
		Fight = false;
	}

	public void PauseTimer()
	{
		// Only the level clock stops; recharge timers and the spawn clock keep running, while
		// formations and resurrections, which wait on Time, stall.
		TimerPaused = true;
	}

	public void ResumeTimer()
	{
		TimerPaused = false;
	}

	public void ResumeGameplay()
	{
		Fight = true;
	}

	IEnumerator InitLoop()
	{
		// Stopped is held true for two frames, then Loop starts as a pausable coroutine.
		Stopped = true;

		yield return null;
		yield return null;

		Stopped = false;

		StartPausableCoroutine(Loop());
	}

	Dictionary<TrollDesc, int> trollCounts = new Dictionary<TrollDesc, int>();

	IEnumerator Loop()
	{
		// Boss state and troll counts reset at the start of every run of the level.
		BossSpawned = false;
		Boss = null;
		BossObject = null;

		trollCounts.Clear();

		if (LevelSetupEvent != null)
		{
			LevelSetupEvent(Level);
		}

		// Global spells are initialized first, then level abilities, which are also collected into
		// abilities for UpdateAbilities to cast.
		for (int i = 0; i < SpellRegistry.Items.Count; ++i)
		{
			AbilityDesc spellDesc = SpellRegistry.Items[i];
			InitSpell(spellDesc);
		}
		for (int i = 0; i < Level.Abilities.Count; ++i)
		{
			Ability ability = InitSpell(Level.Abilities[i]);
			abilities.Add(ability);
		}
		
		PreSpawn();

		yield return StartCoroutine(ShowLevelPreview());

		// Pre-dialogue and card selection are skipped on a retry, and the dialogue also under
		// FastSkip.
		if (!Retry && !DebugSettings.Instance.FastSkip)
		{
			yield return StartCoroutine(ShowPreDialogue());
		}

		if (!Retry && (CardSelection != null))
		{
			CardSelection(Level);
		}

		// When the player may pick cards, the loop waits frame by frame until the play FSM reaches
		// PrePlay; otherwise it goes there directly.
		if (LevelCards.Instance.CardsCanBeSelectedByPlayer)
		{
			MainGUIFSM.Instance.PlayFSM.Go("TrollSelect");
			while (MainGUIFSM.Instance.PlayFSM.CurrentStateName != "PrePlay")
			{
				yield return null;
			}
		}
		else
		{
			MainGUIFSM.Instance.PlayFSM.Go("PrePlay");
		}

		// Pan in
		PausableSingleton<CameraEffect>.Instance.ShowPlayArea(1f);
		yield return WaitForSeconds(0.5f);
		yield return StartPausableCoroutine(CenteredTextLabel.Instance.ShowCountdown());
		// Preview figures are cleared right after the countdown, before fighting starts.
		DestroyBeachUnits();
		// Start making vikings
		CenteredTextLabel.Instance.HideCountdown();



		// Fight turns on before the clocks and area loops start; the time and area loops never
		// exit, so each run of Loop starts a fresh set.
		Fight = true;
		StartPausableCoroutine(UpdateTime(testCount++));
		StartPausableCoroutine(PickableService.Instance.GenerateMystery(Level, Round));
		StartPausableCoroutine(PickableService.Instance.GenerateFood(Level));
		StartPausableCoroutine(UpdateGasArea());
		StartPausableCoroutine(UpdateHealArea());
		StartPausableCoroutine(UpdateDebuffArea());
		StartPausableCoroutine(UpdateAbilities());

		MainGUIFSM.Instance.PlayFSM.Go("Play");

		// The attempt counts only once gameplay starts, after selection and countdown.
		GameProgress.IncreaseAttempts(Level);
		if (LevelStartedEvent != null)
		{
			LevelStartedEvent(Level);
		}

		// Blocks run one after another in order; disabled ones are skipped, and LevelCompleted
		// stops the walk between blocks.
		for (int i = 0; i < SpawnLevel.SpawnBlocks.Length && !LevelCompleted; ++i)
		{
			SpawnBlockDesc wave = SpawnLevel.SpawnBlocks[i];
			if (wave.Enabled)
			{
				yield return StartPausableCoroutine(DoSpawnWave(wave, Round));
			}
		}

		if (SpawnLevel.LoopLastWaves > 0)
		{
			// The last LoopLastWaves blocks then repeat until the level completes, with Round
			// raised at the start of each cycle. Example: 8 blocks and LoopLastWaves 3 replay
			// indices 5, 6, 7, 5, 6, 7, each replay passing the new Round as the iteration.
			for (int i = 0; !LevelCompleted; )
			{
				if (i == 0)
				{
					++Round;
				}
				SpawnBlockDesc wave = SpawnLevel.SpawnBlocks[SpawnLevel.SpawnBlocks.Length-SpawnLevel.LoopLastWaves+i];
				if (wave.Enabled)
				{
					yield return StartPausableCoroutine(DoSpawnWave(wave, Round));
				}
				else if (SpawnLevel.LoopLastWaves == 1)
				{
					// We hit an unexpected infinite loop and froze the iPhone when testing hardancethirteen missing bridges.
					// This break only prevents this from happening for an edge-case difficult to reproduce.
					break;
				}

				// Wraps i to 0 after the last looped block, starting the next cycle; the yield
				// keeps a cycle of disabled blocks from spinning within one frame.
				i = (i+1) % SpawnLevel.LoopLastWaves;
				
				yield return null;
			}
		}
	}
	
	IEnumerator ShowLevelPreview()
	{
		// Three paths: SkipPanning fades in on the play area; FastSkip fades in on the spawn area
		// at once; otherwise preview units are placed at the goal area, the scene fades in and the
		// camera pans to the spawn area over SpawnAreaPanTime, followed by three seconds to look.
		if (Current.SkipPanning)
		{
			yield return StartCoroutine(FadeToBlack.Instance.ShowGame());
			PausableSingleton<CameraEffect>.Instance.ShowPlayArea(1f);
			yield return new WaitForEndOfFrame();
		}
		else
		{
			if (DebugSettings.Instance.FastSkip)
			{
				yield return StartCoroutine(FadeToBlack.Instance.ShowGame());
				PausableSingleton<CameraEffect>.Instance.ShowSpawnArea(0f);
				yield return new WaitForEndOfFrame();
			}
			else
			{
				PausableSingleton<CameraEffect>.Instance.ShowGoalArea(0f);
				yield return StartCoroutine(SpawnPreviewUnits());
				yield return StartCoroutine(FadeToBlack.Instance.ShowGame());
				yield return WaitForSeconds(0.5f);
				PausableSingleton<CameraEffect>.Instance.ShowSpawnArea(Constants.Instance.SpawnAreaPanTime);
				yield return WaitForSeconds(3f);
			}
		}
	}

	IEnumerator ShowPreDialogue()
	{
		// A missing DialoguePanel is logged and the dialogue skipped rather than blocking the
		// level.
		if (Level.PreDialogue != null)
		{
			if (DialoguePanel.HasInstance())
			{
				yield return StartCoroutine(DialoguePanel.Instance.Play(Level.PreDialogue));
			}
			else
			{
				LogErrorNullRef(Log.Category.Game, "DialoguePanel", this);
			}
		}
	}

	IEnumerator SpawnPreviewUnits()
	{
		// Works on a copy, so Horde additions do not change the spawn level's own preview list.
		List<PreviewUnit> previewUnits = new List<PreviewUnit>(SpawnLevel.PreviewUnits);
		if (Level.IsHorde)
		{
			List<PreviewUnit> specialUnits = new List<PreviewUnit>();
			for (int i = 0; i < HordeStage.SpecialUnits.Count; ++i)
			{
				EndlessSpecialUnitDesc.UnitEntry entry = HordeStage.SpecialUnits[i];
				// A formation contributes each fixed member; members with a RandomUnit are left
				// out because they have no single unit to show.
				if (entry.Formation)
				{
					for (int j = 0; j < entry.Formation.Units.Length; ++j)
					{
						FormationUnit formationUnit = entry.Formation.Units[j];
						if (formationUnit.RandomUnit == null)
						{
							PreviewUnit previewUnit = new PreviewUnit
							{
								Unit = formationUnit.Unit,
								Item = formationUnit.Item,
								Count = 1
							};

							if (!specialUnits.Contains(previewUnit))
							{
								specialUnits.Add(previewUnit);
							}
						}
					}
				}
				else
				{
					PreviewUnit previewUnit = new PreviewUnit
					{
						Unit = entry.Viking,
						Item = entry.Item,
						Count = 1
					};

					if (!specialUnits.Contains(previewUnit))
					{
						specialUnits.Add(previewUnit);
					}
				}
			}
			EndlessSpecialUnitDesc.UnitEntry filler = Level.Stage.EndlessLevel.FillerUnit;
			// The filler unit is taken out of the specials so it shows up only as the filler group
			// below.
			specialUnits.RemoveAll((PreviewUnit match) => match.Unit == filler.Viking && match.Item == filler.Item);
			previewUnits.AddRange(specialUnits);
			for (int i = 0; i < specialUnits.Count; ++i)
			{
				PreviewUnit entry = specialUnits[i];
				if (previewUnits.Count >= 9)
				{
					break;
				}
				previewUnits.Add(entry);
			}
			// The filler group holds 10 minus the number of entries, but at least one figure: 4
			// entries give it 6 figures, 12 entries give it 1.
			int fillerCount = Math.Max(1, 10 - previewUnits.Count);
			if (fillerCount > 0)
			{
				previewUnits.Add(new PreviewUnit
				{
					Unit = filler.Viking,
					Item = filler.Item,
					Count = fillerCount
				});
			}
		}
		// All prefabs are loaded into the cache before any figure is taken from the pool.
		yield return StartCoroutine(LoadPreviewUnits(previewUnits));

		List<int> occupiedX = new List<int>();
		List<int> occupiedY = new List<int>();
		int count = 0;
		for (int i = 0; i < previewUnits.Count; i++)
		{
			PreviewUnit previewUnit = previewUnits[i];
			// count is the total number of figures; a unit with a fixed IndexX or IndexY claims
			// that slot, which is then left out of the shuffled arrays.
			count += previewUnit.Count;
			if (previewUnit.IndexX >= 0)
			{
				occupiedX.Add(previewUnit.IndexX);
			}
			if (previewUnit.IndexY >= 0)
			{
				occupiedY.Add(previewUnit.IndexY);
			}
		}

		float[] xArray = new float[count - occupiedX.Count];
		float[] yArray = new float[count - occupiedY.Count];

		float fcount = count;
		Rect previewRect = Constants.Instance.PreviewUnitRect;
		
		int xi = 0;
		for (int i = 0; i < count; i++)
		{
			if (occupiedX.Contains(i))
			{
				continue;
			}
			// Free slots are evenly spaced across the preview rectangle. Example: 4 figures, x 0
			// and width 8 give slots at 0, 2, 4 and 6; a unit pinned to slot 1 leaves 0, 4 and 6
			// for the rest.
			xArray[xi] = previewRect.x + previewRect.width * (i/fcount);
			xi++;
		}
		
		int yi = 0;
		for (int i = 0; i < count; i++)
		{
			if (occupiedY.Contains(i))
			{
				continue;
			}
			yArray[yi] = previewRect.y + previewRect.height * (i/fcount);
			yi++;
		}

		// Shuffling x and y separately scatters the figures instead of lining them up along a
		// diagonal.
		Shuffle(xArray);
		Shuffle(yArray);

		xi = 0;
		yi = 0;
		for (int j = 0; j < previewUnits.Count; ++j)
		{
			PreviewUnit previewUnit = previewUnits[j];
			UnitDesc unitDesc = previewUnit.Unit;
			for (int i = 0; i < previewUnit.Count; ++i)
			{
				GameObject unitObj = AssetHelper.GetFromPool(unitDesc);
				Transform unitShadow = null;

				if (unitObj != null)
				{
					// Each figure is a pooled unit turned into a static picture: its Unit
					// component sets facing, item and shadow first, then every MonoBehaviour on
					// the object is destroyed.
					foreach (MonoBehaviour script in unitObj.GetComponents<MonoBehaviour>())
					{
						Unit unit = script as Unit;
						if (unit != null)
						{
							unit.Facing = Facing.Left;
							unit.InitItem(previewUnit.Item);
							unitShadow = unit.CreateShadow();
						}
						PoolService.Destroy(script);
					}

					float x;
					if (previewUnit.IndexX < 0)
					{
						x = xArray[xi];
						xi++;
					}
					else
					{
						x = previewRect.x + previewRect.width * (previewUnit.IndexX/fcount);
					}

					float y;
					if (previewUnit.IndexY < 0)
					{
						y = yArray[yi];
						yi++;
					}
					else
					{
						y = previewRect.y + previewRect.height * (previewUnit.IndexY/fcount);
					}

					// z follows y, so figures lower on screen get a smaller z; the same 14 is
					// subtracted for every figure.
					float z = y - 14f;

					Vector3 pos = new Vector3(x, y, z);

					unitObj.transform.position = pos;
					if (unitShadow)
					{
						// The shadow's own offset is shifted by the figure's position and moved to
						// the shadow z; both are tracked so DestroyBeachUnits can return them.
						unitShadow.position += pos;
						unitShadow.SetZ(ZSorter.GetShadowZ());
						beachUnitShadows.Add(unitShadow);
					}
					beachUnits.Add(unitObj);
				}
				else
				{
					LogError(Log.Category.Game, ErrorCode.MissingAsset, "Could not create GameObject for " + unitDesc + ".", unitDesc.name, null);
				}
			}
		}
	}

	IEnumerator LoadPreviewUnits(List<PreviewUnit> previewUnits)
	{
		for (int i = 0; i < previewUnits.Count; i++)
		{
			PreviewUnit previewUnit = previewUnits[i];
			// Loads one prefab at a time, awaiting each before the next.
			yield return StartCoroutine(PrefabCache.Instance.LoadPrefabAsyncIntoCache(previewUnit.Unit.PrefabName));
		}
	}

	public void SpawnWave(SpawnBlockDesc spawnBlock, int iteration)
	{
		StartPausableCoroutine(DoSpawnWave(spawnBlock, iteration));
	}

	public void SpawnAmbush(Grid grid, VikingDesc vikingDesc, ItemDesc itemDesc)
	{
		StartPausableCoroutine(DoSpawnSingleAmbush(grid, vikingDesc, itemDesc));
	}

	IEnumerator DoSpawnSingleAmbush(Grid grid, VikingDesc vikingDesc, ItemDesc itemDesc)
	{
		// Not counted here, because SpawnAmbushes already added ambush vikings to
		// TotalVikingsInLevel.
		Viking viking = AddViking(grid, vikingDesc, itemDesc, false);

		// The impact effect is chosen with the stage's Environment value as an array index and
		// placed on the ambush tile at that row's front layer.
		GameObject prefab = Constants.Instance.AmbushSpawnEffectPrefabs[(int)PausableSingleton<Stage>.Instance.Level.Stage.Environment];
		if (prefab != null)
		{
			GameObject impact = PoolService.Instantiate(prefab) as GameObject;
			if (impact)
			{
				impact.transform.position = (Vector3)Field.ToWorld(grid);
				impact.transform.SetZ(ZSorter.GetFrontLayerZ(grid.y));
			}
		}

		Animation childAnimations = viking.GetComponentInChildren<Animation>();
		AnimationClip clip = childAnimations.GetClip("AmbushJump");
		PausableAnimation pausableAnimation = viking.GetComponentInChildren<PausableAnimation>();
		// The viking stays locked for the length of the AmbushJump clip; the spawned event fires
		// after the unlock.
		viking.Lock();
		PausableAnimation.Action action = pausableAnimation.Play(clip);
		action.State.weight = 1f;
		yield return WaitForSeconds(clip.length);
		viking.UnLock();

		if (AmbushVikingSpawnedEvent != null)
		{
			AmbushVikingSpawnedEvent(viking);
		}
	}

	public void SpawnAmbushes(float delay, int count)
	{
		List<Tile> ambushes = registry.GetAmbushes();
		// No more ambushes than there are ambush tiles; example: 3 tiles and a request of 5 give
		// 3. The warning delay is at least 5 seconds.
		int actualCount = Mathf.Min(ambushes.Count, count);
		if (actualCount > 0)
		{
			TotalVikingsInLevel += actualCount;
			StartPausableCoroutine(DoSpawnAmbushes(ambushes, Mathf.Max(5f, delay), actualCount));
		}
	}

	IEnumerator DoSpawnAmbushes(List<Tile> ambushes, float delay, int count)
	{
		List<Tile> spawnAmbushes = new List<Tile>();
		for (int i = 0; i < count; ++i)
		{
			// Tiles are drawn from the list without replacement, so each ambush uses a different
			// tile, and each starts its warning animation with the same delay.
			int index = UnityEngine.Random.Range(0, ambushes.Count);
			Tile tile = ambushes[index];
			ambushes.RemoveAt(index);
			spawnAmbushes.Add(tile);
			tile.TileObject.SendMessage("StartAmbushAnimation", delay);
		}

		yield return WaitForSeconds(delay);

		for (int i = 0; i < spawnAmbushes.Count; ++i)
		{
			Tile tile = spawnAmbushes[i];
			UnitDesc unitDesc;
			ItemDesc itemDesc;
			// Unit and item are drawn per ambush from the spawn level's AmbushUnit once the delay
			// ends; the cast requires that source to give vikings.
			SpawnLevel.AmbushUnit.GetRandom(out unitDesc, out itemDesc);
			SpawnAmbush(new Grid(tile.Grid.x, tile.Grid.y), (VikingDesc)unitDesc, itemDesc);
		}
	}

	public IEnumerator DoSpawnWave(SpawnBlockDesc blockDesc, int iteration)
	{
		CurrentSpawnType = blockDesc.SpawnType;
		// Note: We can't use lastWave = (round == count-1) because rounds when iterating in LoopLastWaves.
		bool lastWave = (blockDesc == SpawnLevel.SpawnBlocks[SpawnLevel.SpawnBlocks.Length-1]);
		// Everything in this block is scheduled relative to the shared spawn clock as it stands on
		// entry.
		float startTime = spawnTime;

		if (!blockDesc.Abilities.IsNullOrEmpty())
		{
			for (int i = 0; i < blockDesc.Abilities.Count; ++i)
			{
				// Block abilities already in the level's list are skipped, so repeating a block
				// does not add them twice.
				if (abilities.Exists((match) => match.Desc == blockDesc.Abilities[i]))
				{
					continue;
				}
				Ability ability = InitSpell(blockDesc.Abilities[i]);
				if (ability)
				{
					abilities.Add(ability);
				}
			}
		}

		// Pickables are dropped SpawnPickableCount times on one tile, taken from the constants or
		// the block, using the block's pickable or the default.
		if (blockDesc.SpawnPickableType == SpawnPickableType.Coordinate || blockDesc.SpawnPickableType == SpawnPickableType.DefaultCoord)
		{
			Grid grid = default(Grid);
			switch (blockDesc.SpawnPickableType)
			{
			case SpawnPickableType.DefaultCoord:
				grid = Constants.Instance.DefaultSpawnPickableCoord;
				break;
			case SpawnPickableType.Coordinate:
				grid = blockDesc.SpawnPickableCoord;
				break;
			}
			PickableDesc pickableDesc = blockDesc.SpawnPickable ?? Constants.Instance.DefaultSpawnPickable;
			for (int i = 0; i < blockDesc.SpawnPickableCount; ++i)
			{
				PickableService.Instance.AddPickable(grid, pickableDesc);
			}
		}

		if (blockDesc.SpawnType == SpawnBlockType.Trickle || blockDesc.SpawnType == SpawnBlockType.Wave)
		{
			// Ambushes are requested at the start of the block; SpawnAmbushes raises the delay to
			// at least 5 seconds, so a Trickle block's 0 becomes 5.
			int ambushes = blockDesc.AmbushSpawnCount + blockDesc.EndlessAmbushCount;
			if (ambushes > 0)
			{
				float delay = blockDesc.SpawnType == SpawnBlockType.Wave ? Constants.Instance.WaveWarningBreak : 0f;
				SpawnAmbushes(delay, ambushes);
			}

			List<SpawnDesc> spawns = new List<SpawnDesc>();
			// The list gets one entry per individual viking but one entry per formation, since a
			// formation spawns its own members. Example: Number 3 of a unit plus one formation
			// gives 4 entries.
			foreach (SpawnDesc spawn in blockDesc.GetSpawns(iteration))
			{
				if (spawn.Formation)
				{
					spawns.Add(spawn);
				}
				else
				{
					for (int i = 0; i < spawn.Number; ++i)
					{
						spawns.Add(spawn);
					}
				}
			}

			int totalCount = spawns.Count;

			if (totalCount > 0)
			{
				int leftCount = totalCount;

				float spawnInterval = blockDesc.SpawnInterval;
				float randomInterval = Constants.Instance.SpawnRandomness * spawnInterval;
				// The first spawn lands a random time from 0 up to SpawnRandomness times the
				// interval after startTime.
				float nextSpawn = startTime + UnityEngine.Random.Range(0f, randomInterval);

				// Wave warning behavior occurs when the next spawn block is a wave
				// and the previous one was not. We spawn a wave warning viking
				// first and push back the spawn time of the rest of the wave.
				// If the previous spawn was a wave, there is no need for a warning.
				bool spawnWarning = false;
				if (blockDesc.SpawnType == SpawnBlockType.Wave && previousSpawnType != SpawnBlockType.Wave)
				{
					// A nextSpawn of 0 is already passed, so the warning viking appears on the
					// first pass of the loop.
					nextSpawn = 0f;
					spawnWarning = true;
				}

				SpawnBlock spawnBlock = new SpawnBlock(blockDesc, iteration);

				float[] spawnTimes = null;
				if (blockDesc.Randomization == RandomizationType.Block)
				{
					// Block randomization draws every spawn time up front, uniform within one
					// interval (shifted by WaveWarningBreak when there is a warning), and sorts
					// them. Example: startTime 20 and interval 6 without warning might give 21.4,
					// 23.0 and 25.9, the first becoming nextSpawn.
					spawnTimes = new float[totalCount];
					float min = 0f;
					float max = blockDesc.SpawnInterval;
					if (spawnWarning)
					{
						min += Constants.Instance.WaveWarningBreak;
						max += Constants.Instance.WaveWarningBreak;
					}
					for (int i = 0; i < totalCount; ++i)
					{
						spawnTimes[i] = startTime + UnityEngine.Random.Range(min, max);
					}
					Array.Sort(spawnTimes);
					if (!spawnWarning)
					{
						nextSpawn = spawnTimes[0];
					}
				}

				bool firstSpawn = true;
				while (leftCount > 0 && !LevelCompleted)
				{
					// NOTE: We don't multiply by SpawnAcceleration.
					spawnTime += LevelDeltaTime;
					// Each pass handles at most one spawn, so several spawns due in the same frame
					// come out on successive frames.
					if (spawnTime >= nextSpawn)
					{
						if (firstSpawn && spawnWarning)
						{
							// The warning viking uses a fixed mask that leaves only lanes 2 and 3
							// open, does not update previousLane, and does not lower leftCount.
							int lane = RandomLane(Field.Size.y, new[] {true, true, false, false, true, true});
							AddViking(new Grid(Field.Size.x + 2, lane), (VikingDesc)Constants.Instance.WaveWarningUnit, true);
							// Push back next spawn time.
							nextSpawn = startTime + Constants.Instance.WaveWarningBreak;
						}
						else
						{
							// A random remaining entry is drawn; its own disabled lanes override
							// the block's.
							int index = UnityEngine.Random.Range(0, leftCount);
							SpawnDesc spawn = spawns[index];
							bool[] disabledLanes = spawn.DisabledLanes ?? blockDesc.DisabledLanes;
							spawns.RemoveAt(index);
							int lane = RandomLane(Field.Size.y, disabledLanes);
							// Shifts the lane history one place and writes this lane first,
							// dropping the oldest; with BannedLaneCount 1 the loop body never runs
							// and only index 0 changes.
							for (int i = previousLane.Length - 2; i >= 0; --i)
							{
								previousLane[i + 1] = previousLane[i];
							}
							previousLane[0] = lane;
							if (spawn.Formation)
							{
								// Spawns start two columns past the right edge of the field; with
								// the 10-column field that is column 12.
								Grid grid = new Grid(Field.Size.x + 2, lane);
								if (blockDesc.Rise)
								{
									// Rising formations pick a random tile within RiseMin to
									// RiseMax inclusive, with the column at least the formation
									// height.
									grid = new Grid(
										UnityEngine.Random.Range(Mathf.Max(spawn.Formation.Height, blockDesc.RiseMin.x), blockDesc.RiseMax.x + 1),
										UnityEngine.Random.Range(blockDesc.RiseMin.y, blockDesc.RiseMax.y + 1)
										);
								}
								StartPausableCoroutine(DoSpawnFormation(spawn.Formation, grid.x, grid.y, spawnBlock, blockDesc.Rise, true));
							}
							else
							{
								UnitDesc unitDesc = spawn.Unit;
								ItemDesc itemDesc = spawn.Item;
								// Hack: Randomize specific 360 units.
								if (spawn.RandomUnit)
								{
									spawn.RandomUnit.GetRandom(out unitDesc, out itemDesc);
								}
								if (blockDesc.Rise)
								{
									Grid grid = new Grid(
										UnityEngine.Random.Range(blockDesc.RiseMin.x, blockDesc.RiseMax.x + 1),
										UnityEngine.Random.Range(blockDesc.RiseMin.y, blockDesc.RiseMax.y + 1)
										);
									Vector2 position = Field.ToWorld(grid);

									StartPausableCoroutine(RiseViking(position, (VikingDesc)unitDesc, itemDesc, true));
								}
								else
								{
									Viking viking = AddViking(new Grid(Field.Size.x + 2, lane), (VikingDesc)unitDesc, itemDesc, true);
									// Only vikings walking in from the edge are wired to the
									// block's death tracking and can become the Boss; rising
									// vikings are not.
									viking.Died += spawnBlock.OnUnitDied;
									if (unitDesc.Class == UnitClass.Boss)
									{
										BossSpawned = true;
										Boss = viking;
										BossObject = viking.GameObject;
									}
								}
							}
							--leftCount;
							if (blockDesc.Randomization != RandomizationType.Block)
							{
								// Without block randomization each spawn adds the base interval,
								// as TotalDuration counts it, plus jitter in the range
								// plus or minus half of SpawnRandomness × SpawnInterval. With an
								// interval of 2 and randomness 0.5, each gap is between 1.5 and
								// 2.5 seconds.
								nextSpawn += spawnInterval + UnityEngine.Random.Range(
									-randomInterval * 0.5f,
									randomInterval * 0.5f);
							}
							else if (leftCount > 0)
							{
								// With block randomization the next time is the next sorted entry;
								// example: totalCount 3 and leftCount now 2 read spawnTimes[1].
								nextSpawn = spawnTimes[totalCount - leftCount];
							}
						}
						firstSpawn = false;
					}
					yield return null;
				}
			}
		}

		if (lastWave)
		{
			// Set once the final block has placed its spawns, including each replay of it.
			LastSpawnPast = true;
		}

		// Intervals at the end of each wave
		if (blockDesc.SpawnType == SpawnBlockType.Scripted)
		{
			// A Scripted block waits until outside code sets FinishScriptedSpawnBlock, then clears
			// it for the next one.
			while (!FinishScriptedSpawnBlock)
			{
				yield return null;
			}
			FinishScriptedSpawnBlock = false;
		}
		else
		{
			// Other blocks wait until TotalDuration has passed on the spawn clock since startTime,
			// so the next block starts on schedule even when spawning ended early.
			while (spawnTime - startTime < blockDesc.TotalDuration)
			{
				// NOTE: We don't multiply by SpawnAcceleration, but we use LevelDeltaTime to pause with the level.
				spawnTime += LevelDeltaTime;
				yield return null;
			}
		}

		previousSpawnType = blockDesc.SpawnType;
	}

	float LevelDeltaTime
	{
		get
		{
			// Zero while Fight is false, which freezes the spawn clock during pauses and menus.
			return Fight ? UnityEngine.Time.deltaTime : 0f;
		}
	}

	public IEnumerator DoSpawnFormation(FormationDesc formation, int column, int lane, SpawnBlock spawnBlock, bool rise, bool summoner = false)
	{
		float startTime = Time;
		for (int i = 0; i < formation.Units.Length; ++i)
		{
			FormationUnit unit = formation.Units[i];
			// Each member gets a random extra delay from 0 to Randomness, stored on the
			// formation's unit entry.
			unit.RandomValue = UnityEngine.Random.Range(0f, formation.Randomness);
		}
		List<FormationUnit> units = new List<FormationUnit>(formation.Units);
		// Each frame spawns every member whose delay has passed on the level clock Time and
		// removes it from the working list, until none remain or the level completes.
		while (units.Count > 0 && !LevelCompleted)
		{
			units.RemoveAll((unit) =>
			{
				if (Time > startTime + unit.Time + unit.RandomValue)
				{
							UnitDesc spawnedUnit = unit.Unit;
							ItemDesc item = unit.Item;
							// Hack: Randomize specific 360 units.
							if (unit.RandomUnit)
							{
								unit.RandomUnit.GetRandom(out spawnedUnit, out item);
							}

							if (rise)
							{
								// Member rows are offset from the formation's lane by each unit's
								// Lane, and CreateUnit clamps rows outside the field; rising
								// members go through RiseViking and are not wired to the block's
								// death tracking.
								Grid grid = new Grid(column, lane-unit.Lane);
								Vector2 position = Field.ToWorld(grid);

								StartPausableCoroutine(RiseViking(position, (VikingDesc)spawnedUnit, item, true));
							}
							else
							{
								Viking viking = AddViking(new Grid(column, lane-unit.Lane), (VikingDesc)spawnedUnit, item, summoner);
								viking.Died += spawnBlock.OnUnitDied;
							}

					return true;
				}

				return false;
			});

			yield return null;
		}
	}

	IEnumerator UpdateAbilities()
	{
		// Every frame until the level completes, each level ability that is ready and valid casts
		// itself without arguments.
		while (!LevelCompleted)
		{
			for (int i = 0; i < abilities.Count; ++i)
			{
				Ability ability = abilities[i];
				if (ability.IsReady && ability.IsValid())
				{
					ability.Cast();
				}
			}
			yield return null;
		}
	}

	int RandomLane(int count, bool[] disabled)
	{
		List<int> possibleLanes = new List<int>();
		for (int i = 0; i < count; ++i)
		{
			// A lane is open when there is no mask, the mask is shorter than the lane index, or
			// its entry is false.
			if (disabled == null || i >= disabled.Length || !disabled[i])
			{
				possibleLanes.Add(i);
			}
		}
		// Recent lanes are removed only while at least two candidates remain, so a single open
		// lane is never banned.
		for (int i = 0; possibleLanes.Count > 1 && i < previousLane.Length; ++i)
		{
			possibleLanes.Remove(previousLane[i]);
		}
		// All lane costs drop by the cheapest candidate's cost, and candidates more than
		// DistributionCostDifference above it are dropped. Example: candidates 0, 1, 4 costing 10,
		// 25, 12 with a difference of 10 become 0, 15, 2, so lane 1 goes and 0 or 4 is chosen. The
		// cheapest candidate ends at 0 and stays unless the difference is negative.
		float minCost = float.MaxValue;
		for (int i = 0; i < possibleLanes.Count; ++i)
		{
			minCost = Mathf.Min(minCost, laneCosts[possibleLanes[i]]);
		}
		for (int i = 0; i < laneCosts.Length; ++i)
		{
			laneCosts[i] -= minCost;
		}
		possibleLanes.RemoveAll(index => laneCosts[index] > Constants.Instance.DistributionCostDifference);
		return possibleLanes[UnityEngine.Random.Range(0, possibleLanes.Count)];
	}

	public void Scroll()
	{
		registry.Scroll();
		// After the registry scrolls, the camera pans one unit to the right over one second.
		PausableSingleton<CameraEffect>.Instance.PanTo(Camera.main.transform.position + new Vector3(1f, 0f, 0f), 1f);
	}

	protected override void PausableUpdate()
	{
		// Once Stop has set LevelCompleted this update does nothing, so an end sequence starts
		// only once per level.
		if (LevelCompleted || Level == null)
		{
			return;
		}

		foreach (Ability ability in spells.Values)
		{
			// Every initialized spell, global or level, gets its pausable update here, and only
			// while the level is running.
			ability.PausableUpdate();
		}

		GameObject reasonObject = null;

		if (levelState == LevelState.Playing && Objectives != null)
		{
			// The level wins only when every objective reports Completed, so a level with no
			// objectives wins on the first check. Any failure means defeat, and a successful or
			// failed objective supplies the object the camera focuses on, the last such objective
			// taking precedence.
			bool winning = true;
			for (int i = 0; i < Objectives.Count; ++i)
			{
				Objective objective = Objectives[i];
				objective.Check();
				winning &= objective.Completed;
				if (objective.State == ObjectiveState.Success)
				{
					reasonObject = objective.ReasonObject;
				}
				if (objective.State == ObjectiveState.Failure)
				{
					reasonObject = objective.ReasonObject;
					levelState = LevelState.Defeat;
					LevelStats.Instance.AddFailedObjective(objective.Desc);
				}
			}
			if (levelState == LevelState.Playing)
			{
				// ScriptedWin forces victory, but never over a failure found in the same pass.
				if (winning || ScriptedWin)
				{
					levelState = LevelState.Victory;
				}
			}
		}

		// Surrender and Retry, set by Surrender and Restart, also end here; Stop then sets
		// LevelCompleted, which blocks later updates.
		if (levelState != LevelState.Playing)
		{
			Stop();
		}
		if (levelState == LevelState.Victory)
		{
			// The chosen end coroutine is handed to EndLevel, which starts it after the camera
			// focus.
			EndLevel(reasonObject, LevelVictory.Instance.Do());
		}
		else if (levelState == LevelState.Defeat)
		{
			EndLevel(reasonObject, LevelDefeat.Instance.Do());
		}
		else if (levelState == LevelState.Surrender)
		{
			EndLevel(null, LevelSurrender.Instance.Do());
		}
		else if (levelState == LevelState.Retry)
		{
			EndLevel(null, LevelRetry.Instance.Do());
		}
	}

	public float WaveProgressPercent
	{
		// Spawn clock over the spawn level's total duration, clamped to 0 to 1; example: 30 of 120
		// seconds gives 0.25.
		get { return SpawnLevel != null ? Mathf.Clamp01(spawnTime / SpawnLevel.TotalDuration) : 0f; }
	}

	public bool ScriptedWin
	{
		get { return scriptedWin; }
		set { scriptedWin = value; }
	}

	public int TotalVikingsInLevel { get; private set; }
	public bool IsHorde
	{
		get { return Current != null && Current.IsHorde; }
	}

	public static bool InfiniteFood
	{
		// Static so code without a stage reference can ask; false when there is no stage instance
		// or level.
		get { return PausableSingleton<Stage>.HasInstance() && PausableSingleton<Stage>.Instance.Level != null && PausableSingleton<Stage>.Instance.Level.InfiniteFood; }
	}

	void EndLevel(GameObject reasonObject, IEnumerator action)
	{
		StartCoroutine(FocusOnReasonForEnd(reasonObject, action));
		// Friends are refreshed as soon as the focus starts, not after it.
		PlayerServer.RefreshFriends();
	}

	IEnumerator FocusOnReasonForEnd(GameObject reasonObject, IEnumerator action)
	{
		if (reasonObject)
		{
			// Only the x of the reason object is used, keeping the camera's height; without a
			// reason object an optional delay is waited instead, and the end action is started,
			// not awaited.
			Vector2 focusPosition = new Vector2(reasonObject.transform.position.x, Camera.main.transform.position.y);
			yield return StartCoroutine(PausableSingleton<CameraEffect>.Instance.FocusOn(focusPosition, 1f, Constants.Instance.FocusDuration));
		}
		else if (Constants.Instance.FocusDelay > 0f)
		{
			yield return WaitForSeconds(Constants.Instance.FocusDelay);
		}
		StartCoroutine(action);
	}

	public void ClearCooldown()
	{
		// Clears every spell's cooldown and zeroes every troll timer, so all are usable at once.
		foreach (var entry in spells)
		{
			entry.Value.ClearCooldown();
		}
		for (int i = 0; i < rechargeTimesLeft.Count; ++i)
		{
			RechargeTimer rechargeTime = rechargeTimesLeft[i];
			rechargeTime.RechargeTimeLeft = 0f;
		}
	}

	public Progress GetRechargeProgress(Card card)
	{
		if (card != null)
		{
			CardDesc cardDesc = card.Desc;
			// Troll cards are checked before spell cards; a null card, a card with neither, or an
			// uninitialized spell reports Progress.Empty.
			if (cardDesc.Troll != null)
			{
				return GetTrollRechargeProgress(cardDesc.Troll);
			}
			if (cardDesc.Spell != null)
			{
				Ability spell = GetSpell(cardDesc.Spell);
				if (spell != null)
				{
					return spell.CooldownProgress;
				}
			}
		}
		return Progress.Empty;
	}

	/// <summary>
	/// A class, so setting RechargeTimeLeft on an entry taken from the list changes the timer held
	/// in the list.
	/// </summary>
	class RechargeTimer
	{
		public UnitDesc Troll;
		public float RechargeTimeLeft;
	}

	RechargeTimer FindRechargeTime(UnitDesc trollDesc)
	{
		for (int i = 0; i < rechargeTimesLeft.Count; ++i)
		{
			RechargeTimer rechargeTime = rechargeTimesLeft[i];
			if (rechargeTime.Troll == trollDesc)
			{
				return rechargeTime;
			}
		}
		return null;
	}

	public void ResetTrollRechargeProgress(UnitDesc trollDesc)
	{
		SetRechargeTime(trollDesc, 0f);
	}

	public Progress GetTrollRechargeProgress(UnitDesc trollDesc)
	{
		RechargeTimer rechargeTime = FindRechargeTime(trollDesc);
		if (trollDesc == null || rechargeTime == null)
		{
			return Progress.Full;
		}

		float rechargeTimeLeft = rechargeTime.RechargeTimeLeft;
		// Percent is the share of RechargeTime already elapsed. Example: RechargeTime 10 with 4
		// seconds left gives 0.6; no time left gives Progress.Full.
		return (rechargeTimeLeft > 0f) ? new Progress { Percent = 1f - Mathf.Clamp01(rechargeTimeLeft / trollDesc.RechargeTime) } : Progress.Full;
	}

	public bool CanSelectTroll(TrollDesc trollDesc)
	{
		// Uses the descriptor's own CanAfford, not CanAffordTroll below.
		return trollDesc.CanAfford && GetTrollRechargeProgress(trollDesc).Done;
	}

	public void SellTroll(Troll troll)
	{
		// Sells at the food cost for the count before this troll, times remaining health and the
		// return multiplier (upgraded with the sell card), rounded down to a multiple of 5.
		// Example: cost 100, health 0.75 and multiplier 0.5 give 37.5, then 5 × floor(7.5) = 35.
		int previousCount = Math.Max(DictionaryHelper.TryGetValue(trollCounts, troll.Desc) - 1, 0);
		float multiplier;
		if (Deck.Instance.Contains(CardRegistry.CardUnlock_SellTrollReturn))
		{
			multiplier = Constants.Instance.SellReturnPercentUpgrade;
		}
		else
		{
			multiplier = Constants.Instance.SellReturnPercent;
		}
		int sellCost = 5 * Mathf.FloorToInt(troll.Desc.GetFoodCost(previousCount) * troll.HealthPercent * multiplier / 5f);
		// DestroyUnit lowers trollCounts through RemoveUnit before the food comes back.
		DestroyUnit(troll);
		Food.UpdateValueAndApparentDelta(sellCost);
	}

	public Troll AddTroll(Grid grid, TrollDesc trollDesc, bool forced = false, float idleTime = -1f)
	{
		// An occupied tile fails even for forced placement.
		if (registry.IsReserved(grid, trollDesc))
		{
			return null;
		}

		// Unforced placement checks affordability and recharge, starts the recharge (0.5 seconds
		// under the debug setting) and pays the food cost for the current count, read before
		// CreateUnit raises it; forced placement skips all of this.
		if (!forced)
		{
			if (!trollDesc.CanAfford)
			{
				return null;
			}

			if (GetTrollRechargeProgress(trollDesc).Done == false)
			{
				return null;
			}

			SetRechargeTime(trollDesc, trollDesc.RechargeTime);

			if (DebugSettings.Instance.LowTrollCooldowns)
			{
				SetRechargeTime(trollDesc, 0.5f);
			}

			// Remove Food
			Food.UpdateValueAndApparentDelta(-trollDesc.GetFoodCost(DictionaryHelper.TryGetValue(trollCounts, trollDesc)));
		}

		Troll troll = (Troll)CreateUnit(grid, trollDesc);
		// OnSpawn gets the idle time before the troll reserves its tile.
		troll.OnSpawn(idleTime);
		registry.Reserve(grid, troll);

		LevelStats.Instance.TrollPlaced(trollDesc);
		return troll;
	}

	void SetRechargeTime(UnitDesc trollDesc, float time)
	{
		RechargeTimer rechargeTime = FindRechargeTime(trollDesc);
		// Troll types without a timer are ignored.
		if (rechargeTime != null)
		{
			rechargeTime.RechargeTimeLeft = time;
		}
	}

	public Viking AddViking(Grid grid, VikingDesc vikingDesc, bool count)
	{
		// Same as the four-argument form with no item.
		return AddViking(grid, vikingDesc, null, count);
	}

	public Viking AddViking(Grid grid, VikingDesc vikingDesc, ItemDesc itemDesc, bool count)
	{
		Viking viking = (Viking)CreateUnit(grid, vikingDesc);
		viking.InitItem(itemDesc);

		// Only counted vikings raise TotalVikingsInLevel and the target kill time, by BaseKillTime
		// scaled by viking and item cost against BaseVikingCost. Example: costs 15 and 5 against a
		// base of 10 give ratio 2, so a BaseKillTime of 4 adds 8 seconds.
		if (count)
		{
			TotalVikingsInLevel++;
			float costRatio = (vikingDesc.ProgressiveCost + (itemDesc == null ? 0 : itemDesc.ProgressiveCost)) / Constants.Instance.BaseVikingCost;
			DynamicTargetKillTime += Constants.Instance.BaseKillTime * costRatio;

			if (vikingDesc.Class == UnitClass.Normal)
			{
				// Normal-class vikings add their cost to their row's lane cost, which RandomLane
				// uses to spread later spawns.
				Grid g = viking.Grid;
				laneCosts[g.y] += vikingDesc.ProgressiveCost;
			}
		}

		LevelStats.Instance.VikingAdded(viking);
		if (VikingSpawned != null)
		{
			VikingSpawned(viking);
		}

		return viking;
	}

	Unit CreateUnit(Grid grid, UnitDesc unitDesc)
	{
		// Rows outside the field are clamped: row 7 on a field whose top row is 5 becomes 5, and
		// row -1 becomes 0; columns are left alone, so spawns past the right edge stay there.
		if (grid.y < 0 || grid.y > Field.Max.y)
		{
			grid = new Grid(grid.x, Mathf.Clamp(grid.y, 0, Field.Max.y));
		}
		Unit unit = (Unit)CreateEntity(grid, unitDesc);
		unit.Vertical = unitDesc.Vertical;
		// SpawnTime records the level clock at creation.
		unit.SpawnTime = Time;

		TrollDesc trollDesc = unitDesc as TrollDesc;
		if (trollDesc != null)
		{
			// Raised here and lowered in RemoveUnit; the count sets food cost and sell price.
			int count = DictionaryHelper.TryGetValue(trollCounts, trollDesc);
			trollCounts[trollDesc] = count + 1;
		}
		if (unit.AI)
		{
			unit.AI.Unit = unit;

			// Every ability of the unit is initialized on its AI, but only those not listed in
			// DisabledAbilities are added.
			for (int i = 0; i < unitDesc.Abilities.Count; ++i)
			{
				AbilityDesc abilityDesc = unitDesc.Abilities[i];
				Ability ability = unit.AI.InitAbility(abilityDesc);
				if (unitDesc.DisabledAbilities.Count == 0 || !unitDesc.DisabledAbilities.Contains(abilityDesc))
				{
					unit.AI.AddAbility(ability);
				}
			}
		}
		return unit;
	}

	public Entity CreateEntity(Grid grid, EntityDesc entityDesc)
	{
		// The pooled object is placed at the tile's world position.
		GameObject entityObj = AssetHelper.GetFromPool(entityDesc, Field.ToWorld(grid));

		return CreateEntity(grid, entityObj, entityDesc);
	}

	Entity CreateEntity(Grid grid, GameObject entityObj, EntityDesc entityDesc)
	{
		Entity entity = entityObj.GetComponent<Entity>();
		entity.Desc = entityDesc;
		entity.StandFacing = entityDesc.StandFacing;
		entity.RestoreStandFacing();
		entity.Size = entityDesc.Size;
		entity.Position = Field.ToWorld(grid);

		// Non-unit entities join the registry here; units are not added here.
		if (!(entityDesc is UnitDesc))
		{
			registry.Add(entity);
		}

		return entity;
	}

	public void DestroyUnit(Unit unit)
	{
		DestroyUnit(unit, true);
	}

	public void DestroyUnit(Unit unit, bool count)
	{
		RemoveUnit(unit, count, false);
		PoolService.Destroy(unit.gameObject);
	}

	public void DestroyUnit(Unit unit, bool count, bool pvpKill)
	{
		RemoveUnit(unit, count, pvpKill);
		PoolService.Destroy(unit.gameObject);
	}

	public void RemoveUnit(Unit unit, bool pvpKill)
	{
		RemoveUnit(unit, true, pvpKill);
	}

	public void RemoveUnit(Unit unit)
	{
		RemoveUnit(unit, true, false);
	}

	public void RemoveUnit(Unit unit, bool count, bool pvpKill)
	{
		// Everything below runs only when the registry actually held the unit, so removing the
		// same unit twice counts it once.
		if (registry.Remove(unit))
		{
			unit.DestroyShadowAndAuras();

			if (unit is Viking && count)
			{
				VikingsRemoved++;
				// Viking removals grant PvP resource by class, except for PvP kills and
				// multiplayer units.
				if (!pvpKill && !unit.Multiplayer)
				{
					switch (unit.Desc.Class)
					{
					case UnitClass.Normal:
						PvpResource += Constants.Instance.NormalUnitPvpBonus;
						break;
					case UnitClass.Elite:
						PvpResource += Constants.Instance.EliteUnitPvpBonus;
						break;
					case UnitClass.Boss:
						PvpResource += Constants.Instance.BossUnitPvpBonus;
						break;
					}
				}

				float timeInGrid = 0f;
				// Kill time adds the seconds since the viking entered the field; an EnterFieldTime
				// of 0 means it never entered and adds nothing.
				if (unit.EnterFieldTime > 0f)
				{
					timeInGrid = Mathf.Max(0f, Time - unit.EnterFieldTime);
				}
				KillTime += timeInGrid;
				if (VikingKilledEvent != null)
				{
					VikingKilledEvent(unit as Viking);
				}
			}

			// We need to have this here so that Einherjars can spawn off the Vikings that walk in the gate.
			Viking viking = unit as Viking;
			if (viking != null && viking.Desc.Einherjar && Level.Stage.SpawnEinherjar  && viking.Death == Death.Floor)
			{
				// Floor deaths of vikings with an einherjar, on stages that allow it, are counted;
				// when the count reaches nextEinherjar one rises and the threshold moves to the
				// next multiple of ResurrectionSpacing plus jitter. Example: spacing 5 and count 7
				// give (7/5+1)×5 = 10, then a threshold of 10 to 14.
				if (normalDeathCount >= nextEinherjar)
				{
					// Compute the next einherjar spawn (including randomization)
					int next = (normalDeathCount / Constants.Instance.ResurrectionSpacing + 1) * Constants.Instance.ResurrectionSpacing;
					nextEinherjar = next + UnityEngine.Random.Range(0, Constants.Instance.ResurrectionSpacing);

					LevelStats.Instance.EinherjarAdded();
					StartPausableCoroutine(ResurrectViking(viking));
					// this unit will be gone in a second, so just forget about it
				}
				normalDeathCount++;
			}

			if (unit is Troll)
			{
				TrollDesc trollDesc = (unit as Troll).Desc;
				int trollCount = DictionaryHelper.TryGetValue(trollCounts, trollDesc);
				// Paired with the increment in CreateUnit.
				trollCounts[trollDesc] = trollCount - 1;
			}

			if (unit.Desc.Class == UnitClass.Boss)
			{
				// A boss's removal kills every viking still in the registry, by lightning on
				// stages set for it and otherwise by running away.
				List<Viking> vikings = registry.GetEntities<Viking>();

				for (int i = 0; i < vikings.Count; i++)
				{
					Viking v = vikings[i];
					if (Level.Stage.KillVikingsWithLightning)
					{
						Lightning lightning = AddLightning(v.Position, Constants.Instance.Lightning, null);
						lightning.Side = UnitSide.Trolls;
						v.Kill(Death.Lightning, unit.Desc, null);
					}
					else
					{
						v.Kill(Death.RunAway, unit.Desc, null);
					}
				}
			}
		}
	}

	IEnumerator ResurrectViking(Viking viking)
	{
		// The einherjar is counted now, so RiseViking below gets count false.
		TotalVikingsInLevel++;

		// get the viking position and einherjardesc
		Vector2 position = viking.Position;
		VikingDesc einherjarDesc = viking.Desc.Einherjar;

		GameObject vikingObject = viking.gameObject;
		// change the death animation to keep the corpse body
		DeathAnimation deathAnimation = vikingObject.GetComponentInChildren<DeathAnimation>();
		// The corpse is kept for the einherjar to rise from; the loop then waits while the Die
		// state's time has not passed its length.
		deathAnimation.LeaveCorpse = true;

		float startTime = Time;
		// wait until the death animation is complete
		Animation vikingAnimation = vikingObject.GetComponentInChildren<Animation>();
		if (vikingAnimation != null)
		{
			AnimationState deathState = vikingAnimation["Die"];
			if (deathState != null)
			{
				while (deathState != null && deathState.time <= deathState.length)
				{ // live until death animation has played at least once (NOTE: Could be infinite!)
					yield return null;
				}
			}
			if (deathState == null)
			{
				Log.ErrorNullRef(Log.Category.Game, "deathState", this);
			}

			if (vikingAnimation != null)
			{
				// do rising-from-the-dead animation
				AnimationClip warningClip = vikingAnimation.GetClip("Einherjar_Warning");
				PausableAnimation pausableAnimation = vikingObject.GetComponentInChildren<PausableAnimation>();
				pausableAnimation.Play(warningClip);
			}
		}
		if (vikingAnimation == null)
		{
			Log.ErrorNullRef(Log.Category.Game, "animation", this);
		}

		// Waits five seconds of the level clock from the start of the wait, so pausing the fight
		// or the timer stretches it.
		while (Time < startTime + 5f)
		{
			yield return null;
		}

		// destroy the corpse body
		PoolService.Destroy(vikingObject);
		// create the einherjar with a rising-from-the-dead animation
		StartPausableCoroutine(RiseViking(position, einherjarDesc, null, false));
	}

	IEnumerator RiseViking(Vector2 position, VikingDesc desc, ItemDesc itemDesc, bool count)
	{
		// Created on a fixed grid tile and then moved to the exact world position.
		Viking viking = AddViking(new Grid(20, 0), desc, itemDesc, count);
		viking.Position = position;

		// The effect sits at the viking's position on the front layer of its row, and the viking
		// stays locked for the rise clip.
		PoolService.Instantiate(Constants.Instance.ResurrectionEffect, new Vector3(position.x, position.y, ZSorter.GetFrontLayerZ(viking.Grid.y)), Quaternion.identity);

		Animation vikingAnimation = viking.GetComponentInChildren<Animation>();
		AnimationClip clip = vikingAnimation.GetClip("Einherjar_Rise");
		PausableAnimation pausableAnimation = viking.GetComponentInChildren<PausableAnimation>();
		viking.Lock();
		PausableAnimation.Action action = pausableAnimation.Play(clip);
		action.State.weight = 1f;
		yield return WaitForSeconds(clip.length);
		viking.UnLock();
	}

	public Pickable CreatePickable(Grid grid, PickableDesc pickableDesc)
	{
		// Pickables come from their own pool group rather than AssetHelper.GetFromPool; the model
		// is recentred and given a shadow before CreateEntity registers it.
		GameObject entityObj = PoolService.Get(pickableDesc.Prefab, AssetHelper.GetGroup(pickableDesc.PrefabDir));
		Pickable pickable = entityObj.GetComponent<Pickable>();
		pickable.Model.localPosition = Vector3.zero;
		pickable.CreateShadow();
		pickable.ChangableZ = true;
		return (Pickable)CreateEntity(grid, entityObj, pickableDesc);
	}

	public void DestroyPickable(Pickable pickable)
	{
		registry.Remove(pickable);
	}

	public Projectile AddProjectile(Grid grid, ProjectileDesc projectileDesc)
	{
		return (Projectile)CreateEntity(grid, projectileDesc);
	}

	public void DestroyProjectile(Projectile projectile)
	{
		registry.Remove(projectile);
		PoolService.Destroy(projectile.GameObject);
	}

	public Lightning AddLightning(Vector2 position, LightningDesc lightningDesc, LightningAbility ability)
	{
		Grid grid = Field.ToGrid(position);
		Lightning lightning = (Lightning)CreateEntity(grid, lightningDesc);
		lightning.Ability = ability;
		// Keeps the exact x but snaps y to the centre of the row that ToGrid picked.
		lightning.Position = new Vector2(position.x, Field.ToWorld(grid).y);
		return lightning;
	}

	public Meteor AddMeteor(Vector2 position, MeteorDesc meteorDesc)
	{
		Grid grid = Field.ToGrid(position);
		Meteor meteor = (Meteor)CreateEntity(grid, meteorDesc);
		meteor.Position = new Vector2(position.x, Field.ToWorld(grid).y);
		return meteor;
	}

	public void DestroyMeteor(Meteor meteor)
	{
		registry.Remove(meteor);
		PoolService.Destroy(meteor.GameObject);
	}

	public void DestroyLightning(Lightning lightning)
	{
		registry.Remove(lightning);
		PoolService.Destroy(lightning.GameObject);
	}

	public Gas AddGas(Grid grid, GasDesc gasDesc)
	{
		Gas gas = (Gas)CreateEntity(grid, gasDesc);
		// Drawn on the front layer of row y+1, capped at the top row, and marks its area in the
		// registry, where the area tick loops look for it.
		gas.transform.SetZ(ZSorter.GetFrontLayerZ(Mathf.Min(grid.y+1, Field.Max.y)));
		registry.SetArea(gasDesc.AreaType, gas.AreaMin, gas.AreaMax);
		return gas;
	}

	public void DestroyGas(Gas gas)
	{
		// The area is reset before removal, and the object is told to stop its effects and die
		// rather than being pooled here.
		registry.ResetArea(gas.Desc.AreaType, gas.AreaMin, gas.AreaMax);
		registry.Remove(gas);
		gas.GameObject.BroadcastMessage("OnStopEffect");
		gas.GameObject.BroadcastMessage("OnDie", new DeathArgs());
	}

	public void WaveStart(WaveMarker waveMarker)
	{
		if (WaveStarted != null)
		{
			WaveStarted(waveMarker);
		}
	}

	public void WaveEnd(WaveMarker waveMarker)
	{
		if (WaveEnded != null)
		{
			WaveEnded(waveMarker);
		}
	}

	int GetTrollCost(TrollDesc trollDesc)
	{
		return trollDesc.GetFoodCost(DictionaryHelper.TryGetValue(trollCounts, trollDesc));
	}

	public bool CanAffordTroll(TrollDesc trollDesc)
	{
		// InfiniteFood makes every troll affordable regardless of cost.
		return GetTrollCost(trollDesc) <= Food.Value || Level.InfiniteFood;
	}

	public bool CanPlaceTroll(TrollDesc trollDesc)
	{
		return CanAffordTroll(trollDesc) && GetTrollRechargeProgress(trollDesc).Done;
	}

	public void DestroyBomb(Bomb bomb)
	{
		registry.Remove(bomb);
		PoolService.Destroy(bomb.GameObject);
	}

	public ObjectiveState CurrentObjectiveState(ObjectiveDesc objective)
	{
		// ObjectiveState.None when the level has no objective for that descriptor.
		Objective match = Objectives.FindFirstOrDefault((o) => o.Desc == objective);
		if (match != null)
		{
			return match.State;
		}
		return ObjectiveState.None;
	}

	public void Surrender()
	{
		// Takes effect on the next PausableUpdate, which stops the level and runs the surrender
		// sequence.
		levelState = LevelState.Surrender;
	}

	public void Restart()
	{
		// Same path as Surrender, with the retry sequence.
		levelState = LevelState.Retry;
	}

	public void DebugCompleteCurrentLevel(int score)
	{
		// Sets the score, then forces every objective to complete so the regular objective check
		// can end the level.
		Score = score;
		foreach(Objective objective in Objectives)
		{
			objective.DebugComplete();
		}
	}
}
