// Stand-in for the Prime31 Play Game Services plugin's event manager.
using System;

public static class GPGManager
{
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void FireAuthenticationFailed(string error)
	{
		if (authenticationFailedEvent != null) authenticationFailedEvent(error);
	}
}
