// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that keeps what the game sends in memory and answers from it;
// each request is printed with its answer's status.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Answers the paths of RestTools and its callers with the JSON of the game's own model classes:
	/// verifyreceipt/googleplay, verifyreceipt/ios, ClaimCode, LogPurchase, UpdateScore, Scores, Map,
	/// configuration, ClaimGoldReward, and the multiplayer paths (see LocalGameServer.Multiplayer.cs).
	/// A receipt is never valid and there is no gold reward; the promo codes and the configuration are the server's
	/// data (LocalGameServer.Data.cs).
	/// </summary>
	public partial class LocalGameServer : IDisposable
	{
		private readonly object gate = new object();
		private HttpListener listener;
		private Thread thread;

		private readonly Dictionary<string, List<JsonObject>> leaderboards = new Dictionary<string, List<JsonObject>>();
		private readonly List<KeyValuePair<string, string>> requests = new List<KeyValuePair<string, string>>();

		/// <summary>"http://127.0.0.1:port/" while running.</summary>
		public string BaseUrl { get; private set; }

		/// <summary>Every request received, as (path with query, body), oldest first.</summary>
		public List<KeyValuePair<string, string>> Requests
		{
			get { lock (gate) return new List<KeyValuePair<string, string>>(requests); }
		}

		public void Start()
		{
			if (listener != null) return;
			for (int attempt = 0; ; attempt++)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				var candidate = new HttpListener();
				candidate.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try
				{
					candidate.Start();
				}
				catch (HttpListenerException)
				{
					candidate.Close();
					if (attempt < 5) continue;
					throw;
				}
				listener = candidate;
				BaseUrl = "http://127.0.0.1:" + port + "/";
				break;
			}
			thread = new Thread(Serve) { IsBackground = true, Name = "LocalGameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			thread.Join();
			listener = null;
			thread = null;
			BaseUrl = null;
		}

		public void Dispose()
		{
			Stop();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				string path = context.Request.Url.AbsolutePath.Trim('/');
				int status;
				string answer;
				lock (gate)
				{
					requests.Add(new KeyValuePair<string, string>(path + context.Request.Url.Query, body));
					try
					{
						answer = Handle(context.Request.HttpMethod, path, context.Request.QueryString, string.IsNullOrEmpty(body) ? null : JsonNode.Parse(body) as JsonObject, out status);
						if (context.Request.HttpMethod == "POST") SaveState();
					}
					catch (System.Text.Json.JsonException e)
					{
						status = 400;
						answer = e.Message;
					}
				}
				Console.WriteLine("GameServer: " + context.Request.HttpMethod + " " + path + context.Request.Url.Query + " answered " + status);
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				context.Response.StatusCode = status;
				context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
				try
				{
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
				{
				}
			}
		}

		private string Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, JsonObject body, out int status)
		{
			status = 200;
			if (method == "GET")
			{
				switch (path)
				{
					case "ClaimCode":
						return ClaimCode(query, out status);
					case "configuration":
						return Configuration(query, out status);
					case "ClaimGoldReward":
						return "0";
				}
				return HandleMultiplayerGet(path, query, out status);
			}
			if (method != "POST") return NotFound(out status, "Unknown method");
			if (body == null) body = new JsonObject();
			switch (path)
			{
				case "verifyreceipt/googleplay":
				case "verifyreceipt/ios":
					return new JsonObject { ["IsValid"] = false, ["Message"] = "Receipt not valid" }.ToJsonString();
				case "LogPurchase":
					return "{}";
				case "UpdateScore":
					UpdateScore(body);
					return "{}";
				case "Scores":
					return Scores(body);
				case "Map":
					return Map(body);
			}
			return HandleMultiplayerPost(path, body, out status);
		}

		private static string NotFound(out int status, string message)
		{
			status = 404;
			return message;
		}

		private static string Text(JsonObject node, string name)
		{
			var value = node[name];
			return value == null ? null : value.ToString();
		}

		private static HashSet<string> IdSet(JsonObject body, string name)
		{
			return new HashSet<string>((Text(body, name) ?? string.Empty).Split(',').Select(id => id.Trim()).Where(id => id.Length > 0));
		}

		private static bool Matches(JsonObject node, string name, HashSet<string> ids)
		{
			string id = Text(node, name);
			return !string.IsNullOrEmpty(id) && ids.Contains(id);
		}

		/// <summary>Whether the two hold the same value, not empty, in one of the fields.</summary>
		private static bool ShareAnId(JsonObject a, JsonObject b, IEnumerable<string> fields)
		{
			return fields.Any(id => !string.IsNullOrEmpty(Text(a, id)) && Text(a, id) == Text(b, id));
		}

		private static string BoardKey(JsonObject body)
		{
			return Text(body, "LeaderboardName") + "|" + Text(body, "LevelName");
		}

		/// <summary>Keeps one entry per player and board, with the player's best score and latest names.</summary>
		private void UpdateScore(JsonObject body)
		{
			List<JsonObject> board;
			if (!leaderboards.TryGetValue(BoardKey(body), out board)) leaderboards[BoardKey(body)] = board = new List<JsonObject>();
			string[] ids = { "PlayerId", "FacebookId", "GameCenterId", "GoogleId", "AmazonId" };
			var old = board.Find(entry => ShareAnId(body, entry, ids));
			var score = (JsonObject)body.DeepClone();
			score.Remove("LeaderboardName");
			score.Remove("LevelName");
			if (old != null)
			{
				board.Remove(old);
				score["Score"] = Math.Max((int)old["Score"], (int)(score["Score"] ?? 0));
			}
			board.Add(score);
		}

		/// <summary>The board's scores of the players with one of the given ids, best first.</summary>
		private string Scores(JsonObject body)
		{
			List<JsonObject> board;
			var result = new JsonArray();
			if (!leaderboards.TryGetValue(BoardKey(body), out board)) return result.ToJsonString();
			var facebookIds = IdSet(body, "FacebookIds");
			var googleIds = IdSet(body, "GoogleIds");
			var gameCenterIds = IdSet(body, "GameCenterIds");
			foreach (var score in board.OrderByDescending(entry => (int)(entry["Score"] ?? 0)))
			{
				if (Matches(score, "FacebookId", facebookIds) || Matches(score, "GoogleId", googleIds) || Matches(score, "GameCenterId", gameCenterIds))
					result.Add(score.DeepClone());
			}
			return result.ToJsonString();
		}

		/// <summary>The known players with one of the given Facebook or Game Center ids.</summary>
		private string Map(JsonObject body)
		{
			var facebookIds = IdSet(body, "FacebookIds");
			var gameCenterIds = IdSet(body, "GameCenterIds");
			var result = new JsonArray();
			foreach (var player in players.Values)
			{
				if (Matches(player, "FacebookId", facebookIds) || Matches(player, "GameCenterId", gameCenterIds))
					result.Add(player.DeepClone());
			}
			return result.ToJsonString();
		}
	}
}
