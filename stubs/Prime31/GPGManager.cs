// Stand-in for the Prime31 Play Game Services plugin's event manager.
using System;

public static class GPGManager
{
	public static event Action<string, bool> unlockAchievementSucceededEvent;

	internal static void FireUnlockAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
	}
}
