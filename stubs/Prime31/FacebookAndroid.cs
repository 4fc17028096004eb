// Stand-in for the Prime31 Facebook Android plugin: not signed in; dialogs are not shown.
using System.Collections.Generic;
using Prime31;

public static class FacebookAndroid
{
	public static void init(bool printDebugLogs)
	{
	}

	public static bool isSessionValid()
	{
		return false;
	}

	public static void login()
	{
		FacebookManager.FireLoginFailed(P31Error.errorFromJson("Not signed in"));
	}

	public static void logout()
	{
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
	}

	public static List<string> getSessionPermissions()
	{
		return new List<string>();
	}

	/// <summary>No one grants the permissions here: the session keeps the ones it has.</summary>
	public static void reauthorizeWithPublishPermissions(string[] publishPermissions, FacebookSessionDefaultAudience defaultAudience)
	{
	}
}
