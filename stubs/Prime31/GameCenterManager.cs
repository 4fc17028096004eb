// Stand-in for the Prime31 Game Center plugin's event manager.
using System;
using System.Collections.Generic;

/// <summary>
/// Events fire at once from GameCenterBinding; the plugin fires them from native callbacks.
/// </summary>
public static class GameCenterManager
{
	public static event Action playerAuthenticatedEvent;
	public static event Action<string> playerFailedToAuthenticateEvent;
	public static event Action<List<GameCenterPlayer>> playerDataLoadedEvent;

	internal static void FirePlayerAuthenticated()
	{
		if (playerAuthenticatedEvent != null) playerAuthenticatedEvent();
	}

	internal static void FirePlayerFailedToAuthenticate(string error)
	{
		if (playerFailedToAuthenticateEvent != null) playerFailedToAuthenticateEvent(error);
	}

	internal static void FirePlayerDataLoaded(List<GameCenterPlayer> players)
	{
		if (playerDataLoadedEvent != null) playerDataLoadedEvent(players);
	}
}
