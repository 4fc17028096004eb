// Stand-in for the Prime31 Twitter Android plugin: not logged in, so the login dialog and every request fail.
using System.Collections.Generic;

public static class TwitterAndroid
{
	public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
	{
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static void showLoginDialog(bool useExternalBrowser)
	{
		TwitterManager.FireLoginFailed("Not signed in");
	}

	public static void logout()
	{
	}

	public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
	{
		TwitterManager.FireRequestFailed("Not logged in");
	}
}
