// Stand-in for the Prime31 Game Center plugin: not signed in until a test signs in; the friends are the ones the test gives.
using System.Collections.Generic;

public static class GameCenterBinding
{
	private static GameCenterPlayer signInPlayer;
	private static bool authenticated;
	private static readonly List<GameCenterPlayer> friends = new List<GameCenterPlayer>();

	/// <summary>Test hook: the next authentication succeeds as this player, with these friends.</summary>
	public static void SignInForTest(GameCenterPlayer player, params GameCenterPlayer[] friendsOfPlayer)
	{
		signInPlayer = player;
		friends.Clear();
		friends.AddRange(friendsOfPlayer);
	}

	public static void authenticateLocalPlayer()
	{
		if (signInPlayer == null)
		{
			GameCenterManager.FirePlayerFailedToAuthenticate("Not signed in");
			return;
		}
		authenticated = true;
		GameCenterManager.FirePlayerAuthenticated();
	}

	public static bool isPlayerAuthenticated()
	{
		return authenticated;
	}

	public static string playerIdentifier()
	{
		return authenticated ? signInPlayer.playerId : null;
	}

	public static string playerAlias()
	{
		return authenticated ? signInPlayer.alias : null;
	}

	/// <summary>Answers through GameCenterManager.playerDataLoadedEvent; nothing while not signed in.</summary>
	public static void retrieveFriends(bool loadProfileImages, bool loadLargeProfileImages)
	{
		if (authenticated) GameCenterManager.FirePlayerDataLoaded(new List<GameCenterPlayer>(friends));
	}
}
