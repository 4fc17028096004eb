using System;
using System.Collections.Generic;
using System.Globalization;
using Facebook;
using LorbeLia;
using Prime31;
using TrollsModel;
using UnityEngine;

/// <summary>
/// Facebook service: login through the platform's IFacebook, the player and the friends through
/// the Graph calls of FacebookThatWorks, the connect reward, invites, wall posts and stories.
/// </summary>
public class FacebookService : SocialFriendsService<FacebookService>
{
	/// <summary>
	/// Raised when a Graph request is sent, with its id and path, and when it is answered.
	/// </summary>
	public static Action<int, string> ServerRequestEvent;
	public static Action<int, bool> ServerResponseEvent;

	private const string TrollsUrlNoProtocol = "www.studio.example/";

	private const string GraphNamespace = "trollsvsvikings";

	private const string PublishPermission = "publish_actions";

	[SerializeField]
	private RewardOfferDesc connectReward;

	[SerializeField]
	private SceneLoad wallPostPopup = new SceneLoad();

	private IFacebook current;

	/// <summary>
	/// Raised when the connect reward has been received.
	/// </summary>
	public event Action<Reward> ConnectRewardAvailable = delegate {
	};

	public IFacebook Current
	{
		get { return current; }
	}

	/// <summary>
	/// The session's access token for Graph calls; empty when not logged in.
	/// </summary>
	public static string AccessToken
	{
		get { return FB.AccessToken; }
	}

	public RewardOfferDesc ConnectReward
	{
		get { return connectReward; }
	}

	public override string SocialNetworkName
	{
		get { return "Facebook"; }
	}

	public bool IsAvailable
	{
		get { return current != null; }
	}

	public override bool IsConnected
	{
		get { return current != null && current.IsConnected; }
	}

	public override bool HasConnected
	{
		get { return Singleton<GameProgress>.Instance.FacebookConnected; }
		set { Singleton<GameProgress>.Instance.FacebookConnected = value; }
	}

	public override long ShareRewardReceivedTime
	{
		get { return Singleton<GameProgress>.Instance.FacebookShareRewardGainedTime; }
		set { Singleton<GameProgress>.Instance.FacebookShareRewardGainedTime = value; }
	}

	public override bool CanInviteFriends
	{
		get { return current != null && current.CanInviteFriends; }
	}

	/// <summary>
	/// The connect reward is paid once, for the first connection.
	/// </summary>
	public bool IsConnectRewardAvailable()
	{
		return ConnectReward != null && !HasConnected;
	}

	public void ReceiveConnectReward()
	{
		Analytics.LogEvent("SocialConnectBonusReceived", "Network", SocialNetworkName);
		ConnectReward.UnlockReward();
		ConnectRewardAvailable(ConnectReward.Reward);
	}

	public static string GetTrollsUrlNoProtocol(LinkSource source)
	{
		return TrollsUrlNoProtocol + "?src=" + source;
	}

	public static string GetTrollsUrl(LinkSource source)
	{
		return "http://" + GetTrollsUrlNoProtocol(source);
	}

	/// <summary>
	/// The payload of an invite: who sent it, so the server can reward the sender.
	/// </summary>
	public static AppRequestData CreateAppRequestInviteData()
	{
		return new AppRequestData
		{
			Type = AppRequestData.AppRequestType.Invite,
			PlayerId = Singleton<BrimedorUserService>.Instance.MyId,
			FacebookId = Instance.MyId,
			FacebookName = Instance.MyName
		};
	}

	/// <summary>
	/// Facebook goes through the official SDK, whose Graph calls FacebookThatWorks makes.
	/// </summary>
	protected override void Begin()
	{
		current = new OfficialFacebook();
		current.Initialize();
	}

	protected override void Login(Action onConnected = null, Action onConnectFail = null)
	{
		current.Login(onConnected, onConnectFail);
	}

	protected override void Logout()
	{
		current.Logout();
	}

	public void OnSessionOpened(Action connectAction)
	{
		HasConnected = true;
		FireStateChanged(SocialServiceState.Connected);

		int requestId = SendRequest("me");
		Singleton<FacebookThatWorks>.Instance.GetMe((error, user) => OnMeLoaded(requestId, error, user));
		UpdateFriends();

		if (connectAction != null)
		{
			connectAction();
		}
	}

	public void OnLoginFailed(P31Error error, Action onConnectFail)
	{
		OnLoginFailed(error != null ? error.ToString() : null, onConnectFail);
	}

	public void OnLoginFailed(string error, Action onConnectFail)
	{
		KeepCallbacks(null, onConnectFail);
		OnSignInFailed(error);
	}

	private void OnMeLoaded(int requestId, string error, FacebookUser user)
	{
		FireResponse(requestId, error == null && user != null);
		if (user == null)
		{
			Log.Warn("Facebook", "Could not load me: " + error, this);
			return;
		}

		Singleton<GameProgress>.Instance.FacebookId = user.id;
		Singleton<GameProgress>.Instance.FacebookName = user.name;
		if (Me == null)
		{
			Me = new SocialUser();
		}
		Me.Id = user.id;
		Me.Name = user.name;
		Me.PictureURL = user.PictureUrl;

		User me = Singleton<UserService>.Instance.Me;
		me.Gender = user.gender;
		DateTime birthday;
		if (DateTime.TryParseExact(user.birthday, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
		{
			me.Age = (int)((DateTime.Today - birthday).TotalDays / 365.2425);
		}

		FireMeUpdated(Me);
	}

	/// <summary>
	/// Loads the friends who play the game.
	/// </summary>
	public void UpdateFriends()
	{
		if (!IsConnected)
		{
			return;
		}
		int requestId = SendRequest("me/friends");
		Singleton<FacebookThatWorks>.Instance.GetFriends((error, result) => OnFriendsLoaded(requestId, error, result));
	}

	private void OnFriendsLoaded(int requestId, string error, FacebookUsersResult result)
	{
		FireResponse(requestId, error == null && result != null);
		if (result == null || result.data == null)
		{
			Log.Warn("Facebook", "Could not load friends: " + error, this);
			return;
		}

		AddFriends(result.data.CreateList(friend => new SocialUser { Id = friend.id, Name = friend.name, PictureURL = friend.PictureUrl }));
	}

	public void ShowInviteFriendsDialog()
	{
		if (!IsConnected)
		{
			return;
		}
		Analytics.LogEvent("FacebookInvite");
		current.ShowDialog("apprequests", new Dictionary<string, object>
		{
			{ "message", "Social.FacebookMessageTitle".Get() },
			{ "data", Protobufs.ToBase64String(CreateAppRequestInviteData()) }
		});
	}

	/// <summary>
	/// Lets the player write a post for the wall.
	/// </summary>
	public void ShowWallPostComposer(Action success, Action<string> failed)
	{
		wallPostPopup.Load(this, scene => Singleton<FacebookPopup>.Instance.Open(success, failed));
	}

	/// <summary>
	/// Posts the story's action on the subject, asking for the publish permission first.
	/// </summary>
	public void PostGraphStory(GraphStoryDesc story, Desc subject)
	{
		if (!IsConnected || story == null || subject == null)
		{
			return;
		}
		if (!current.PermissionContains(PublishPermission))
		{
			current.ReauthorizeWithPublishPermissions(new[] { PublishPermission });
			return;
		}

		var fields = new Dictionary<string, string>();
		if (story.Parameters != null)
		{
			foreach (string parameter in story.Parameters)
			{
				fields[parameter] = subject.Name;
			}
		}
		Singleton<FacebookPost>.Instance.Post("me/" + GraphNamespace + ":" + story.ActionName, fields, null, null);
	}

	private static int SendRequest(string path)
	{
		int requestId = RestTools.CreateRequestId();
		if (ServerRequestEvent != null)
		{
			ServerRequestEvent(requestId, path);
		}
		return requestId;
	}

	private static void FireResponse(int requestId, bool success)
	{
		if (ServerResponseEvent != null)
		{
			ServerResponseEvent(requestId, success);
		}
	}
}
