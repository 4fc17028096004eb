using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Prime31;
using LorbeLia;

/// <summary>
/// Twitter service.
/// </summary>
public class TwitterService : SocialShareService<TwitterService>
{
	/// <summary>
	/// The consumer key.
	/// </summary>
	public const string ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
	/// <summary>
	/// The consumer secret.
	/// </summary>
	public const string ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
	/// <summary>
	/// The current twitter implementation.
	/// </summary>
	private ITwitter current;

	private readonly Dictionary<string, SocialUser> users = new Dictionary<string, SocialUser> ();
	
	/// <summary>
	/// Friend updated event.
	/// </summary>
	public static event Action<SocialUser> FriendUpdated;
	/// <summary>
	/// Friends updated event.
	/// </summary>
	public static event Action<Dictionary<string, SocialUser>> FriendsUpdatedEvent;
	
	/// <summary>
	/// Gets the users.
	/// </summary>
	/// <value>The users.</value>
	public Dictionary<string, SocialUser> Users
	{
		get
		{
			return users;
		}
	}

	/// <summary>
	/// Adds the friends updated.
	/// </summary>
	/// <param name="updated">Updated.</param>
	public void AddFriendsUpdated(Action<Dictionary<string, SocialUser>> updated)
	{
		FriendsUpdatedEvent += updated;

		//If we already have friends, we invoke immediately so the caller receives already
		//loaded friends. Good for views opened later
		if(users != null && users.Count > 0)
		{
			if(updated != null)
				updated(users);
		}
	}

	/// <summary>
	/// Begin this instance and initialize our Twitter impl. based on platform.
	/// </summary>
#pragma warning disable
	protected override void Begin()
	{
#if UNITY_EDITOR
		current = new EditorTwitter();
#elif UNITY_IOS
		current = new IosTwitter();
#else
		current = new AndroidTwitter();
#endif
		
		current.Initialize();
	}
#pragma warning restore

	/// <summary>
	/// Gets the name of the social network.
	/// </summary>
	/// <value>The name of the social network.</value>
	public override string SocialNetworkName
	{
		get
		{
			return "Twitter";
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is connected.
	/// </summary>
	/// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
	public override bool IsConnected
	{
		get{
			return current != null && current.IsConnected;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance has connected.
	/// </summary>
	/// <remarks>This stores this in progress!</remarks>
	/// <value><c>true</c> if this instance has connected; otherwise, <c>false</c>.</value>
	public override bool HasConnected
	{
		get
		{
			return Singleton<GameProgress>.Instance.TwitterConnected;
		}
		set
		{
			Singleton<GameProgress>.Instance.TwitterConnected = value;
		}
	}

	public override long ShareRewardReceivedTime
	{
		get
		{
			return Singleton<GameProgress>.Instance.TwitterShareRewardGainedTime;
		}
		set
		{
			Singleton<GameProgress>.Instance.TwitterShareRewardGainedTime = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance can invite friends.
	/// </summary>
	/// <value><c>true</c> if this instance can invite friends; otherwise, <c>false</c>.</value>
	public override bool CanInviteFriends
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is available.
	/// </summary>
	/// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
	public bool IsAvailable
	{
		get{
			return current != null && current.IsAvailable;
		}
	}
	
	/// <summary>
	/// Ons the log in succeeded.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	/// <param name="screenName">Screen name.</param>
	public void OnLoginSucceeded(string userId, string screenName, Action onConnected)
	{
		HasConnected = true;

		Analytics.LogEvent("TwitterConnected");

		LoadData(userId, screenName);
		
		FireStateChanged(SocialServiceState.Connected);

		if(onConnected != null) onConnected();
	}

	private void LoadData(string userId, string screenName)
	{
		LoadMeFromTwitter(userId, screenName);
		LoadFriends (screenName, -1, 100, true, false, Success, null);
		FollowUser ("lorbelia", null, null);
	}

	private void Success (TwitterFriendList twitterFriendList)
	{
		var users = twitterFriendList.users;
		AddTwitterUsers(users);
	}

	/// <summary>
	/// Adds the twitter users.
	/// </summary>
	/// <param name="userList">User list.</param>
	public void AddTwitterUsers(List<TwitterUser> userList)
	{
		for(int i = 0; i < userList.Count; i++)
		{
			TwitterUser user = userList[i];
			AddUser(user);
		}
		
		//Friends have been updated!
		if(FriendsUpdatedEvent != null) FriendsUpdatedEvent(Users);
	}
	
	/// <summary>
	/// Adds an user to our users list.
	/// </summary>
	/// <param name="user">User.</param>
	private void AddUser(TwitterUser user)
	{
		users[user.id_str] = SocialUser.Create(user);
	}

	public class CursoredCollection
	{
		/// <summary>
		/// The previous cursor.
		/// </summary>
		public int previous_cursor = 0;
		/// <summary>
		/// The previous cursor string.
		/// </summary>
		public string previous_cursor_str;
		/// <summary>
		/// The next cursor.
		/// </summary>
		public int next_cursor = 0;
		/// <summary>
		/// The next cursor string.
		/// </summary>
		public string next_cursor_str;
	}

	public class TwitterFriendList : CursoredCollection
	{
		public List<TwitterUser> users;
	}

	/// <summary>
	/// Loads the friends.
	/// </summary>
	/// <param name="count">The count.</param>
	/// <param name="skipStatus">Short as possible response, or include statuses when loading.</param>
	private void LoadFriends(string screenName, int cursor = -1, int count = 100, bool skipStatus = true, bool includeUserEntities = false, Action<TwitterFriendList> success = null, Action<string> failed = null)
	{
		if(current != null && current.IsConnected)
		{
			current.PostRequest("1.1/friends/list",
			                    
			                    new Dictionary<string, string>()
			                    {{ "screen_name", screenName },
			                        { "count", string.Format ("{0}", count) },
			                        //infinite scrolling 
			                        { "cursor", string.Format ("{0}", cursor) },
			                        { "skip_status", skipStatus ? "true" : "false" },
			                        { "include_user_entities", includeUserEntities ? "true" : "false" }
			                    },
			                    
			                    obj =>
			                    {       
										Loaded<TwitterFriendList, IDictionary<string, object>>(obj, success, failed);
			                    },
			                    
			                    	failed
			                   	);
		}
	}


	/// <summary>
	/// Loads an relative url.
	/// </summary>
	/// <param name="screenName">Screen name.</param>
	/// <param name="includeEntities">Include entities.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void LoadUser(string screenName, bool includeEntities = false, Action<TwitterUser> success = null, Action<string> failed = null)
	{
		if(current != null && current.IsConnected)
		{
			current.GetRequest("1.1/users/show",
			                    
			                    new Dictionary<string, string>()
			                    {
			                        { "screen_name", screenName },
			                        { "include_entities", includeEntities.ToString().ToLower() }
			                    },
			                    
			                    obj =>
			                    {       
										Loaded<TwitterUser, IDictionary<string, object>>(obj, success, failed);
			                    },
			                    
			                    	failed
			                   	);
		}
		else
		{
			Log.Error("Twitter", ErrorCode.TwitterRequestFailed, "You need to log in", Singleton<TwitterService>.Instance);
		}
	}

	/// <summary>
	/// Loaded the specified obj and requestCallback.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public static void Loaded<TClass, TObjAsClass>(object obj, Action<TClass> success, Action<string> failed) where TObjAsClass : class
	{
		if(obj != null)
		{
			TObjAsClass asClass = obj as TObjAsClass;
			string serialized = JsonConvert.SerializeObject(asClass);
			TClass deserialized = JsonConvert.DeserializeObject<TClass>(serialized);

			if(success != null)
				success(deserialized);
		}
		else
		{
			if(failed != null)
				failed ("Object is null");
		}
	}

	private void FollowUser(string screenName, Action<object> success = null, Action<string> failed = null)
	{
		if(current != null && current.IsConnected)
		{
			current.PostRequest("1.1/friendships/create",
			                    
			                    new Dictionary<string, string>()
			                    {{ "screen_name", screenName },
			                        { "follow", "true"}
			                    },
			                    
			                    success, failed
			                  );
		}
		else
		{
			Log.Error("Twitter", ErrorCode.TwitterRequestFailed, "You need to log in", Singleton<TwitterService>.Instance);
		}
	}

	/// <summary>
	/// Raises the log in failed event.
	/// </summary>
	/// <param name="error">Error.</param>
	public void OnLoginFailed(P31Error error, Action onConnectFail)
	{
		Analytics.LogEvent("TwitterLoginFailed", "Error", error.ToString());

		FireStateChanged(SocialServiceState.ConnectionFailed);

		if(onConnectFail != null) onConnectFail();
	}

	/// <summary>
	/// Loads our Me from twitter.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="screenName">Screen name.</param>
	private void LoadMeFromTwitter(string id, string screenName)
	{
		if (!string.IsNullOrEmpty (id))
		{
			Singleton<GameProgress>.Instance.TwitterId = id;
		}
		
		if (!string.IsNullOrEmpty (screenName))
		{
			Singleton<GameProgress>.Instance.TwitterName = screenName;
		}

		Me = SocialUser.Create (id, screenName);
		FireMeUpdated(Me);


		//We preload our user so we get the profile image url
		LoadUser(screenName, false, MeLoaded, MeFailedToLoad);
	}

	private void MeFailedToLoad (string error)
	{
	}

	private void MeLoaded(TwitterUser twitterUser)
	{
		if (twitterUser != null)
		{
			if (Me == null) Me = SocialUser.Create (twitterUser);
			else
			{
				Me.Id = twitterUser.id_str;
				Me.Name = twitterUser.screen_name;
				Me.PictureURL = twitterUser.profile_image_url;
			}
			FireMeUpdated(Me);
		}
	}

	/// <summary>
	/// Logout.
	/// </summary>
	protected override void Logout()
	{
		if(current == null)
		{
			Log.ErrorNullRef("Twitter", "current");
			return;
		}
		
		current.Logout();
	}
	
	/// <summary>
	/// Login the specified success and failed.
	/// </summary>
	protected override void Login(Action onConnected = null, Action onConnectFail = null)
	{
		if(current == null)
		{
			Log.ErrorNullRef("Twitter", "current");
			return;
		}
		
		current.Login(onConnected, onConnectFail);
	}
	
	/// <summary>
	/// Shows the tweet composer.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void ShowTweetComposer(string message, Action<object> success, Action<string> failed)
	{
		if(current == null)
		{
			Log.ErrorNullRef("Twitter", "current");
			return;
		}

		if(!current.IsConnected)
		{
			this.Login(null, null);
		}
		else
		{
			current.ShowTweetComposer(message, success, failed);
		}
	}
	
	/// <summary>
	/// Posts to the Twitter feed.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void PostToFeed(string message, Action<object> success, Action<string> failed)
	{
		if(current == null)
		{
			Log.ErrorNullRef("Twitter", "current");
			return;
		}

		var parameters = new Dictionary<string, string>(){{"status", message }};

		Log.Info ("Twitter", "PostToFeed /1.1/statuses/update (" + message + ")");
		current.PostRequest("/1.1/statuses/update", parameters, success, failed);
	}
}
