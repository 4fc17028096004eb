using UnityEngine;

/// <summary>
/// One person as the game knows them: the game server's player (MegaUser) joined with their
/// account on every social network. A network id comes from that network's account when there is
/// one, else from the ids the game server lists for the player.
/// </summary>
public class User
{
	public IGameUser MegaUser { get; set; }

	public SocialUser FacebookUser { get; set; }

	public SocialUser GameCenterUser { get; set; }

	public SocialUser TwitterUser { get; set; }

	public SocialUser GoogleUser { get; set; }

	public SocialUser AmazonUser { get; set; }

	public SocialUser WindowsUser { get; set; }

	public int Age { get; set; }

	public string Gender { get; set; }

	public bool IsMe
	{
		get { return MegaUser != null && MegaUser.IsMe; }
	}

	public string PlayerId
	{
		get { return MegaUser != null ? MegaUser.Id : null; }
	}

	public string FacebookId
	{
		get { return FacebookUser != null ? FacebookUser.Id : MegaUser != null ? MegaUser.FacebookId : null; }
	}

	public string GameCenterId
	{
		get { return GameCenterUser != null ? GameCenterUser.Id : MegaUser != null ? MegaUser.GameCenterId : null; }
	}

	public string TwitterId
	{
		get { return TwitterUser != null ? TwitterUser.Id : MegaUser != null ? MegaUser.TwitterId : null; }
	}

	public string GoogleId
	{
		get { return GoogleUser != null ? GoogleUser.Id : MegaUser != null ? MegaUser.GoogleId : null; }
	}

	public string AmazonId
	{
		get { return AmazonUser != null ? AmazonUser.Id : MegaUser != null ? MegaUser.AmazonId : null; }
	}

	public string WindowsId
	{
		get { return WindowsUser != null ? WindowsUser.Id : MegaUser != null ? MegaUser.WindowsId : null; }
	}

	public Texture2D FacebookPicture
	{
		get { return FacebookUser != null ? FacebookUser.Picture : null; }
	}

	public Texture2D GameCenterPicture
	{
		get { return GameCenterUser != null ? GameCenterUser.Picture : null; }
	}

	public Texture2D TwitterPicture
	{
		get { return TwitterUser != null ? TwitterUser.Picture : null; }
	}

	public Texture2D GooglePicture
	{
		get { return GoogleUser != null ? GoogleUser.Picture : null; }
	}

	public Texture2D AmazonPicture
	{
		get { return AmazonUser != null ? AmazonUser.Picture : null; }
	}

	public Texture2D WindowsPicture
	{
		get { return WindowsUser != null ? WindowsUser.Picture : null; }
	}

	/// <summary>
	/// The first picture found, Facebook first.
	/// </summary>
	public Texture2D Picture
	{
		get { return FacebookPicture ?? GameCenterPicture ?? GooglePicture ?? TwitterPicture ?? WindowsPicture ?? AmazonPicture; }
	}

	/// <summary>
	/// The first name found, Facebook first; null when no network has named the user.
	/// </summary>
	public string NameLoc
	{
		get
		{
			SocialUser[] accounts = { FacebookUser, GameCenterUser, GoogleUser, TwitterUser, WindowsUser, AmazonUser };
			foreach (SocialUser account in accounts)
			{
				if (account != null && !string.IsNullOrEmpty(account.Name))
				{
					return account.Name;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// True when any given, non-empty id is this user's id on that network.
	/// </summary>
	public bool MatchesIdIn(string playerId, string facebookId, string twitterId, string gameCenterId, string googleId, string amazonId)
	{
		return Matches(playerId, PlayerId) || Matches(facebookId, FacebookId) || Matches(twitterId, TwitterId)
			|| Matches(gameCenterId, GameCenterId) || Matches(googleId, GoogleId) || Matches(amazonId, AmazonId);
	}

	private static bool Matches(string id, string myId)
	{
		return !string.IsNullOrEmpty(id) && id == myId;
	}

	/// <summary>
	/// Challenges are addressed by Facebook or Game Center id, and one user is challenged once.
	/// </summary>
	public bool CanBeChallenged()
	{
		if (IsMe || (string.IsNullOrEmpty(FacebookId) && string.IsNullOrEmpty(GameCenterId)))
		{
			return false;
		}
		return !Singleton<MultiplayerService>.HasInstance() || !Singleton<MultiplayerService>.Instance.Initialized
			|| !Singleton<MultiplayerService>.Instance.IsUserChallenged(this);
	}

	public override string ToString()
	{
		return "{Name=" + NameLoc + ", PlayerId=" + PlayerId + ", FacebookId=" + FacebookId + ", GameCenterId=" + GameCenterId +
			", TwitterId=" + TwitterId + ", GoogleId=" + GoogleId + ", AmazonId=" + AmazonId + ", WindowsId=" + WindowsId + "}";
	}
}
