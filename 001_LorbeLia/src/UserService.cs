/*
 * Merges the local player and friends from several social platforms into shared User objects, kept
 * in one list plus a dictionary per platform id. Initialization subscribes to each platform
 * service. Friend-list callbacks upsert every friend, sort by NameLoc and raise UsersUpdated.
 * Single-friend callbacks upsert and raise UserUpdated. "Me" callbacks fill a field of the one Me
 * user and raise MeUpdated through UpdateMe. Pictures load in coroutines whose completion calls
 * UpdateUser or UpdateMe, so UserUpdated fires again when loading ends. Listeners register through
 * static Add methods that replay current state once IsInitialized holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Service to handle anything to do with the current user.
/// </summary>
public class UserService : ServiceSingleton<UserService>
{
	/// <summary>
	/// Raised when a user is updated.
	/// </summary>
	public static event Action<User> UserUpdated;

	/// <summary>
	/// Raised when the user list is updated.
	/// </summary>
	public static event Action<List<User>> UsersUpdated;
	
	/// <summary>
	/// List of other users.
	/// </summary>
	private readonly List<User> users = new List<User>();

	//===============FIND USERS===================//
	
	private readonly Dictionary<string, User> facebookUsers = new Dictionary<string, User>();
	/// <summary>
	/// Each dictionary maps a platform id to the merged User. One User can appear in several
	/// dictionaries as well as in users.
	/// </summary>
	private readonly Dictionary<string, User> gameCenterUsers = new Dictionary<string, User>();
	private readonly Dictionary<string, User> twitterUsers = new Dictionary<string, User>();
	private readonly Dictionary<string, User> googleUsers = new Dictionary<string, User>();
	private readonly Dictionary<string, User> amazonUsers = new Dictionary<string, User>();
	private readonly Dictionary<string, User> windowsUsers = new Dictionary<string, User>();

	public List<User> Users
	{
		get
		{
			return users;
		}
	}

	//===============ME USER===================//

	public User Me
	{
		// A single User object that every "me" callback mutates in place and republishes.
		get;
		private set;
	}

	/// <summary>
	/// Initializes another awake function.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// Creating Me here gives the "me" handlers an object to write their fields into.
		if(Me == null)
		{
			Me = new User();
		}
	}

	/// <summary>
	/// Initialize the service.
	/// </summary>
	protected override void InitializeService()
	{ 
		BrimedorUserService.Instance.AddMeUpdatedEvent(OnBrimedorMeUpdated);

		FacebookService.FriendUpdated += OnFacebookFriendUpdated;
		FacebookService.Instance.AddFriendsUpdated(OnFacebookFriendsUpdated);
		FacebookService.Instance.AddMeUpdatedEvent(OnFacebookMeUpdated);

		TwitterService.FriendUpdated += OnTwitterFriendUpdated;
		TwitterService.Instance.AddFriendsUpdated(OnTwitterFriendsUpdated);
		TwitterService.Instance.AddMeUpdatedEvent(OnTwitterMeUpdated);
		
		GameCenterService.FriendUpdated += OnGameCenterFriendUpdated;
		GameCenterService.Instance.AddFriendsUpdated(OnGameCenterFriendsUpdated);
		GameCenterService.Instance.AddMeUpdatedEvent(OnGameCenterMeUpdated);

		GooglePlayGameService.FriendUpdated += OnGoogleFriendUpdated;
		GooglePlayGameService.Instance.AddFriendsUpdated(OnGoogleFriendsUpdated);
		GooglePlayGameService.Instance.AddMeUpdatedEvent(OnGoogleMeUpdated);

		WindowsService.Instance.AddMeUpdatedEvent(OnWindowsMeUpdated);
	}

	/// <summary>
	/// Loads a picture of the user.
	/// </summary>
	/// <param name="user">User.</param>
	/// <param name="social">SocialUser.</param>
	/// <param name="completedAction">Called with the user when loading is done.</param>
	public IEnumerator LoadPicture(User user, SocialUser social, Action<User> completedAction)
	{
		// A download happens only when the entry has a URL but no picture yet, so repeated updates
		// do not fetch again. In every other case, including a null social entry or a failed
		// request, completedAction still runs with the user.
		if(social != null && social.Picture == null && !string.IsNullOrEmpty(social.PictureURL))
		{
			WWW www = new WWW(social.PictureURL);
			// Yielding the WWW suspends the coroutine until the request finishes. It is then
			// disposed to release its resources.
			www.threadPriority = ThreadPriority.Low;
			yield return www;

			if(!string.IsNullOrEmpty(www.error))
			{
			}
			else
			{
				if(www.texture != null)
				{
					social.Picture = www.texture;
				}

			}

		
			www.Dispose();
			www = null;
		}

		if(completedAction != null)
		{
			completedAction(user);
		}
	}

	public User FindUserByMegaId(string id)
	{
		// Scans the list linearly and returns the first user whose MegaUser id matches, or null if
		// there is none.
		return users.FindFirstOrDefault(user => user.MegaUser != null && user.MegaUser.Id == id);
	}

	private void OnBrimedorMeUpdated(LocalGameUser gameUser)
	{
		// Assigning MegaUser is what lets IsInitialized become true, once its Id is non-empty.
		Me.MegaUser = gameUser;
		UpdateMe(Me);
	}
	
	//===============GAME CENTER===================//
	
	public User FindUserByGcId(string gcId)
	{
		User user;
		if(gameCenterUsers.TryGetValue(gcId, out user))
		{
			return user;
		}
		
		return null;
	}
	
	/// <summary>
	/// The batch path upserts each friend silently, sorts once, and then raises a single
	/// UsersUpdated for the whole list.
	/// </summary>
	private void OnGameCenterFriendsUpdated(Dictionary<string, SocialUser> socialUsers)
	{
		foreach(var socialUser in socialUsers.Values)
		{
			UpdateGameCenterPlayer(socialUser);
		}
		
		Sort();
		
		if(UsersUpdated != null)
		{
			UsersUpdated(Users);
		}
	}

	/// <summary>
	/// Reuses the User already indexed under this id or creates and indexes a new one. It replaces
	/// the social data, starts a picture load whose callback is UpdateUser, and appends the user to
	/// the list only once.
	/// </summary>
	private User UpdateGameCenterPlayer(SocialUser socialUser)
	{
		var user = FindUserByGcId(socialUser.Id);
		if(user == null)
		{
			user = new User();
			gameCenterUsers.Add(socialUser.Id, user);
		}
		user.GameCenterUser = socialUser;
		StartCoroutine(LoadPicture(user, user.GameCenterUser, UpdateUser));

		if(!users.Contains(user))
		{
			Users.Add(user);
		}

		return user;
	}
	
	private void OnGameCenterFriendUpdated(SocialUser socialUser)
	{
		var user = UpdateGameCenterPlayer(socialUser);
		if(UserUpdated != null)
		{
			UserUpdated(user);
		}
		
	}
	
	private void OnGameCenterMeUpdated(SocialUser socialUser)
	{
		// The platform field is published at once through UpdateMe, then published again after the
		// picture coroutine finishes.
		Me.GameCenterUser = socialUser;
		UpdateMe(Me);
		StartCoroutine(LoadPicture(Me, Me.GameCenterUser, UpdateMe));
	}

	//===============FACEBOOK===================//
	
	public User FindUserByFbId(string id)
	{
		User user;
		if(facebookUsers.TryGetValue(id, out user))
		{
			return user;
		}
		
		return null;
	}
	
	private void OnFacebookFriendsUpdated(Dictionary<string, SocialUser> socialUsers)
	{
		foreach(var socialUser in socialUsers.Values)
		{
			UpdateFacebookFriend(socialUser);
		}

		Sort();
		
		if(UsersUpdated != null)
		{
			UsersUpdated(Users);
		}
	}

	private User UpdateFacebookFriend(SocialUser socialUser)
	{
		var user = FindUserByFbId(socialUser.Id);
		if(user == null)
		{
			user = new User();
			facebookUsers.Add(socialUser.Id, user);
		}
		user.FacebookUser = socialUser;
		StartCoroutine(LoadPicture(user, user.FacebookUser, UpdateUser));

		if(!users.Contains(user))
		{
			Users.Add(user);
		}

		return user;
	}

	private void OnFacebookFriendUpdated(SocialUser socialUser)
	{
		var user = UpdateFacebookFriend(socialUser);
		if(UserUpdated != null)
		{
			UserUpdated(user);
		}
		
	}
	
	private void OnFacebookMeUpdated(SocialUser socialUser)
	{
		Me.FacebookUser = socialUser;
		UpdateMe(Me);
		StartCoroutine(LoadPicture(Me, Me.FacebookUser, UpdateMe));
	}
	
	//===============GOOGLE===================//
	
	public User FindUserByGoogleId(string id)
	{
		User user;
		if(googleUsers.TryGetValue(id, out user))
		{
			return user;
		}
		
		return null;
	}
	
	private void OnGoogleFriendsUpdated(Dictionary<string, SocialUser> socialUsers)
	{
		foreach(var socialUser in socialUsers.Values)
		{
			UpdateGoogleFriend(socialUser);
		}
		
		Sort();
		
		if(UsersUpdated != null)
		{
			UsersUpdated(Users);
		}
	}
	
	private User UpdateGoogleFriend(SocialUser socialUser)
	{
		var user = FindUserByGoogleId(socialUser.Id);
		if(user == null)
		{
			user = new User();
			googleUsers.Add(socialUser.Id, user);
		}
		user.GoogleUser = socialUser;
		StartCoroutine(LoadPicture(user, user.GoogleUser, UpdateUser));
		
		if(!users.Contains(user))
		{
			Users.Add(user);
		}
		
		return user;
	}
	
	private void OnGoogleFriendUpdated(SocialUser socialUser)
	{
		var user = UpdateGoogleFriend(socialUser);
		if(UserUpdated != null)
		{
			UserUpdated(user);
		}
	}
	
	private void OnGoogleMeUpdated(SocialUser socialUser)
	{
		Me.GoogleUser = socialUser;
		UpdateMe(Me);
		StartCoroutine(LoadPicture(Me, Me.GoogleUser, UpdateMe));
	}

	//===============AMAZON===================//
	
	public User FindUserByAmazonId(string id)
	{
		User user;
		if(amazonUsers.TryGetValue(id, out user))
		{
			return user;
		}
		
		return null;
	}
	
	private void OnAmazonMeUpdated(SocialUser socialUser)
	{
		var user = FindUserByAmazonId(socialUser.Id);
		if(user == null)
		{
			user = new User();
			amazonUsers.Add(socialUser.Id, user);
		}
		// Me receives the Amazon entry and is published the same way as the other platforms.
		Me.AmazonUser = socialUser;
		UpdateMe(Me);
		StartCoroutine(LoadPicture(Me, Me.AmazonUser, UpdateMe));
	}

	//===============TWITTER===================//
	
	private void OnTwitterFriendsUpdated(Dictionary<string, SocialUser> socialUsers)
	{
		foreach(var socialUser in socialUsers.Values)
		{
			UpdateTwitterFriend(socialUser);
		}

		Sort();
		
		if(UsersUpdated != null)
		{
			UsersUpdated(Users);
		}
	}
	
	private User UpdateTwitterFriend(SocialUser socialUser)
	{
		var user = FindUserByTwitterId(socialUser.Id);
		if(user == null)
		{
			user = new User();
			twitterUsers.Add(socialUser.Id, user);
		}
		user.TwitterUser = socialUser;
		StartCoroutine(LoadPicture(user, user.TwitterUser, UpdateUser));

		if(!users.Contains(user))
		{
			Users.Add(user);
		}
		
		return user;
	}
	
	private void OnTwitterFriendUpdated(SocialUser socialUser)
	{
		var user = UpdateTwitterFriend(socialUser);
		if(UserUpdated != null)
		{
			UserUpdated(user);
		}
	}
	
	private void OnTwitterMeUpdated(SocialUser twitterUser)
	{
		Me.TwitterUser = twitterUser;
		UpdateMe(Me);
		StartCoroutine(LoadPicture(Me, Me.TwitterUser, UpdateMe));
	}

	/// <summary>
	/// Find the user based on their Twitter id.
	/// </summary>
	/// <returns>The user, or null if none is known.</returns>
	/// <param name="twitterId">Twitter identifier.</param>
	public User FindUserByTwitterId(string twitterId)
	{
		User user;
		if(twitterUsers.TryGetValue(twitterId, out user))
		{
			return user;
		}
		
		return null;
	}

	//===============WINDOWS===================//

	private void OnWindowsMeUpdated(SocialUser windowsUser)
	{
		Me.WindowsUser = windowsUser;
		UpdateMe(Me);
	}

	//===============MISC===================//

	/// <summary>
	/// Updates the current user and raises MeUpdated.
	/// </summary>
	private void UpdateMe(User user)
	{
		UpdateUser(user);
		if (MeUpdated != null)
		{
			MeUpdated(user);
		}
	}

	/// <summary>
	/// Adds the user to the list if absent, then indexes it under every id it currently has. This
	/// makes ids learned later searchable, with AddOrUpdate overwriting any existing key. It ends
	/// by raising UserUpdated.
	/// </summary>
	public void UpdateUser(User user)
	{
		if(!users.Contains(user))
		{
			Users.Add(user);
		}

		if(user.FacebookId != null)
		{
			facebookUsers.AddOrUpdate(user.FacebookId, user);
		}
		if(user.GameCenterId != null)
		{
			gameCenterUsers.AddOrUpdate(user.GameCenterId, user);
		}
		if(user.GoogleId != null)
		{
			googleUsers.AddOrUpdate(user.GoogleId, user);
		}
		if(user.AmazonId != null)
		{
			amazonUsers.AddOrUpdate(user.AmazonId, user);
		}
		if(user.TwitterId != null)
		{
			twitterUsers.AddOrUpdate(user.TwitterId, user);
		}
		if(user.WindowsUser != null)
		{
			windowsUsers.AddOrUpdate(user.WindowsId, user);
		}

		if(UserUpdated != null)
		{
			UserUpdated(user);
		}
	}

	/// <summary>
	/// Ids are tried in a fixed order: a player id equal to Me's, then Facebook, Twitter and Game
	/// Center. The first hit wins and empty ids are skipped. For example, with an unknown uuid, an
	/// unknown fbId and a known twitterId, the Twitter user is returned. Google, Amazon and Windows
	/// ids are not consulted.
	/// </summary>
	public User FindUserByIds(string uuid, string fbId, string twitterId, string gcId)
	{
		User user = null;
		if(!string.IsNullOrEmpty(uuid) && uuid == Me.PlayerId)
		{
			user = Me;
		}

		if(user == null && !string.IsNullOrEmpty(fbId))
		{
			user = FindUserByFbId(fbId);
		}

		if(user == null && !string.IsNullOrEmpty(twitterId))
		{
			user = FindUserByTwitterId(twitterId);
		}

		if(user == null && !string.IsNullOrEmpty(gcId))
		{
			user = FindUserByGcId(gcId);
		}

		return user;
	}
	
	public User FindUserByIds(ISocialIds socialIds)
	{
		return FindUserByIds(socialIds.PlayerId, socialIds.FacebookId, socialIds.TwitterId, socialIds.GameCenterId);
	}

	private void Sort()
	{
		// The ordinal comparison orders by character code, so "Zed" sorts before "amy". Sorting
		// happens only in the batch handlers; a friend added through a single update is appended
		// at the end.
		Users.Sort((user1, user2) => string.CompareOrdinal(user1.NameLoc, user2.NameLoc));
	}

	public override string ToString()
	{
		// Produces a brace-wrapped block with each user on its own line, indented two spaces.
		var debugString = new System.Text.StringBuilder();
		debugString.AppendLine("{");
		for (var i = 0; i < users.Count; i++)
		{
			var user = users[i];
			debugString.Append("  ").Append(user).AppendLine();
		}
		debugString.AppendLine("}");

		return debugString.ToString();
	}

	/// <summary>
	/// Raised when me is updated.
	/// </summary>
	public static event Action<User> MeUpdated;


	public static void AdMeUpdatedEvent(Action<User> meUpdated)
	{
		// Removing before adding keeps a handler from being registered twice. Once initialized,
		// the handler is called with Me right away, so late subscribers get current state.
		MeUpdated -= meUpdated;
		MeUpdated += meUpdated;
		if (IsInitialized && meUpdated != null)
		{
			meUpdated(Instance.Me);
		}
	}

	public static void AddUserUpdatedEvent(Action<User> onUserUpdated)
	{
		UserUpdated -= onUserUpdated;
		UserUpdated += onUserUpdated;
		// The replay passes only Me, not every known user.
		if (IsInitialized && onUserUpdated != null)
		{
			onUserUpdated(Instance.Me);
		}
	}

	public static void AddUsersUpdatedEvent(Action<List<User>> onUsersUpdated)
	{
		UsersUpdated -= onUsersUpdated;
		UsersUpdated += onUsersUpdated;
		// The list is replayed only when it is non-empty, so a new subscriber never receives an
		// empty list here.
		if (IsInitialized && Instance.Users != null && Instance.Users.Count > 0 && onUsersUpdated != null)
		{
			onUsersUpdated(Instance.Users);
		}
	}

	public static bool IsInitialized
	{
		get
		{
			// True only once the service exists and Me has a MegaUser with a non-empty id, which
			// is set through OnBrimedorMeUpdated.
			return HasInstance() && Instance.Me != null && Instance.Me.MegaUser != null && !string.IsNullOrEmpty(Instance.Me.MegaUser.Id);
		}
	}
}
