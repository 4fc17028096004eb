// Stand-in for the game engine's API: Time, Input, Screen, Debug, PlayerPrefs, Application, Resources, WWW and device info.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception, GUI }
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Norwegian = 27, Spanish = 34, Unknown = 42 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum CursorMode { Auto, ForceSoftware }

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		/// <summary>The text typed during this frame.</summary>
		public static string inputString { get; private set; } = "";
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Nothing ever fills up, so this is always false here, unlike Unity, which reports the
		/// frame a key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		/// <summary>Host feed: the key counts as pressed during the next frame.</summary>
		public static void SetKeyDown(KeyCode key) { down.Add(key); }

		/// <summary>Host feed: the text counts as typed during the next frame.</summary>
		public static void SetInputString(string text) { inputString = text ?? ""; }

		internal static void EndFrame() { down.Clear(); up.Clear(); inputString = ""; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool lockCursor { get; set; }
	}

	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public static class SystemInfo
	{
		public static bool supportsVibration { get { return false; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context object is ignored here, while Unity uses it to point at that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }

		private static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			System.Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
			// Only an exception passes stack text here, and that is its whole ToString. Other
			// entries pass an empty stack trace, whereas Unity passes the call stack.
			Application.logCallback?.Invoke(text, type == LogType.Exception ? message.ToString() : "", type);
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		// One entry a line: key, tab, value, with backslash escapes for tabs, newlines and backslashes.
		internal static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p.Length > 0
					? p : Path.Combine(Path.GetTempPath(), "playerprefs.txt");
			}
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				return values ?? (values = ReadFile(FilePath));
			}
		}

		/// <summary>The entries of a file in this format (none when there is no file).</summary>
		internal static Dictionary<string, string> ReadFile(string path)
		{
			var entries = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) entries[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			return entries;
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		private static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// Values are stored as text, so a numeric string set with SetString comes back from GetInt
		/// here. Unity keeps each key's type and returns the default on a mismatch.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }

		/// <summary>
		/// Nothing saves on its own here, so changes made without a later Save are lost. Unity also
		/// writes them when the application quits.
		/// </summary>
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}

		/// <summary>Forgets what is held in memory, so that the next read comes from the file again.</summary>
		public static void Reload() { values = null; }
	}

	public static class Application
	{
		private static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		internal static Action<string, string, LogType> logCallback;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string unityVersion { get { return "4.6.0"; } }
		public static bool runInBackground { get; set; }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler == null ? null : new Action<string, string, LogType>(handler);
		}

		/// <summary>Start's registry: a level by name (its index is the order of registration) and the code that builds it.</summary>
		public static void RegisterLevel(string name, Action load)
		{
			levels.RemoveAll(l => l.Key == name);
			levels.Add(new KeyValuePair<string, Action>(name, load));
		}

		public static void LoadLevel(int index) { LoadLevel(levels[index].Key); }
		public static void LoadLevel(string name) { Load(name, false, null); }
		public static void LoadLevelAdditive(string name) { Load(name, true, null); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation();
			Load(name, true, op);
			return op;
		}

		// The level is built when the frame ends (at once outside a frame, but an asynchronous load or one asked
		// for while a level is built never before the next frame ends), as the engine does.
		private static void Load(string name, bool additive, AsyncOperation op)
		{
			Action load = levels.FirstOrDefault(l => l.Key == name).Value;
			if (load == null)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			Engine.AtEndOfFrame(() =>
			{
				if (!additive) { Engine.UnloadScene(); loadedLevelName = name; }
				loading = true;
				try { load(); }
				finally { loading = false; }
				if (op != null) op.isDone = true;
			}, op != null || loading);
		}
		private static bool loading;

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>Set once the game calls Quit: the host ends its run.</summary>
		public static bool quitRequested { get; internal set; }
		public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
	}

	public static class Resources
	{
		/// <summary>Start's hook: builds the asset at a path as the given type, or null when there is none.</summary>
		public static Func<string, Type, Object> Loader;

		private static readonly Dictionary<string, List<Object>> loaded = new Dictionary<string, List<Object>>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		// The same path gives the same asset each time, as the engine does.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!loaded.TryGetValue(path, out List<Object> assets)) loaded[path] = assets = new List<Object>();
			Object asset = assets.FirstOrDefault(a => a && systemTypeInstance.IsInstanceOfType(a));
			if (asset != null) return asset;
			asset = Loader?.Invoke(path, systemTypeInstance);
			if (!systemTypeInstance.IsInstanceOfType(asset)) return null;
			assets.Add(asset);
			return asset;
		}
		internal static void Clear() { loaded.Clear(); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var request = new ResourceRequest();
			Engine.AtEndOfFrame(() => { request.asset = Load(path, type); request.isDone = true; });
			return request;
		}
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (List<Object> assets in loaded.Values) assets.Remove(assetToUnload);
		}
		/// <summary>
		/// Nothing is unloaded here; the operation is simply marked finished at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task<(byte[] bytes, string error)> request;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			request = Send(url, postData, headers);
		}

		/// <summary>
		/// The version is ignored and nothing is cached, so every call downloads again, unlike
		/// Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; }
		public ThreadPriority threadPriority { get; set; }
		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return isDone ? request.Result.error : null; } }
		public byte[] bytes { get { return isDone ? request.Result.bytes ?? new byte[0] : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }

		// Sends the request; WWW_HOST_MAP ("host=http://127.0.0.1:port;...") redirects a host to another base address.
		private static async Task<(byte[], string)> Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile) return (File.ReadAllBytes(uri.LocalPath), null);
				foreach (string entry in (Environment.GetEnvironmentVariable("WWW_HOST_MAP") ?? "").Split(';'))
				{
					string[] pair = entry.Split(new[] { '=' }, 2);
					if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
					{
						uri = new Uri(new Uri(pair[1].Trim()), uri.PathAndQuery);
						break;
					}
				}
				var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null) message.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
						{
							message.Content.Headers.Remove(h.Key);
							message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage response = await client.SendAsync(message))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				return (null, e.Message);
			}
		}
	}

	public sealed class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>
		/// Any field returns its type's default here, since no Java object is reached.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return default(T); }
	}
}

namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		// Crash reports go nowhere here; the stand-in prints what the reporter was set up with.
		public static void Init(string projectId, string version = "", string userId = "")
		{
			Debug.Log("CrashReporting: set up with version " + version + ", player " + userId);
		}
	}
}

namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
namespace UnityEngine.Events { internal static class Namespace { } }
namespace UnityEngine.EventSystems { internal static class Namespace { } }
