// Tests of the users, leaderboards and challenges, run through the game's own services on the
// engine stand-in, the SDK stand-ins and the game server stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using Facebook;
using GameServer;
using TrollsModel;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Runs one test at a time with the other engine tests. Each test builds its social services in
/// StartGame against the local server. Dispose resets the engine and logs out of Facebook so no
/// sign-in carries over.
/// </summary>
[Collection("Engine")]
public class SocialTests : IDisposable
{
	/// <summary>
	/// Suffix for ids, keys and level names, so data left on the shared server by other tests
	/// doesn't match this test's players.
	/// </summary>
	private readonly string run = Guid.NewGuid().ToString("N");

	public SocialTests()
	{
		Engine.Reset();
		SendServerHostToTheLocalServer();
	}

	public void Dispose()
	{
		Engine.Reset();
		FB.Logout();
	}

	[Fact]
	public void FriendsOnTwoNetworksWhoAreOnePlayerBecomeOneUser()
	{
		string ann = "ann" + run;
		// Ann logs in to the server with both a Facebook and a Game Center id, making her one
		// player on two networks.
		PostToServer("Login", "{\"PlayerName\":\"Ann\",\"FacebookId\":\"fb-" + ann + "\",\"GameCenterId\":\"gc-" + ann + "\"}");
		SignInToFacebook("fb-me" + run, "fb-" + ann, "Ann");
		// Signs me in on Game Center with Ann's id among my friends, matching the server's record.
		GameCenterBinding.SignInForTest(new GameCenterPlayer { playerId = "gc-me" + run, alias = "Me" },
			new GameCenterPlayer { playerId = "gc-" + ann, alias = "Ann on Game Center" });
		StartGame();

		Singleton<FacebookService>.Instance.Connect();
		Singleton<GameCenterService>.Instance.Connect();
		// Waits until Ann is found by Facebook id and linked to her Game Center user.
		RunUntil(() => Friend("fb-" + ann) != null && Friend("fb-" + ann).GameCenterUser != null);

		User friend = Friend("fb-" + ann);
		// The Game Center lookup must return the very same User object.
		Assert.Same(friend, Singleton<UserService>.Instance.FindUserByGcId("gc-" + ann));
		// The name is "Ann" rather than the Game Center alias.
		Assert.Equal("Ann", friend.NameLoc);
		Assert.False(friend.IsMe);
	}

	[Fact]
	public void AScoreSentToTheServerIsReadBackFromIt()
	{
		SignInToFacebook("fb-me" + run);
		StartGame();
		Singleton<FacebookService>.Instance.Connect();
		RunUntil(() => Singleton<FacebookService>.Instance.MyId == "fb-me" + run);
		// LevelName is the run suffix, so this leaderboard holds no earlier scores.
		var id = new LeaderboardId { LeaderboardName = "LevelScore", LevelName = run };

		// Setting my score is expected to send an UpdateScore request; the wait ends once the
		// server has recorded one.
		LeaderboardService.Get(id, true).MyScore = 120;
		RunUntil(() => Server.Requests.Exists(request => request.Key.Contains("UpdateScore")));

		Assert.Equal(120, MyScoreFromTheServer(id));
	}

	[Fact]
	public void AChallengeFromAFriendIsFoundAndAccepted()
	{
		string ann = "ann" + run;
		MultiplayerChallenge challenge = AChallengeFrom(ann);
		Assert.Same(Friend("fb-" + ann), challenge.Opponent);
		Singleton<MultiplayerService>.Instance.AcceptChallenge(challenge);
		RunUntil(() => Singleton<MultiplayerService>.Instance.FindGameByChallengeId(challenge._id) != null);

		// Accepting removes the challenge from the list and starts a game against the same User.
		Assert.Empty(Singleton<MultiplayerService>.Instance.Challenges);
		Assert.Same(Friend("fb-" + ann), Singleton<MultiplayerService>.Instance.FindGameByChallengeId(challenge._id).Opponent.User);
	}

	[Fact]
	public void ARefusedChallengeIsRefusedOnce()
	{
		string refusal = "Challenge/" + AChallengeFrom("ann" + run)._id + "/Refuse";
		// Splitting "Challenge/<id>/Refuse" on "/" gives back the id at index 1.
		Singleton<MultiplayerService>.Instance.RefuseChallenge(refusal.Split('/')[1]);
		RunUntil(() => Server.Requests.Exists(request => request.Key == refusal));
		// The extra second lets a repeated refusal show up before the request log is checked for
		// exactly one.
		Wait(1);

		Assert.Empty(Singleton<MultiplayerService>.Instance.Challenges);
		Assert.Single(Server.Requests, request => request.Key == refusal);
	}

	/// <summary>
	/// Starts the game signed in with a friend, who challenges me; returns the challenge once the game has it.
	/// </summary>
	private MultiplayerChallenge AChallengeFrom(string friend)
	{
		// Ann logs in first; her server _id is read from the JSON answer and used as the
		// challenger.
		string friendId = RestTools.JsonToObject<ServerPlayer>(PostToServer("Login", "{\"PlayerName\":\"Ann\",\"FacebookId\":\"fb-" + friend + "\"}"))._id;
		SignInToFacebook("fb-me" + run, "fb-" + friend, "Ann");
		StartGame();
		Singleton<FacebookService>.Instance.Connect();
		// Waits for Ann as a friend and for my server player before she challenges me.
		RunUntil(() => Friend("fb-" + friend) != null && Singleton<MultiplayerService>.Instance.ServerPlayer != null);
		PostToServer("CreateChallenge", "{\"PlayerId\":\"" + friendId + "\",\"PlayerName\":\"Ann\",\"FacebookId\":\"fb-" + friend + "\",\"ToFacebookId\":\"fb-me" + run + "\"}");

		Singleton<MultiplayerService>.Instance.RefreshChallenges();
		// The test expects exactly one challenge and returns it.
		RunUntil(() => Singleton<MultiplayerService>.Instance.Challenges.Count == 1);
		return Singleton<MultiplayerService>.Instance.Challenges[0];
	}

	private static User Friend(string facebookId)
	{
		// Gives null until the user is known, which the RunUntil conditions above wait on.
		return Singleton<UserService>.Instance.FindUserByFbId(facebookId);
	}

	private void StartGame()
	{
		// An empty campaign, and a leaderboard named ValhallaCurrent for the leaderboard registry.
		var campaign = ScriptableObject.CreateInstance<CampaignDesc>();
		campaign.Stages = new StageDesc[0];
		campaign.ChallengeStages = new StageDesc[0];
		var leaderboard = ScriptableObject.CreateInstance<LeaderboardDesc>();
		leaderboard.name = "ValhallaCurrent";

		Engine.BeginBuild();
		var go = new GameObject("StartupScripts");
		Set(go.AddComponent<CampaignRegistry>(), "tutorial", campaign, "items", new List<CampaignDesc> { campaign });
		Set(go.AddComponent<LeaderboardRegistry>(), "valhallacurrent", leaderboard, "items", new List<LeaderboardDesc> { leaderboard });
		go.AddComponent<MainGUIFSM>();
		go.AddComponent<UserService>();
		go.AddComponent<BrimedorUserService>();
		go.AddComponent<FacebookThatWorks>();
		go.AddComponent<FacebookService>();
		go.AddComponent<TwitterService>();
		go.AddComponent<GameCenterService>();
		go.AddComponent<GooglePlayGameService>();
		go.AddComponent<WindowsService>();
		go.AddComponent<PlayerServer>();
		go.AddComponent<LeaderboardServer>();
		go.AddComponent<MultiplayerServer>();
		go.AddComponent<MultiplayerService>();
		go.AddComponent<ClientVersion>();
		go.AddComponent<ServerStartup>();
		// Settings and progress keys carry the run suffix so no saved data from other tests is
		// loaded.
		Set(go.AddComponent<LocalSettings>(), "key", "SocialTestsSettings" + run);
		Set(go.AddComponent<GameProgress>(), "key", "SocialTests" + run);
		Engine.EndBuild(false);
		// Waits for the Facebook and multiplayer services to initialize before the test connects.
		RunUntil(() => Singleton<FacebookService>.Instance.Initialized && Singleton<MultiplayerService>.Instance.Initialized);
	}

}
