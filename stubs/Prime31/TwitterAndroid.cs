// Stand-in for the Prime31 Twitter Android plugin: not logged in until a test signs in, so the login dialog and every
// request fail; signed in, a request answers only what a test supplies for its path.
using System.Collections.Generic;

public static class TwitterAndroid
{
	private static string signedInScreenName;
	private static readonly Dictionary<string, object> responses = new Dictionary<string, object>();

	/// <summary>Test hook: the player is signed in as this screen name (null signs out).</summary>
	public static void SignInForTest(string screenName)
	{
		signedInScreenName = screenName;
	}

	/// <summary>Test hook: a request of this path (as sent, with .json) answers this response.</summary>
	public static void SetResponseForTest(string path, object response)
	{
		responses[path] = response;
	}

	public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
	{
	}

	public static bool isLoggedIn()
	{
		return signedInScreenName != null;
	}

	public static void showLoginDialog(bool useExternalBrowser)
	{
		if (signedInScreenName == null) TwitterManager.FireLoginFailed("Not signed in");
		else TwitterManager.FireLoginSucceeded(signedInScreenName);
	}

	public static void logout()
	{
		signedInScreenName = null;
	}

	public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
	{
		object response;
		if (signedInScreenName == null) TwitterManager.FireRequestFailed("Not logged in");
		else if (responses.TryGetValue(path, out response)) TwitterManager.FireRequestFinished(response);
		else TwitterManager.FireRequestFailed("Unknown path: " + path);
	}
}
