using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game Center service: the player and the friends through the Game Center plugin.
/// </summary>
public class GameCenterService : SocialFriendsService<GameCenterService>
{
	/// <summary>
	/// Raised when a friend list is requested, with its id, and when it arrives.
	/// </summary>
	public static Action<int, string> ServerRequestEvent;
	public static Action<int, bool> ServerResponseEvent;

	private int friendsRequestId = -1;

	public override string SocialNetworkName
	{
		get { return "GameCenter"; }
	}

	public override bool IsConnected
	{
		get { return GameCenterBinding.isPlayerAuthenticated(); }
	}

	public override bool HasConnected
	{
		get { return Singleton<GameProgress>.Instance.GameCenterConnected; }
		set { Singleton<GameProgress>.Instance.GameCenterConnected = value; }
	}

	public override long ShareRewardReceivedTime
	{
		get { return Singleton<GameProgress>.Instance.GameCenterShareRewardGainedTime; }
		set { Singleton<GameProgress>.Instance.GameCenterShareRewardGainedTime = value; }
	}

	public override bool CanInviteFriends
	{
		get { return false; }
	}

	/// <summary>
	/// A player who has signed in before is signed in again at start.
	/// </summary>
	protected override void Begin()
	{
		GameCenterManager.playerAuthenticatedEvent -= OnAuthenticated;
		GameCenterManager.playerAuthenticatedEvent += OnAuthenticated;
		GameCenterManager.playerFailedToAuthenticateEvent -= OnSignInFailed;
		GameCenterManager.playerFailedToAuthenticateEvent += OnSignInFailed;
		GameCenterManager.playerDataLoadedEvent -= OnFriendsLoaded;
		GameCenterManager.playerDataLoadedEvent += OnFriendsLoaded;

		if (HasConnected)
		{
			Connect();
		}
	}

	protected override void Login(Action onConnected = null, Action onConnectFail = null)
	{
		KeepCallbacks(onConnected, onConnectFail);
		GameCenterBinding.authenticateLocalPlayer();
	}

	/// <summary>
	/// Game Center has no sign-out for games; the player is only no longer taken as connected.
	/// </summary>
	protected override void Logout()
	{
		HasConnected = false;
	}

	private void OnAuthenticated()
	{
		string id = GameCenterBinding.playerIdentifier();
		string alias = GameCenterBinding.playerAlias();
		Singleton<GameProgress>.Instance.GameCenterId = id;
		Singleton<GameProgress>.Instance.GameCenterName = alias;
		OnSignedIn(SocialUser.Create(id, alias));

		friendsRequestId = RestTools.CreateRequestId();
		if (ServerRequestEvent != null)
		{
			ServerRequestEvent(friendsRequestId, "friends");
		}
		GameCenterBinding.retrieveFriends(false, false);
	}

	private void OnFriendsLoaded(List<GameCenterPlayer> players)
	{
		if (ServerResponseEvent != null && friendsRequestId >= 0)
		{
			ServerResponseEvent(friendsRequestId, players != null);
		}
		friendsRequestId = -1;
		if (players == null)
		{
			return;
		}

		AddFriends(players.CreateList(player => SocialUser.Create(player.playerId, player.alias)));
	}
}
