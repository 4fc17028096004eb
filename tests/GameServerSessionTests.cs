// The game server session of one save across two starts, each with a new run of the game server stand-in on one state file.
using System;
using System.IO;
using Facebook;
using GameServer;
using TrollsModel;
using Xunit;
using static TestGame;

[Collection("Engine")]
public class GameServerSessionTests : GameOnAFreshSave
{
	private readonly string state = Path.GetTempFileName();
	private readonly string run = Guid.NewGuid().ToString("N");

	[Fact]
	public void ASecondStartLogsInAsTheSamePlayerAndTheServerStillHasItsScore()
	{
		File.Delete(state);
		var board = new LeaderboardId { LeaderboardName = "LevelScore", LevelName = run };
		try
		{
			string firstId;
			using (var server = StartGame())
			{
				firstId = Singleton<BrimedorUserService>.Instance.MyId;
				LeaderboardService.Get(board, true).MyScore = 120;
				RunUntil(() => server.Requests.Exists(request => request.Key == "UpdateScore" && request.Value.Contains(run)));
				TestGame.Stop();
			}
			using (StartGame())
			{
				Assert.Equal(firstId, Singleton<BrimedorUserService>.Instance.MyId);
				Assert.Equal(120, MyScoreFromTheServer(board));
				TestGame.Stop();
			}
		}
		finally
		{
			FB.Logout();
			File.Delete(state);
		}
	}

	/// <summary>Starts the game on the save, as the host does, with a new server on the state file; returns once logged in.</summary>
	private LocalGameServer StartGame()
	{
		FB.Logout();
		SignInToFacebook("fb-" + run);
		var server = new LocalGameServer(state);
		server.Start();
		TestGame.Start(save);
		SendServerHostToTheLocalServer(server);
		RunUntil(() => GameProgress.IsLoaded && Singleton<FacebookService>.HasInstance() && Singleton<FacebookService>.Instance.Initialized);
		Singleton<FacebookService>.Instance.Connect();
		RunUntil(() => Singleton<FacebookService>.Instance.MyId != null && Singleton<MultiplayerService>.Instance.ServerPlayer != null);
		return server;
	}
}
