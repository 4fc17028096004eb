/*
 * Keeps local copies of the player's multiplayer games, open challenges and server player record,
 * updating them from MultiplayerServer load events and re-raising each change through its own
 * public events. Callers ask for a refresh by setting a flag. Four coroutines wait until local
 * settings and game progress are loaded, then poll their flag every 0.1 s, run the matching server
 * call to completion, and back off before polling again. Game logs built at the end of each level
 * are queued and sent with the next player update. The player reply then removes only the logs
 * that went out with that upload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerService : ServiceSingleton<MultiplayerService>
{
	/// <summary>
	/// Raised only from the AcceptChallenge reply, and only when the server returns a game.
	/// </summary>
	public Action<MultiplayerChallenge> ChallengeAcceptedEvent;

	public Action<MultiplayerChallenge> ChallengeRemovedEvent;

	public Action<MultiplayerChallenge> ChallengeUpdatedEvent;

	public Action<List<MultiplayerChallenge>> ChallengesUpdatedEvent;

	public Action<MultiplayerGame> GameUpdatedEvent;

	public Action<List<MultiplayerGame>> GamesUpdatedEvent;

	public Action<ServerPlayer> PlayerUpdatedEvent;

	public Action<ServerPlayer> PlayerLoggedInEvent;

	/// <summary>
	/// Request flags, set by the public methods and cleared by the loops just before each server
	/// call, so any number of requests made during a call or its back-off collapse into one further
	/// call.
	/// </summary>
	private bool refreshChallenges;

	private bool refreshGames;

	private bool refreshPlayer;

	private bool loginPlayer;

	private const float DelayAfterRefreshCheck = 0.1f;

	/// <summary>
	/// Back-off after a games, challenges or login call; after a player update the longer
	/// DelayAfterPlayerUpdateCheck applies.
	/// </summary>
	private const float DelayAfterDatabaseCheck = 10f;

	private const float DelayAfterPlayerUpdateCheck = 30f;

	/// <summary>
	/// Seconds between readiness checks in RefreshPlayerLoop, before polling starts.
	/// </summary>
	private const int DelayBeforePlayerUpdateCheck = 2;

	/// <summary>
	/// Queue of unsent level logs; entries stay until a player reply confirms the upload that
	/// carried them.
	/// </summary>
	private readonly List<GameLogUpdate> gameLogs = new List<GameLogUpdate>();

	/// <summary>
	/// How many entries at the front of gameLogs went out with the upload still in flight.
	/// </summary>
	private int sentGameLogCount;

	public List<MultiplayerGame> Games { get; private set; }

	public List<MultiplayerChallenge> Challenges { get; private set; }

	public ServerPlayer ServerPlayer { get; private set; }

	/// <summary>
	/// Builds a fresh merged list on every read and sorts it with the same MultiplayerGame.Sort
	/// used for each list, so editing the result leaves Games and Challenges untouched.
	/// </summary>
	public List<ISortableMatch> Matches
	{
		get
		{
			List<ISortableMatch> list = new List<ISortableMatch>(Games.CastAll<ISortableMatch>());
			list.AddRange(Challenges.CastAll<ISortableMatch>());
			MultiplayerGame.Sort(list);
			return list;
		}
	}

	public int ReadyGamesCount
	{
		get
		{
			int readyCount = 0;
			foreach (MultiplayerGame game in Games)
			{
				if (game.Status == MultiplayerGame.MultiplayerGameStatus.Ready)
				{
					readyCount++;
				}
			}
			return readyCount;
		}
	}

	/// <summary>
	/// Counts challenges whose ToFacebookId or ToGameCenterId the local user matches.
	/// </summary>
	public int ReadyChallengesCount
	{
		get
		{
			return Challenges.CountAll(delegate(MultiplayerChallenge challenge)
			{
				return Singleton<UserService>.Instance.Me.MatchesIdIn(null, challenge.ToFacebookId, null, challenge.ToGameCenterId, null, null);
			});
		}
	}

	/// <summary>
	/// Fresh lists rather than Clear, so a subscriber still holding a list passed by an earlier
	/// event keeps its old contents and sees no later changes.
	/// </summary>
	public void Reset()
	{
		Games = new List<MultiplayerGame>();
		Challenges = new List<MultiplayerChallenge>();
	}

	protected override void InitializeService()
	{
		// Lists are created before any handler is attached, so load events never find them null.
		Reset();
		Singleton<MultiplayerServer>.Instance.GameLoadedEvent += OnGameLoaded;
		Singleton<MultiplayerServer>.Instance.GamesLoadedEvent += OnGamesLoaded;
		Singleton<MultiplayerServer>.Instance.ChallengesLoadedEvent += OnChallengesLoaded;
		Singleton<MultiplayerServer>.Instance.ChallengeLoadedEvent += OnChallengeLoaded;
		Singleton<MultiplayerServer>.Instance.LocalPlayerUpdatedEvent += OnPlayerLoaded;
		Singleton<MultiplayerServer>.Instance.LoggedInEvent += OnPlayerLoggedIn;
		// Removing first keeps a repeated InitializeService from subscribing twice. Removing a
		// handler that is absent does nothing. The game log is made once the level's result is in:
		// LevelStats, which starts before this service, sets it on the same event.
		Stage.LevelEndedEvent -= OnLevelEnded;
		Stage.LevelEndedEvent += OnLevelEnded;
		Singleton<FacebookService>.Instance.AddMeUpdatedEvent(MeUpdated);
		Singleton<GameCenterService>.Instance.AddMeUpdatedEvent(MeUpdated);
		Singleton<TwitterService>.Instance.AddMeUpdatedEvent(MeUpdated);
		// These coroutines run for the life of this object and do nothing until ReadyToRefresh is
		// true.
		StartCoroutine(RefreshPlayerLoop());
		StartCoroutine(LoginPlayerLoop());
		StartCoroutine(RefreshGamesLoop());
		StartCoroutine(RefreshChallengesLoop());
	}

	/// <summary>
	/// Any social profile change schedules a player update, which also uploads the queued game
	/// logs.
	/// </summary>
	private void MeUpdated(SocialUser obj)
	{
		refreshPlayer = true;
	}

	public void ChallengeUser(User user)
	{
		Singleton<MultiplayerServer>.Instance.CreateChallenge(user);
	}

	/// <summary>
	/// Returns null for an empty list or when no id matches; null entries are skipped.
	/// </summary>
	public MultiplayerGame FindGameById(string gameId)
	{
		if (Games != null && Games.Count > 0)
		{
			return Games.Find((MultiplayerGame entry) => entry != null && entry._id == gameId);
		}
		return null;
	}

	public void ForfeitGame(string gameId)
	{
		Singleton<MultiplayerServer>.Instance.ForfeitGame(gameId);
	}

	public void LoginPlayer()
	{
		loginPlayer = true;
	}

	/// <summary>
	/// The log waits for RefreshPlayerLoop's next pass, which can be up to the 30 s back-off away.
	/// </summary>
	public void LogGame(GameLogUpdate gameLog)
	{
		refreshPlayer = true;
		gameLogs.Add(gameLog);
	}

	public MultiplayerGame FindGameByChallengeId(string challengeId)
	{
		if (Games != null)
		{
			return Games.Find((MultiplayerGame entry) => entry != null && entry.ChallengeId == challengeId);
		}
		return null;
	}

	public void RefreshChallenges()
	{
		refreshChallenges = true;
	}

	public void RefreshGames()
	{
		refreshGames = true;
	}

	/// <summary>
	/// Unlike ChallengeUser, this refuses a user flagged IsMe and logs an error instead of calling
	/// the server.
	/// </summary>
	public void CreateChallenge(User user)
	{
		if (user.IsMe)
		{
			Log.Error("GameServer", ErrorCode.ChallengeMyself, "You cannot challenge yourself.", this);
		}
		else
		{
			Singleton<MultiplayerServer>.Instance.CreateChallenge(user);
		}
	}

	/// <summary>
	/// Sends an accept for every challenge, then empties the local list at once without waiting for
	/// replies and raises ChallengesUpdatedEvent with the empty list.
	/// </summary>
	public void DebugAcceptAllChallenges()
	{
		foreach (MultiplayerChallenge challenge in Challenges)
		{
			Singleton<MultiplayerServer>.Instance.DebugAcceptChallenge(challenge);
		}
		Challenges.Clear();
		if (ChallengesUpdatedEvent != null)
		{
			ChallengesUpdatedEvent(Challenges);
		}
	}

	public bool IsUserChallenged(User user)
	{
		Log.Info("GameServer", "Checking to see if user: " + user + " is challenged (" + Challenges.Count + ")", this);
		return Challenges.FindAny((MultiplayerChallenge challenge) => user.MatchesIdIn(null, challenge.ToFacebookId, null, challenge.ToGameCenterId, null, null));
	}

	private void OnLevelEnded(LevelDesc levelDesc, LevelEndType levelEndType)
	{
		// Copied before sorting so LevelCards' own list keeps its order; the log lists card names
		// alphabetically, whatever order they were picked in.
		List<string> selectedCardNames = new List<string>(Singleton<LevelCards>.Instance.SelectedCardNames);
		selectedCardNames.Sort();
		List<GameLogUpdate.GameLogCardUses> cardUses = new List<GameLogUpdate.GameLogCardUses>();
		foreach (KeyValuePair<CardDesc, LevelStats.CardUse> cardUse in Singleton<LevelStats>.Instance.CardUses)
		{
			cardUses.Add(new GameLogUpdate.GameLogCardUses
			{
				CardName = cardUse.Key.Name,
				Charges = cardUse.Value.UsedChargesCount,
				Count = cardUse.Value.UsedCount
			});
		}
		GameLogUpdate gameLogUpdate = new GameLogUpdate
		{
			LevelName = levelDesc.Name,
			Score = Singleton<LevelStats>.Instance.Score,
			GoldGained = Singleton<LevelStats>.Instance.TotalGoldGained,
			SelectedCardNames = selectedCardNames,
			CardUses = cardUses,
			PlayerId = Singleton<BrimedorUserService>.Instance.MyId,
			Status = levelEndType.ToString(),
			KillTime = Mathf.FloorToInt(Stage.Instance.KillTime),
			Time = Mathf.FloorToInt(Stage.Instance.Time),
			ClientVersion = Singleton<ClientVersion>.Instance.Current,
			DevicePlatform = MultiplayerServer.DevicePlatform,
			Attempts = GameProgress.GetAttempts(levelDesc),
			FailedObjective = Singleton<LevelStats>.Instance.FirstFailedObjectiveName
		};
		LogGame(gameLogUpdate);
	}

	private void OnPlayerLoaded(ServerPlayer player, PlayerUpdateRequest playerUpdateRequest)
	{
		ServerPlayer = player;
		// A returned player counts as the reply to the upload, so the logs it carried are dropped.
		gameLogs.RemoveRange(0, Math.Min(sentGameLogCount, gameLogs.Count));
		// Zeroing means a second player reply with no new upload removes nothing. For example,
		// with 3 logs sent and 2 queued during the call, RemoveRange(0, 3) leaves the 2 newer ones
		// for the next upload.
		sentGameLogCount = 0;
		if (PlayerUpdatedEvent != null)
		{
			PlayerUpdatedEvent(ServerPlayer);
		}
	}

	private void OnPlayerLoggedIn(ServerPlayer player)
	{
		ServerPlayer = player;
		if (PlayerLoggedInEvent != null)
		{
			PlayerLoggedInEvent(ServerPlayer);
		}
	}

	/// <summary>
	/// A null challenge throws; an invalid one is logged and dropped with no event and no change to
	/// the list.
	/// </summary>
	private void OnChallengeLoaded(MultiplayerChallenge challenge)
	{
		if (challenge == null)
		{
			throw new ArgumentNullException("challenge");
		}
		if (!challenge.IsValid)
		{
			Log.Warn("GameServer", "Received invalid challenge " + challenge, this);
			return;
		}
		UpdateChallenge(challenge);
		MultiplayerGame.Sort(Challenges);
		if (ChallengeUpdatedEvent != null)
		{
			ChallengeUpdatedEvent(challenge);
		}
	}

	/// <summary>
	/// A full reload replaces the list, keeping only valid challenges, then sorts and raises one
	/// list event.
	/// </summary>
	private void OnChallengesLoaded(List<MultiplayerChallenge> challengeList)
	{
		Challenges.Clear();
		foreach (MultiplayerChallenge challenge in challengeList)
		{
			if (challenge.IsValid)
			{
				Challenges.Add(challenge);
			}
			else
			{
				Log.Warn("GameServer", "Received invalid challenge " + challenge, this);
			}
		}
		MultiplayerGame.Sort(Challenges);
		if (ChallengesUpdatedEvent != null)
		{
			ChallengesUpdatedEvent(Challenges);
		}
	}

	private void OnGamesLoaded(List<MultiplayerGame> gameList)
	{
		Games.Clear();
		foreach (MultiplayerGame game in gameList)
		{
			if (game.IsValid)
			{
				Games.Add(game);
			}
			else
			{
				Log.Warn("GameServer", "Received invalid game " + game, this);
			}
		}
		MultiplayerGame.Sort(Games);
		if (GamesUpdatedEvent != null)
		{
			GamesUpdatedEvent(Games);
		}
	}

	/// <summary>
	/// A null game throws; an invalid one is logged and dropped, and nothing is changed or raised.
	/// </summary>
	private void OnGameLoaded(MultiplayerGame game)
	{
		if (game == null)
		{
			throw new ArgumentNullException("game");
		}
		if (!game.IsValid)
		{
			Log.Warn("GameServer", "Received invalid game " + game, this);
		}
		else
		{
			UpdateGame(game);
			MultiplayerGame.Sort(Games);
			if (GameUpdatedEvent != null)
			{
				GameUpdatedEvent(game);
			}
		}
	}

	/// <summary>
	/// Replaces the entry with the same _id or appends a new one, then drops the challenge the game
	/// came from, which raises ChallengeRemovedEvent. Sorting and GameUpdatedEvent are left to the
	/// caller.
	/// </summary>
	private void UpdateGame(MultiplayerGame game)
	{
		if (game == null)
		{
			throw new ArgumentNullException("game");
		}
		int index = Games.FindIndex((MultiplayerGame gameInList) => game._id == gameInList._id);
		if (index >= 0)
		{
			Games[index] = game;
		}
		else
		{
			Games.Add(game);
		}
		if (!string.IsNullOrEmpty(game.ChallengeId))
		{
			RemoveChallenge(game.ChallengeId);
		}
	}

	public void AcceptChallenge(MultiplayerChallenge challenge)
	{
		MultiplayerAcceptChallengeRequest request = new MultiplayerAcceptChallengeRequest
		{
			ChallengeId = challenge._id,
			PlayerId = Singleton<BrimedorUserService>.Instance.MyId
		};
		// When the reply has no game, neither list changes and no event fires.
		StartCoroutine(RestTools.Post("AcceptChallenge", request, delegate(string error, MultiplayerGame game)
		{
			if (game != null)
			{
				UpdateGame(game);
				if (ChallengeAcceptedEvent != null)
				{
					ChallengeAcceptedEvent(challenge);
				}
			}
		}));
	}

	/// <summary>
	/// Walks backward so RemoveAt never shifts an entry that has not been checked yet; every entry
	/// with the id is removed, each with its own event.
	/// </summary>
	private void RemoveChallenge(string challengeId)
	{
		for (int i = Challenges.Count - 1; i >= 0; i--)
		{
			MultiplayerChallenge multiplayerChallenge = Challenges[i];
			if (multiplayerChallenge._id == challengeId)
			{
				Challenges.RemoveAt(i);
				if (ChallengeRemovedEvent != null)
				{
					ChallengeRemovedEvent(multiplayerChallenge);
				}
			}
		}
	}

	/// <summary>
	/// Same replace-by-_id-or-append rule as UpdateGame, but a null challenge is logged and ignored
	/// instead of throwing.
	/// </summary>
	private void UpdateChallenge(MultiplayerChallenge challenge)
	{
		if (challenge == null)
		{
			Log.ErrorNullRef("GameServer", "challenge", this);
			return;
		}
		int index = Challenges.FindIndex((MultiplayerChallenge challengeInList) => challenge._id == challengeInList._id);
		if (index >= 0)
		{
			Challenges[index] = challenge;
		}
		else
		{
			Challenges.Add(challenge);
		}
	}

	public void RefuseChallenge(string challengeId)
	{
		Singleton<MultiplayerServer>.Instance.RefuseChallenge(challengeId);
		// Local removal does not wait for the server to answer.
		RemoveChallenge(challengeId);
	}

	private IEnumerator RefreshGamesLoop()
	{
		// Checked once per frame until both saves are loaded.
		while (!ReadyToRefresh())
		{
			yield return null;
		}
		while (true)
		{
			if (refreshGames)
			{
				refreshGames = false;
				// Waiting on the nested coroutine keeps fetches from overlapping; the results
				// arrive through OnGamesLoaded, not through this loop.
				yield return StartCoroutine(Singleton<MultiplayerServer>.Instance.FindGames());
				yield return WaitForSeconds(DelayAfterDatabaseCheck);
			}
			yield return WaitForSeconds(DelayAfterRefreshCheck);
		}
	}

	private IEnumerator RefreshChallengesLoop()
	{
		while (!ReadyToRefresh())
		{
			yield return null;
		}
		while (true)
		{
			if (refreshChallenges)
			{
				refreshChallenges = false;
				yield return StartCoroutine(Singleton<MultiplayerServer>.Instance.FindChallenges());
				yield return WaitForSeconds(DelayAfterDatabaseCheck);
			}
			yield return WaitForSeconds(DelayAfterRefreshCheck);
		}
	}

	private IEnumerator RefreshPlayerLoop()
	{
		while (!ReadyToRefresh())
		{
			// Here readiness is checked every 2 s instead of every frame.
			yield return WaitForSeconds(DelayBeforePlayerUpdateCheck);
		}
		while (true)
		{
			if (refreshPlayer)
			{
				refreshPlayer = false;
				// Logs queued while this upload runs fall beyond this count, so OnPlayerLoaded
				// keeps them for the next upload.
				sentGameLogCount = gameLogs.Count;
				yield return StartCoroutine(Singleton<MultiplayerServer>.Instance.UpdatePlayer(gameLogs));
				yield return WaitForSeconds(DelayAfterPlayerUpdateCheck);
			}
			yield return WaitForSeconds(DelayAfterRefreshCheck);
		}
	}

	/// <summary>
	/// The same pattern as the other loops: 2 s readiness checks, 10 s back-off after a login call,
	/// 0.1 s polling.
	/// </summary>
	private IEnumerator LoginPlayerLoop()
	{
		while (!ReadyToRefresh())
		{
			yield return WaitForSeconds(2f);
		}
		while (true)
		{
			if (loginPlayer)
			{
				loginPlayer = false;
				yield return StartCoroutine(Singleton<MultiplayerServer>.Instance.LoginPlayer());
				yield return WaitForSeconds(10f);
			}
			yield return WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Each loop waits for both local settings and game progress to be loaded.
	/// </summary>
	private static bool ReadyToRefresh()
	{
		return Singleton<LocalSettings>.Instance.Loaded && Singleton<GameProgress>.Instance.Loaded;
	}
}
