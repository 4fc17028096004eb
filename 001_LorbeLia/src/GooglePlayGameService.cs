using System;

/// <summary>
/// Google Play Games service: the player through the Play Game Services plugin.
/// </summary>
public class GooglePlayGameService : SocialFriendsService<GooglePlayGameService>
{
	public override string SocialNetworkName
	{
		get { return "Google"; }
	}

	public override bool IsConnected
	{
		get { return PlayGameServices.isSignedIn(); }
	}

	public override bool HasConnected
	{
		get { return Singleton<GameProgress>.Instance.GoogleConnected; }
		set { Singleton<GameProgress>.Instance.GoogleConnected = value; }
	}

	public override long ShareRewardReceivedTime
	{
		get { return Singleton<GameProgress>.Instance.GoogleShareRewardGainedTime; }
		set { Singleton<GameProgress>.Instance.GoogleShareRewardGainedTime = value; }
	}

	public override bool CanInviteFriends
	{
		get { return false; }
	}

	/// <summary>
	/// A session the platform kept is taken as it is; a player who has signed in before is signed
	/// in again at start.
	/// </summary>
	protected override void Begin()
	{
		GPGManager.authenticationSucceededEvent -= OnAuthenticated;
		GPGManager.authenticationSucceededEvent += OnAuthenticated;
		GPGManager.authenticationFailedEvent -= OnSignInFailed;
		GPGManager.authenticationFailedEvent += OnSignInFailed;

		if (IsConnected)
		{
			OnAuthenticated(null);
		}
		else if (HasConnected)
		{
			Connect();
		}
	}

	protected override void Login(Action onConnected = null, Action onConnectFail = null)
	{
		KeepCallbacks(onConnected, onConnectFail);
		PlayGameServices.authenticate();
	}

	protected override void Logout()
	{
		PlayGameServices.signOut();
		HasConnected = false;
	}

	private void OnAuthenticated(string playerId)
	{
		GPGPlayerInfo player = PlayGameServices.getLocalPlayerInfo();
		Singleton<GameProgress>.Instance.GoogleId = player.playerId;
		Singleton<GameProgress>.Instance.GoogleName = player.name;
		OnSignedIn(SocialUser.Create(player.playerId, player.name));
	}
}
