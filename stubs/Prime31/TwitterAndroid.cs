// Stand-in for the Prime31 Twitter Android plugin: not logged in until a test signs in; requests are recorded and return no data.
using System.Collections.Generic;

public static class TwitterAndroid
{
	public class Request
	{
		public string Method;
		public string Path;
		public Dictionary<string, string> Parameters;
	}

	private static string signInScreenName;
	private static bool loggedIn;

	public static bool IsInitialized { get; private set; }

	/// <summary>The requests sent while logged in.</summary>
	public static readonly List<Request> Requests = new List<Request>();

	/// <summary>Test hook: the next login dialog succeeds with this screen name.</summary>
	public static void SignInForTest(string screenName)
	{
		signInScreenName = screenName;
	}

	public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
	{
		IsInitialized = true;
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog(bool useExternalBrowser)
	{
		if (signInScreenName == null)
		{
			TwitterManager.FireLoginFailed("Not signed in");
			return;
		}
		loggedIn = true;
		TwitterManager.FireLoginSucceeded(signInScreenName);
	}

	public static void logout()
	{
		loggedIn = false;
		signInScreenName = null;
	}

	public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
	{
		if (!loggedIn)
		{
			TwitterManager.FireRequestFailed("Not logged in");
			return;
		}
		Requests.Add(new Request { Method = methodType, Path = path, Parameters = parameters });
		TwitterManager.FireRequestFinished(null);
	}
}
