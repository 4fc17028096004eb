// Stand-in for the Prime31 Play Game Services plugin: not signed in until a test signs in; unlocked achievements are kept in a list.
using System.Collections.Generic;

public static class PlayGameServices
{
	private static bool signedIn;

	public static readonly List<string> UnlockedAchievements = new List<string>();

	/// <summary>Test hook: the player is signed in to Play Game Services.</summary>
	public static void SignInForTest()
	{
		signedIn = true;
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
