// Stand-in for the Facebook SDK for Unity (FB): not logged in until a test signs in; Graph answers only what a test supplies.
using System.Collections.Generic;

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		private static string signInUserId;
		private static string signInAccessToken;
		private static readonly Dictionary<string, string> graphResponses = new Dictionary<string, string>();

		public static bool IsLoggedIn { get; private set; }
		public static string AccessToken { get; private set; }

		/// <summary>Test hook: the next login succeeds as this user with this access token.</summary>
		public static void SignInForTest(string userId, string accessToken)
		{
			signInUserId = userId;
			signInAccessToken = accessToken;
		}

		/// <summary>Test hook: the Graph API answers this query with this JSON text.</summary>
		public static void SetGraphResponseForTest(string query, string json)
		{
			graphResponses[query] = json;
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			if (onInitComplete != null) onInitComplete();
		}

		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			if (signInAccessToken == null)
			{
				Answer(callback, "Not signed in", "{\"is_logged_in\":false}");
				return;
			}
			IsLoggedIn = true;
			AccessToken = signInAccessToken;
			Answer(callback, null, "{\"is_logged_in\":true,\"user_id\":\"" + signInUserId + "\",\"access_token\":\"" + AccessToken + "\"}");
		}

		public static void Logout()
		{
			IsLoggedIn = false;
			AccessToken = null;
			signInUserId = null;
			signInAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback = null)
		{
			string json;
			if (!IsLoggedIn) Answer(callback, "Not logged in", string.Empty);
			else if (graphResponses.TryGetValue(query, out json)) Answer(callback, null, json);
			else Answer(callback, "Unknown path components: " + query, string.Empty);
		}

		/// <summary>The player closes the dialog, so it answers cancelled.</summary>
		public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			if (!IsLoggedIn)
			{
				Answer(callback, "Not logged in", string.Empty);
				return;
			}
			Answer(callback, null, "{\"cancelled\":true}");
		}

		private static void Answer(FacebookDelegate callback, string error, string text)
		{
			if (callback != null) callback(new FBResult(text, error));
		}
	}
}
