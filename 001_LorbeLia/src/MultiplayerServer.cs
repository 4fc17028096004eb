/*
 * Wraps the game server's REST endpoints as coroutines and as fire-and-forget calls started on
 * this object. Each request names the local player by the user service's id. Login and player
 * updates send a full snapshot, built by CreatePlayerUpdate from GameProgress and the social
 * services. Answers come back through RestTools callbacks, and only non-null answers reach the
 * events; errors are dropped, except for a failed login, which raises LoginFailedEvent. Refuse,
 * enqueue and dequeue pass no callback, so their answers go unused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game server's multiplayer calls: login and player update, games, challenges, the match
/// queue and rounds. Each answer is handed on through an event.
/// </summary>
public class MultiplayerServer : ServiceSingleton<MultiplayerServer>
{
	/// <summary>
	/// Raised after a successful login, once the user service has been given the returned player.
	/// </summary>
	public event Action<ServerPlayer> LoggedInEvent;

	public event Action LoginFailedEvent;

	/// <summary>
	/// Carries the sent request too, so handlers can tell which game logs went with the update the
	/// server answered.
	/// </summary>
	public event Action<ServerPlayer, PlayerUpdateRequest> LocalPlayerUpdatedEvent;

	public event Action<MultiplayerGame> GameLoadedEvent;

	public event Action<List<MultiplayerGame>> GamesLoadedEvent;

	public event Action<MultiplayerChallenge> ChallengeLoadedEvent;

	public event Action<List<MultiplayerChallenge>> ChallengesLoadedEvent;

	/// <summary>
	/// Who is asking.
	/// </summary>
	private class PlayerRequest
	{
		/// <summary>
		/// Body of the refuse, forfeit, enqueue and dequeue calls.
		/// </summary>
		public string PlayerId;
	}

	public static string DevicePlatform
	{
		// Any build outside the editor reports Android.
		get { return Application.isEditor ? "Editor" : "Android"; }
	}

	public IEnumerator LoginPlayer()
	{
		yield return StartCoroutine(RestTools.Post<ServerPlayer>("Login", CreatePlayerUpdate(null), (error, player) =>
		{
			// A null player is the only failure test; the error text is just logged.
			if (player == null)
			{
				Log.Warn("GameServer", "Login failed: " + error, this);
				if (LoginFailedEvent != null) LoginFailedEvent();
				return;
			}
			// The user service gets the player before LoggedInEvent fires, so handlers run with it
			// already updated.
			Singleton<BrimedorUserService>.Instance.UpdatePlayer(player);
			if (LoggedInEvent != null) LoggedInEvent(player);
		}));
	}

	/// <summary>
	/// Sends the player's progress with the queued game logs.
	/// </summary>
	public IEnumerator UpdatePlayer(List<GameLogUpdate> gameLogs)
	{
		// The logs are copied into a new list, so later changes to the caller's list do not alter
		// the request handed to LocalPlayerUpdatedEvent.
		PlayerUpdateRequest request = CreatePlayerUpdate(new List<GameLogUpdate>(gameLogs));
		yield return StartCoroutine(RestTools.Post<ServerPlayer>("UpdatePlayer", request, (error, player) =>
		{
			// A failed update raises no event and is not retried here.
			if (player != null && LocalPlayerUpdatedEvent != null) LocalPlayerUpdatedEvent(player, request);
		}));
	}

	public IEnumerator FindGames()
	{
		// Games, like challenges below, are fetched by the player id in the query string; a failed
		// fetch raises nothing.
		yield return StartCoroutine(RestTools.Get<List<MultiplayerGame>>("Games?playerId=" + MyPlayerId, (error, games) =>
		{
			if (games != null && GamesLoadedEvent != null) GamesLoadedEvent(games);
		}));
	}

	public IEnumerator FindChallenges()
	{
		yield return StartCoroutine(RestTools.Get<List<MultiplayerChallenge>>("Challenges?playerId=" + MyPlayerId, (error, challenges) =>
		{
			if (challenges != null && ChallengesLoadedEvent != null) ChallengesLoadedEvent(challenges);
		}));
	}

	public void CreateChallenge(User user)
	{
		// Fills in the Facebook and Game Center identities of both sides; a target user without a
		// loaded profile object gets a null name.
		var request = new MultiplayerCreateChallengeRequest
		{
			PlayerId = MyPlayerId,
			PlayerName = Singleton<BrimedorUserService>.Instance.MyName,
			FacebookId = Singleton<FacebookService>.Instance.MyId,
			FacebookName = Singleton<FacebookService>.Instance.MyName,
			GameCenterId = Singleton<GameCenterService>.Instance.MyId,
			GameCenterName = Singleton<GameCenterService>.Instance.MyName,
			ToFacebookId = user.FacebookId,
			ToFacebookName = user.FacebookUser != null ? user.FacebookUser.Name : null,
			ToGameCenterId = user.GameCenterId,
			ToGameCenterName = user.GameCenterUser != null ? user.GameCenterUser.Name : null
		};
		// The created challenge comes back through ChallengeLoadedEvent.
		StartCoroutine(RestTools.Post<MultiplayerChallenge>("CreateChallenge", request, OnChallengeLoaded));
	}

	/// <summary>
	/// Accepts at once, for testing; the game it starts is handed on like any loaded game.
	/// </summary>
	public void DebugAcceptChallenge(MultiplayerChallenge challenge)
	{
		var request = new MultiplayerAcceptChallengeRequest
		{
			PlayerId = MyPlayerId,
			ChallengeId = challenge._id,
			Debug = true
		};
		StartCoroutine(RestTools.Post<MultiplayerGame>("AcceptChallenge", request, OnGameLoaded));
	}

	public void RefuseChallenge(string challengeId)
	{
		// The answer is typed as object and no callback is given, so nothing is done with it.
		StartCoroutine(RestTools.Post<object>("Challenge/" + challengeId + "/Refuse", CreatePlayerRequest()));
	}

	public void ForfeitGame(string gameId)
	{
		// The forfeited game comes back through GameLoadedEvent.
		StartCoroutine(RestTools.Post<MultiplayerGame>("Game/" + gameId + "/Forfeit", CreatePlayerRequest(), OnGameLoaded));
	}

	/// <summary>
	/// Puts the player in the queue for a match against anyone; the game shows up in FindGames.
	/// </summary>
	public void Enqueue()
	{
		StartCoroutine(RestTools.Post<ServerPlayer>("Enqueue", CreatePlayerRequest()));
	}

	public void Dequeue()
	{
		StartCoroutine(RestTools.Post<ServerPlayer>("Dequeue", CreatePlayerRequest()));
	}

	/// <summary>
	/// Sends the player's round; with notify, the game as the server now has it is handed on.
	/// </summary>
	public IEnumerator PostGameRound(MultiplayerGameUpdateRequest request, bool notify)
	{
		yield return StartCoroutine(RestTools.Post<MultiplayerGame>("GameRound", request, (error, game) =>
		{
			// Without notify, the server's game is dropped, even on success.
			if (notify) OnGameLoaded(error, game);
		}));
	}

	private void OnGameLoaded(string error, MultiplayerGame game)
	{
		// The error text is ignored; only a non-null game is passed on.
		if (game != null && GameLoadedEvent != null) GameLoadedEvent(game);
	}

	private void OnChallengeLoaded(string error, MultiplayerChallenge challenge)
	{
		if (challenge != null && ChallengeLoadedEvent != null) ChallengeLoadedEvent(challenge);
	}

	private static PlayerRequest CreatePlayerRequest()
	{
		return new PlayerRequest { PlayerId = MyPlayerId };
	}

	private static string MyPlayerId
	{
		// Read on each use, so a request built after login carries the current id.
		get { return Singleton<BrimedorUserService>.Instance.MyId; }
	}

	/// <summary>
	/// Login passes null for the logs; UpdatePlayer passes its copy.
	/// </summary>
	private static PlayerUpdateRequest CreatePlayerUpdate(List<GameLogUpdate> gameLogs)
	{
		GameProgress progress = Singleton<GameProgress>.Instance;
		// Gold and the last errors are read now; LastErrors is copied, so the request keeps the
		// errors as they were when it was built.
		return new PlayerUpdateRequest
		{
			_id = MyPlayerId,
			PlayerName = progress.PlayerName,
			FacebookId = Singleton<FacebookService>.Instance.MyId,
			FacebookName = Singleton<FacebookService>.Instance.MyName,
			GameCenterId = Singleton<GameCenterService>.Instance.MyId,
			GameCenterName = Singleton<GameCenterService>.Instance.MyName,
			CurrentLevelName = progress.LastLevelName,
			CurrentStageName = progress.LastStageName,
			MaxDefaultCampaignStageName = progress.LastUnlockedStageNameInCampaigns,
			Language = LocalizationExt.Language,
			Gold = progress.Gold.Value,
			GameLogs = gameLogs,
			DevicePlatform = DevicePlatform,
			LastErrors = new List<string>(Log.LastErrors),
			ClientVersion = Singleton<ClientVersion>.Instance.Current
		};
	}
}
