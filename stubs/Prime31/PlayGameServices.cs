// Stand-in for the Prime31 Play Game Services plugin: not signed in until a test signs in; unlocked achievements are kept in a list.
using System.Collections.Generic;

public static class PlayGameServices
{
	private static bool signedIn;

	public static readonly List<string> UnlockedAchievements = new List<string>();

	private static GPGPlayerInfo player = new GPGPlayerInfo();

	/// <summary>Test hook: the player is signed in to Play Game Services.</summary>
	public static void SignInForTest()
	{
		signedIn = true;
	}

	/// <summary>Test hook: the next authentication succeeds as this player.</summary>
	public static void SignInForTest(string playerId, string name)
	{
		player = new GPGPlayerInfo { playerId = playerId, name = name };
		SignInForTest();
	}

	/// <summary>Answers through GPGManager: succeeds when a test has signed the player in.</summary>
	public static void authenticate()
	{
		if (signedIn) GPGManager.FireAuthenticationSucceeded(player.playerId);
		else GPGManager.FireAuthenticationFailed("Not signed in");
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void signOut()
	{
		signedIn = false;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return signedIn ? player : null;
	}

	/// <summary>Does nothing while not signed in, as the service refuses unsigned calls.</summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!signedIn) return;
		bool newlyUnlocked = !UnlockedAchievements.Contains(achievementId);
		if (newlyUnlocked) UnlockedAchievements.Add(achievementId);
		GPGManager.FireUnlockAchievementSucceeded(achievementId, newlyUnlocked);
	}
}
