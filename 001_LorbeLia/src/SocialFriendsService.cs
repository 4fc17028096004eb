using System;
using System.Collections.Generic;

/// <summary>
/// A social network whose friends the game lists: keeps them by id and tells UserService.
/// </summary>
public abstract class SocialFriendsService<TService> : SocialShareService<TService> where TService : class
{
	private readonly Dictionary<string, SocialUser> users = new Dictionary<string, SocialUser>();

	/// <summary>
	/// Raised for a friend that changes after the friend list was loaded.
	/// </summary>
	public static event Action<SocialUser> FriendUpdated;

	private event Action<Dictionary<string, SocialUser>> FriendsUpdated;

	public Dictionary<string, SocialUser> Users
	{
		get { return users; }
	}

	/// <summary>
	/// The player's id and every friend's id, comma-separated, for the game server to match
	/// scores by.
	/// </summary>
	public string AllUserIds
	{
		get
		{
			var ids = new List<string>(users.Keys);
			if (!string.IsNullOrEmpty(MyId) && !users.ContainsKey(MyId))
			{
				ids.Insert(0, MyId);
			}
			return string.Join(",", ids.ToArray());
		}
	}

	/// <summary>
	/// Adds a listener for the friend list; it is called at once when friends are already loaded.
	/// </summary>
	public void AddFriendsUpdated(Action<Dictionary<string, SocialUser>> updated)
	{
		FriendsUpdated -= updated;
		FriendsUpdated += updated;
		if (users.Count > 0 && updated != null)
		{
			updated(users);
		}
	}

	/// <summary>
	/// Adds or replaces each friend by id; a friend already listed is reported on its own.
	/// </summary>
	protected void AddFriends(IEnumerable<SocialUser> friends)
	{
		foreach (SocialUser friend in friends)
		{
			if (friend == null || string.IsNullOrEmpty(friend.Id))
			{
				continue;
			}
			bool known = users.ContainsKey(friend.Id);
			users[friend.Id] = friend;
			if (known && FriendUpdated != null)
			{
				FriendUpdated(friend);
			}
		}

		if (FriendsUpdated != null)
		{
			FriendsUpdated(users);
		}
	}

	private Action pendingConnected;

	private Action pendingConnectFail;

	/// <summary>
	/// Keeps the callbacks of a sign-in whose answer comes later through the SDK's events.
	/// </summary>
	protected void KeepCallbacks(Action onConnected, Action onConnectFail)
	{
		pendingConnected = onConnected;
		pendingConnectFail = onConnectFail;
	}

	/// <summary>
	/// Takes the signed-in player as Me and answers the pending sign-in.
	/// </summary>
	protected void OnSignedIn(SocialUser me)
	{
		HasConnected = true;
		Me = me;
		FireMeUpdated(Me);
		FireStateChanged(SocialServiceState.Connected);

		Action connected = pendingConnected;
		KeepCallbacks(null, null);
		if (connected != null)
		{
			connected();
		}
	}

	protected void OnSignInFailed(string error)
	{
		Analytics.LogEvent(SocialNetworkName + "LoginFailed", "Error", error);
		FireStateChanged(SocialServiceState.ConnectionFailed);

		Action connectFail = pendingConnectFail;
		KeepCallbacks(null, null);
		if (connectFail != null)
		{
			connectFail();
		}
	}
}
