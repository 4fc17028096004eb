// Stand-in for the Prime31 Facebook Android plugin: not signed in until a test signs in; dialogs are only recorded.
using System.Collections.Generic;
using Prime31;

public static class FacebookAndroid
{
	private static bool signInAllowed;
	private static bool sessionValid;
	private static readonly List<string> permissions = new List<string>();

	public static bool IsInitialized { get; private set; }

	/// <summary>The dialogs shown, as (type, parameters).</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Dialogs = new List<KeyValuePair<string, Dictionary<string, string>>>();

	/// <summary>Test hook: the next login succeeds with the given session permissions.</summary>
	public static void SignInForTest(params string[] sessionPermissions)
	{
		signInAllowed = true;
		permissions.Clear();
		permissions.AddRange(sessionPermissions);
	}

	public static void init(bool printDebugLogs)
	{
		IsInitialized = true;
	}

	public static bool isSessionValid()
	{
		return sessionValid;
	}

	public static void login()
	{
		if (!signInAllowed)
		{
			FacebookManager.FireLoginFailed(P31Error.errorFromJson("Not signed in"));
			return;
		}
		sessionValid = true;
		FacebookManager.FireSessionOpened();
	}

	public static void logout()
	{
		sessionValid = false;
		signInAllowed = false;
		permissions.Clear();
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Dialogs.Add(new KeyValuePair<string, Dictionary<string, string>>(dialogType, parameters));
	}

	public static List<string> getSessionPermissions()
	{
		return sessionValid ? new List<string>(permissions) : new List<string>();
	}

	/// <summary>No one grants the permissions here: the session keeps the ones it has.</summary>
	public static void reauthorizeWithPublishPermissions(string[] publishPermissions, FacebookSessionDefaultAudience defaultAudience)
	{
	}
}
