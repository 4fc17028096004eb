// A multiplayer round, played from the game's view against the round its opponent posted first, and the record it leaves.
using UnityEngine;
using Xunit;
using static TestGame;

[Collection("Engine")]
public class MultiplayerTests : GameOnAFreshSave
{
	private const string Lobby = "UI Root/Camera/MultiplayerStats/MultiplayerStats";
	private const string View = "UI Root/Camera/MultiplayerLevel/MultiplayerLevel";

	/// <summary>A new player logs in and queues; returns the player's id.</summary>
	private static string QueueANewPlayer(string name)
	{
		string id = RestTools.JsonToObject<ServerPlayer>(PostToServer("Login", "{\"PlayerName\":\"" + name + "\"}"))._id;
		PostToServer("Enqueue", "{\"PlayerId\":\"" + id + "\"}");
		return id;
	}

	/// <summary>I start the game and queue from the lobby.</summary>
	private void QueueFromTheLobby()
	{
		TestGame.Start(save);
		RunUntil(() => SceneService.IsAllScenesLoaded && MultiplayerService.HasInstance() && MultiplayerService.Instance.ServerPlayer != null);
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		RunUntil(() => GameObject.Find("UI Root/Camera/Map/Map/Menu/Multiplayer") != null);
		Click("UI Root/Camera/Map/Map/Menu/Multiplayer");
		RunUntil(() => GameObject.Find(Lobby + "/Play") != null);
		Click(Lobby + "/Play");
	}

	/// <summary>A new player queues, then I queue from the lobby, which pairs us in a game; returns the player's id.</summary>
	private string StartAGameAgainstANewPlayer(string name)
	{
		string id = QueueANewPlayer(name);
		QueueFromTheLobby();
		RunUntil(() => MultiplayerService.Instance.Games.Count == 1);
		return id;
	}

	[Fact]
	public void QueuedAloneIKeepPollingUntilAPlayerWhoQueuesLaterIsPairedWithMe()
	{
		QueueFromTheLobby();
		Wait(12);
		QueueANewPlayer("Cy");
		RunUntil(() => MultiplayerService.Instance.Games.Count == 1);
	}

	[Fact]
	public void ARoundPlayedFromTheGamesViewMeetsTheOpponentsEventsAndIsPosted()
	{
		string annId = StartAGameAgainstANewPlayer("Ann");
		MultiplayerService service = MultiplayerService.Instance;

		// Ann plays the first round: her black hole took a viking, which comes out on my side.
		string gameId = service.Games[0]._id;
		PostToServer("GameRound", "{\"GameId\":\"" + gameId + "\",\"PlayerId\":\"" + annId + "\",\"RoundCount\":1,\"Status\":\"victory\",\"RoundTime\":30,\"RoundScore\":0,\"FoodLeft\":100,\"PvpResourcesLeft\":0,\"Trolls\":[],"
			+ "\"Events\":[{\"Name\":\"BlackHole\",\"Time\":0,\"Round\":1,\"X\":5,\"Y\":2,\"EventData\":[{\"UnitName\":\"VikingMeleeSword\"}]}]}");
		Click(Lobby + "/GameList/Refresh");
		RunUntil(() => service.Games[0].Opponent.LastRound != null);
		Click(Lobby + "/GameList/Grid/GameListEntry_000000/Play");
		MultiplayerGame.GameEvent fired = null;
		MultiplayerLevel.Instance.FiredEvent += gameEvent => fired = gameEvent;
		Click(View + "/Play");
		RunUntil(() => fired != null);
		Assert.Equal("BlackHole", fired.Name);
		Assert.Equal(StageDesc.Type.Multiplayer, Stage.Instance.Level.Stage.StageType);

		// No troll holds the line: the round is lost, which loses the game, and the server has my round.
		Wait(30);
		RunUntil(() => service.Games[0].Done);
		Assert.Equal(1, service.Games[0].Me.RoundCount);
		Assert.Equal("lost", service.Games[0].Me.Status);
		Assert.Contains(Server.Requests, request => request.Key == "GameRound" && request.Value.Contains(Singleton<BrimedorUserService>.Instance.MyId));

		// The player's record, sent back with the next player update, is what the views show: against Ann and in all.
		RunUntil(() => service.ServerPlayer.LossCount == 1);
		MultiplayerLevelView.Show(service.Games[0]);
		Assert.Equal("0-1", GameObject.Find(View + "/Stats").GetComponent<UILabel>().text);
		MultiplayerStatsView.Show();
		Assert.Equal("1", GameObject.Find(Lobby + "/Losses").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AfterForfeitTheGamesViewShowsTheGameOver()
	{
		StartAGameAgainstANewPlayer("Bo");
		Click(Lobby + "/GameList/Grid/GameListEntry_000000/Play");
		Click(View + "/Forfeit");
		RunUntil(() => MultiplayerService.Instance.Games[0].Done);
		Assert.Null(GameObject.Find(View + "/Forfeit"));
		Assert.Equal("Game.Status.Lost", GameObject.Find(View + "/Status").GetComponent<UILabel>().text);
	}
}
