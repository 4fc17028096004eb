// Stand-in for the Prime31 Play Game Services plugin: nobody is signed in, so authentication fails.
public static class PlayGameServices
{
	/// <summary>Answers through GPGManager: fails, as nobody is signed in.</summary>
	public static void authenticate()
	{
		GPGManager.FireAuthenticationFailed("Not signed in");
	}

	public static bool isSignedIn()
	{
		return false;
	}

	public static void signOut()
	{
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return null;
	}
}
