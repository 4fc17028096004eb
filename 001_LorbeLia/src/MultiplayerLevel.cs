/*
 * Runs the multiplayer side of a level while a game is assigned. It stamps the local player's
 * events with time and round, replays the opponent's last-round events at their recorded times,
 * and posts the round result to the server when the level ends. Stage events drive it:
 * OnLevelStarted starts the per-frame Loop, and OnLevelEnded stops it and sends the collected
 * events. The game reference is swapped whenever the multiplayer service reports an update for the
 * same game id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiplayerLevel : PausableSingleton<MultiplayerLevel>
{
	public System.Action<MultiplayerGame.GameEvent> FiredEvent;

	public System.Action<MultiplayerGame> GameChanged;

	private MultiplayerGame game;

	private bool playing;

	private readonly List<MultiplayerGame.GameEvent> events = new List<MultiplayerGame.GameEvent>();

	/// <exclude />
	public MultiplayerGame Game
	{
		get
		{
			return game;
		}
		set
		{
			// A null game can be set in any level; a non-null game is accepted only while the
			// current stage is a multiplayer stage, and otherwise it is logged and ignored.
			// GameChanged fires only when the reference actually changes.
			if (value == null || PausableSingleton<Stage>.Instance.Level.Stage.StageType == StageDesc.Type.Multiplayer)
			{
				if (game != value)
				{
					game = value;
					if (GameChanged != null)
					{
						GameChanged(game);
					}
				}
			}
			else
			{
				LogError("Multiplayer", ErrorCode.InvalidOperation, "Cannot assign a Game to a non-Multiplayer level.", null);
			}
		}
	}

	public void AddEvent(MultiplayerGame.GameEvent gameEvent)
	{
		if (game == null)
		{
			return;
		}
		// Time is the stage time floored to whole seconds, and Round is the round in progress, one
		// past the completed count. With RoundCount 2, an event logged at 7.8 s gets Time 7 and
		// Round 3.
		gameEvent.Time = Mathf.FloorToInt(PausableSingleton<Stage>.Instance.Time);
		gameEvent.Round = game.Me.RoundCount + 1;
		events.Add(gameEvent);
	}

	private void Start()
	{
		Stage.LevelEndedEvent += OnLevelEnded;
		Stage.LevelStartedEvent += OnLevelStarted;
		Singleton<MultiplayerService>.Instance.GameUpdatedEvent += delegate(MultiplayerGame multiplayerGame)
		{
			if (!(game == null) && game._id == multiplayerGame._id)
			{
				// This swap does not raise GameChanged.
				game = multiplayerGame;
			}
		};
	}

	private void OnDestroy()
	{
		Stage.LevelEndedEvent -= OnLevelEnded;
		Stage.LevelStartedEvent -= OnLevelStarted;
	}

	private void OnLevelStarted(LevelDesc levelDesc)
	{
		if (game != null)
		{
			playing = true;
			StartPausableCoroutine(Loop());
		}
	}

	private IEnumerator Loop()
	{
		// The local event list starts empty for each level.
		events.Clear();
		int opponentEventIndex = 0;
		while (playing)
		{
			if (game.Opponent.LastRound != null)
			{
				List<MultiplayerGame.GameEvent> opponentEvents = game.Opponent.LastRound.Events;
				if (opponentEventIndex < opponentEvents.Count)
				{
					MultiplayerGame.GameEvent gameEvent = opponentEvents[opponentEventIndex];
					// At most one opponent event fires per frame, in list order. The index
					// advances only when the head event fires, so an event whose time has not
					// come, or whose round is not the current one, holds back every later event.
					// For example, at stage time 12.4 with RoundCount 2, an event with Time 12 and
					// Round 3 fires.
					if (gameEvent.Time < PausableSingleton<Stage>.Instance.Time && gameEvent.Round == game.Me.RoundCount + 1)
					{
						if (gameEvent.Name == "BlackHole" || gameEvent.Name == "Rift")
						{
							StartPausableCoroutine(FireBlackHole(gameEvent));
						}
						else if (gameEvent.Name == "Lightning")
						{
							FireLightning(gameEvent);
						}
						else
						{
							// Unknown names are logged but still counted as fired and passed to
							// FiredEvent, so replay moves past them.
							LogError("Multiplayer", ErrorCode.FileNotFound, "Event not found: " + gameEvent.Name, gameEvent.Name, null);
						}
						if (FiredEvent != null)
						{
							FiredEvent(gameEvent);
						}
						opponentEventIndex++;
					}
				}
			}
			yield return null;
		}
	}

	private void FireLightning(MultiplayerGame.GameEvent gameEvent)
	{
		LogWarn("Multiplayer", "Stuff this somewhere else.");
		// The spell is looked up by the event name and must be a LightningAbilityDesc; the event's
		// X and Y are a field cell that is converted to world space.
		LightningAbilityDesc lightningAbilityDesc = SpellRegistry.Items.FindFirstOrDefault((AbilityDesc spell) => spell.Name == gameEvent.Name) as LightningAbilityDesc;
		if (lightningAbilityDesc != null)
		{
			Grid grid = new Grid(gameEvent.X, gameEvent.Y);
			PausableSingleton<Stage>.Instance.AddLightning(PausableSingleton<Stage>.Instance.Field.ToWorld(grid), Constants.Instance.Lightning, null);
		}
		else
		{
			LogError("Multiplayer", ErrorCode.NotFound, "Spell not found: " + gameEvent.Name, gameEvent.Name, this);
		}
	}

	private IEnumerator FireBlackHole(MultiplayerGame.GameEvent gameEvent)
	{
		// The opponent's black hole or rift sends the vikings it took, with their items, out of
		// the event's cell, one a frame.
		Grid grid = new Grid(gameEvent.X, gameEvent.Y);
		foreach (MultiplayerGame.GameEventData item in gameEvent.EventData)
		{
			VikingDesc vikingDesc = VikingRegistry.FindByName(item.UnitName);
			if (vikingDesc == null)
			{
				LogError("Multiplayer", ErrorCode.FileNotFound, "Cannot find Viking desc: " + item.UnitName, item.UnitName, null);
				// A missing viking is skipped without waiting a frame.
				continue;
			}
			PausableSingleton<Stage>.Instance.AddViking(grid, vikingDesc, ItemRegistry.FindByName(item.ItemName), true);
			yield return null;
		}
	}

	private void OnLevelEnded(LevelDesc desc, LevelEndType levelEndType)
	{
		// Clearing playing ends Loop at its next while check.
		playing = false;
		if (!(game == null))
		{
			// Status is the lowercase end-type name, so Victory is sent as "victory".
			MultiplayerGameUpdateRequest gameReq = new MultiplayerGameUpdateRequest
			{
				Events = events,
				FoodLeft = Singleton<LevelStats>.Instance.FoodLeft,
				Trolls = Singleton<LevelStats>.Instance.TrollsLeft,
				GameId = game._id,
				PlayerId = Singleton<BrimedorUserService>.Instance.MyId,
				PvpResourcesLeft = Singleton<LevelStats>.Instance.PvpResourcesLeft,
				RoundCount = game.Me.RoundCount + 1,
				RoundScore = Singleton<LevelStats>.Instance.Score,
				RoundTime = Mathf.FloorToInt(PausableSingleton<Stage>.Instance.Time),
				Status = levelEndType.ToString().ToLowerInvariant()
			};
			// The request was built with RoundCount + 1 before this increment, so the posted round
			// and the new local count agree.
			game.Me.RoundCount++;
			game.Me.Ready = false;
			StartCoroutine(Singleton<MultiplayerServer>.Instance.PostGameRound(gameReq, true));
		}
	}
}
