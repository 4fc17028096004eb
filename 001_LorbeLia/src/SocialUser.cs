using LorbeLia.Roaming;
using UnityEngine;

/// <summary>
/// A user of one social network: id, name and picture. The picture is downloaded from PictureURL
/// by UserService.
/// </summary>
public class SocialUser : IUser
{
	public string Id { get; set; }

	public string Name { get; set; }

	public string PictureURL { get; set; }

	public Texture2D Picture { get; set; }

	public static SocialUser Create(string id, string name)
	{
		return new SocialUser { Id = id, Name = name };
	}

	public static SocialUser Create(TwitterUser twitterUser)
	{
		return new SocialUser { Id = twitterUser.id_str, Name = twitterUser.screen_name, PictureURL = twitterUser.profile_image_url };
	}

	/// <summary>
	/// The Windows account has no id of its own; its first name serves as one.
	/// </summary>
	public static SocialUser Create(WindowsUser windowsUser)
	{
		return new SocialUser { Id = windowsUser.FirstName, Name = windowsUser.DisplayName };
	}

	public override string ToString()
	{
		return "{Id=" + Id + ", Name=" + Name + "}";
	}
}
