using UnityEngine;

/// <summary>
/// A user's portrait on the campaign map, standing at the stage button of the user's last stage.
/// </summary>
public class MapUser : MonoBehaviour
{
	[SerializeField]
	private UserPicture picture;

	private User user;

	public User User
	{
		get { return user; }
		set
		{
			user = value;
			if (picture != null)
			{
				picture.User = value;
			}
		}
	}

	public StageButton StageButton { get; set; }
}
