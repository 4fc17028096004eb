// Stand-in for the game's server: its state (players, challenges, games, scores) kept in a file across runs.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// With a state file the server starts from what the file holds and writes it back after every POST,
	/// so the next run of the game meets the same players, scores, games and challenges.
	/// Without one it keeps everything in memory only.
	/// </summary>
	public partial class LocalGameServer
	{
		private readonly string statePath;

		public LocalGameServer(string statePath = null)
		{
			this.statePath = statePath;
			if (statePath == null || !File.Exists(statePath)) return;
			var state = JsonNode.Parse(File.ReadAllText(statePath)).AsObject();
			LoadRecords(state, "Players", players);
			LoadRecords(state, "Challenges", challenges);
			LoadRecords(state, "Games", games);
			foreach (var board in state["Scores"].AsObject())
				leaderboards[board.Key] = board.Value.AsArray().Select(score => score.DeepClone().AsObject()).ToList();
		}

		private static void LoadRecords(JsonObject state, string name, Dictionary<string, JsonObject> records)
		{
			foreach (var record in state[name].AsArray())
				records[Text(record.AsObject(), "_id")] = record.DeepClone().AsObject();
		}

		private static JsonArray Copies(IEnumerable<JsonObject> records)
		{
			return new JsonArray(records.Select(record => record.DeepClone()).ToArray());
		}

		/// <summary>Writes the state beside the file and then puts it in its place, so a stopped run leaves a whole file.</summary>
		private void SaveState()
		{
			if (statePath == null) return;
			var scores = new JsonObject();
			foreach (var board in leaderboards) scores[board.Key] = Copies(board.Value);
			var state = new JsonObject
			{
				["Players"] = Copies(players.Values), ["Challenges"] = Copies(challenges.Values), ["Games"] = Copies(games.Values), ["Scores"] = scores
			};
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(statePath)));
			string written = statePath + ".new";
			File.WriteAllText(written, state.ToJsonString());
			File.Move(written, statePath, true);
		}
	}
}
