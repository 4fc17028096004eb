// Stand-in for the game's server: its multiplayer part (players, challenges, games, rounds, queue), kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// Multiplayer paths, bodies in the game's model classes (ServerModels.cs, MultiplayerModels.cs):
	/// POST Login and POST UpdatePlayer (PlayerUpdateRequest -> ServerPlayer),
	/// GET Games?playerId= (-> MultiplayerGame list), GET Challenges?playerId= (-> MultiplayerChallenge list),
	/// POST CreateChallenge (MultiplayerCreateChallengeRequest -> MultiplayerChallenge),
	/// POST AcceptChallenge (MultiplayerAcceptChallengeRequest -> MultiplayerGame), POST Challenge/{id}/Refuse,
	/// POST GameRound (MultiplayerGameUpdateRequest -> MultiplayerGame), POST Game/{id}/Forfeit ({PlayerId} -> MultiplayerGame),
	/// POST Enqueue and POST Dequeue ({PlayerId} -> ServerPlayer).
	/// Both players play each round; a player defeated or surrendering loses the game.
	/// </summary>
	public partial class LocalGameServer
	{
		private static readonly string[] PlayerIdFields = { "FacebookId", "GameCenterId", "TwitterId", "GoogleId", "AmazonId" };

		private readonly Dictionary<string, JsonObject> players = new Dictionary<string, JsonObject>();
		private readonly Dictionary<string, JsonObject> challenges = new Dictionary<string, JsonObject>();
		private readonly Dictionary<string, JsonObject> games = new Dictionary<string, JsonObject>();

		private static string NewId()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 24);
		}

		private static string Now()
		{
			return DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
		}

		private static int AgeOf(JsonObject node)
		{
			var created = DateTime.Parse(Text(node, "Created"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			return (int)(DateTime.UtcNow - created).TotalSeconds;
		}

		private static string WithAge(JsonObject node)
		{
			var copy = (JsonObject)node.DeepClone();
			copy["Age"] = AgeOf(node);
			return copy.ToJsonString();
		}

		private static void Touch(JsonObject node)
		{
			node["__v"] = (int)node["__v"] + 1;
			node["Updated"] = Now();
		}

		private string HandleMultiplayerGet(string path, System.Collections.Specialized.NameValueCollection query, out int status)
		{
			status = 200;
			JsonObject player;
			if (path != "Games" && path != "Challenges") return NotFound(out status, "Unknown path");
			if (!players.TryGetValue(query["playerId"] ?? string.Empty, out player)) return NotFound(out status, "Unknown player");
			string playerId = Text(player, "_id");
			IEnumerable<JsonObject> found;
			if (path == "Games")
				found = games.Values.Where(game => ((JsonArray)game["Players"]).Any(p => Text((JsonObject)p, "PlayerId") == playerId));
			else
				found = challenges.Values.Where(c => Text(c, "PlayerId") == playerId
					|| (!string.IsNullOrEmpty(Text(player, "FacebookId")) && Text(c, "ToFacebookId") == Text(player, "FacebookId"))
					|| (!string.IsNullOrEmpty(Text(player, "GameCenterId")) && Text(c, "ToGameCenterId") == Text(player, "GameCenterId")));
			return "[" + string.Join(",", found.Select(WithAge)) + "]";
		}

		private string HandleMultiplayerPost(string path, JsonObject body, out int status)
		{
			status = 200;
			switch (path)
			{
				case "Login":
				case "UpdatePlayer":
					return UpdatePlayer(body).ToJsonString();
				case "CreateChallenge":
					var challenge = (JsonObject)body.DeepClone();
					challenge["_id"] = NewId();
					challenge["__v"] = 0;
					challenge["Created"] = Now();
					challenge["Updated"] = Now();
					challenges[Text(challenge, "_id")] = challenge;
					return WithAge(challenge);
				case "GameRound":
					return PostRound(body, out status);
				case "Enqueue":
				case "Dequeue":
					JsonObject queued;
					if (!players.TryGetValue(Text(body, "PlayerId") ?? string.Empty, out queued)) return NotFound(out status, "Unknown player");
					queued["Queued"] = path == "Enqueue";
					var other = players.Values.FirstOrDefault(p => p != queued && (bool)p["Queued"]);
					if (path == "Enqueue" && other != null)
					{
						other["Queued"] = false;
						queued["Queued"] = false;
						NewGame(other, queued, null);
					}
					return queued.ToJsonString();
			}
			if (path == "AcceptChallenge")
			{
				JsonObject challenge, accepter;
				if (!challenges.TryGetValue(Text(body, "ChallengeId") ?? string.Empty, out challenge)) return NotFound(out status, "Unknown challenge");
				if (!players.TryGetValue(Text(body, "PlayerId") ?? string.Empty, out accepter)) return NotFound(out status, "Unknown player");
				challenges.Remove(Text(challenge, "_id"));
				return WithAge(NewGame(challenge, accepter, Text(challenge, "_id")));
			}
			string[] parts = path.Split('/');
			if (parts.Length == 3 && parts[0] == "Challenge" && parts[2] == "Refuse")
			{
				if (!challenges.Remove(parts[1])) return NotFound(out status, "Unknown challenge");
				return "{}";
			}
			if (parts.Length == 3 && parts[0] == "Game" && parts[2] == "Forfeit")
			{
				JsonObject game;
				if (!games.TryGetValue(parts[1], out game)) return NotFound(out status, "Unknown game");
				var me = GamePlayer(game, Text(body, "PlayerId"));
				if (me == null) return NotFound(out status, "Player not in game");
				if (!(bool)game["Done"]) Lose(game, me, "forfeited");
				return WithAge(game);
			}
			return NotFound(out status, "Unknown path");
		}

		/// <summary>Finds the player by _id, else by a social id, else creates one; then stores the request's values.</summary>
		private JsonObject UpdatePlayer(JsonObject request)
		{
			JsonObject player;
			if (!players.TryGetValue(Text(request, "_id") ?? string.Empty, out player))
				player = players.Values.FirstOrDefault(p => ShareAnId(request, p, PlayerIdFields));
			if (player == null)
			{
				player = new JsonObject
				{
					["_id"] = NewId(), ["__v"] = 0, ["Created"] = Now(), ["Updated"] = Now(), ["Queued"] = false,
					["WinCount"] = 0, ["LossCount"] = 0, ["DrawCount"] = 0, ["Versus"] = new JsonArray(), ["Invites"] = new JsonArray(), ["GameLogs"] = new JsonArray()
				};
				players[Text(player, "_id")] = player;
			}
			foreach (var field in request)
			{
				if (field.Value == null || field.Key == "_id" || field.Key == "Version") continue;
				if (field.Key == "GameLogs")
					foreach (var log in (JsonArray)field.Value) ((JsonArray)player["GameLogs"]).Add(log.DeepClone());
				else
					player[field.Key] = field.Value.DeepClone();
			}
			Touch(player);
			return player;
		}

		private JsonObject NewGame(JsonObject first, JsonObject second, string challengeId)
		{
			var game = new JsonObject
			{
				["_id"] = NewId(), ["__v"] = 0, ["Created"] = Now(), ["Updated"] = Now(), ["Done"] = false, ["ChallengeId"] = challengeId,
				["Players"] = new JsonArray(NewGamePlayer(first), NewGamePlayer(second))
			};
			games[Text(game, "_id")] = game;
			return game;
		}

		/// <summary>A game player from a player or from the sender's side of a challenge.</summary>
		private static JsonObject NewGamePlayer(JsonObject source)
		{
			var player = new JsonObject
			{
				["_id"] = NewId(), ["PlayerId"] = Text(source, "PlayerId") ?? Text(source, "_id"), ["PlayerName"] = Text(source, "PlayerName"),
				["DeviceToken"] = Text(source, "DeviceToken"), ["Status"] = "ready", ["Ready"] = true, ["RoundCount"] = 0, ["Done"] = false, ["Won"] = false,
				["Rounds"] = new JsonArray()
			};
			foreach (var id in PlayerIdFields) player[id] = Text(source, id);
			return player;
		}

		private static JsonObject GamePlayer(JsonObject game, string playerId)
		{
			return ((JsonArray)game["Players"]).Cast<JsonObject>().FirstOrDefault(p => Text(p, "PlayerId") == playerId);
		}

		private static JsonObject Opponent(JsonObject game, JsonObject me)
		{
			return ((JsonArray)game["Players"]).Cast<JsonObject>().First(p => p != me);
		}

		/// <summary>
		/// Stores the round; "defeat" loses the game and "surrender" forfeits it. Otherwise the player waits
		/// until the opponent has played as many rounds, and then both are ready for the next round.
		/// </summary>
		private string PostRound(JsonObject request, out int status)
		{
			status = 200;
			JsonObject game;
			if (!games.TryGetValue(Text(request, "GameId") ?? string.Empty, out game)) return NotFound(out status, "Unknown game");
			var me = GamePlayer(game, Text(request, "PlayerId"));
			if (me == null) return NotFound(out status, "Player not in game");
			if ((bool)game["Done"])
			{
				status = 409;
				return "Game is over";
			}
			((JsonArray)me["Rounds"]).Add(new JsonObject
			{
				["_id"] = NewId(), ["Time"] = request["RoundTime"]?.DeepClone(), ["Score"] = request["RoundScore"]?.DeepClone(),
				["Food"] = request["FoodLeft"]?.DeepClone(), ["PvpResources"] = request["PvpResourcesLeft"]?.DeepClone(),
				["Events"] = request["Events"]?.DeepClone(), ["Trolls"] = request["Trolls"]?.DeepClone()
			});
			me["RoundCount"] = request["RoundCount"]?.DeepClone() ?? ((JsonArray)me["Rounds"]).Count;
			me["Ready"] = false;
			var opponent = Opponent(game, me);
			string result = Text(request, "Status");
			if (result == "defeat") Lose(game, me, "lost");
			else if (result == "surrender") Lose(game, me, "forfeited");
			else if ((int)opponent["RoundCount"] >= (int)me["RoundCount"])
			{
				foreach (var p in new[] { me, opponent })
				{
					p["Ready"] = true;
					p["Status"] = "ready";
				}
			}
			else me["Status"] = "waiting";
			Touch(game);
			return WithAge(game);
		}

		/// <summary>Ends the game with the opponent of the loser as winner and counts it in both players' records.</summary>
		private void Lose(JsonObject game, JsonObject loser, string loserStatus)
		{
			var winner = Opponent(game, loser);
			game["Done"] = true;
			foreach (var p in new[] { loser, winner })
			{
				p["Done"] = true;
				p["Ready"] = false;
			}
			loser["Status"] = loserStatus;
			winner["Status"] = "won";
			winner["Won"] = true;
			Touch(game);
			Count(Text(winner, "PlayerId"), Text(loser, "PlayerId"), "WinCount");
			Count(Text(loser, "PlayerId"), Text(winner, "PlayerId"), "LossCount");
		}

		private void Count(string playerId, string opponentId, string counter)
		{
			JsonObject player;
			if (playerId == null || !players.TryGetValue(playerId, out player)) return;
			player[counter] = (int)player[counter] + 1;
			var versus = (JsonArray)player["Versus"];
			var record = versus.Cast<JsonObject>().FirstOrDefault(v => Text(v, "_id") == opponentId);
			if (record == null)
			{
				record = new JsonObject { ["_id"] = opponentId, ["WinCount"] = 0, ["LossCount"] = 0, ["DrawCount"] = 0 };
				versus.Add(record);
			}
			record[counter] = (int)record[counter] + 1;
			Touch(player);
		}
	}
}
