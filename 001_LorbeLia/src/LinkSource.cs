/// <summary>
/// Where a shared link to the game was posted.
/// </summary>
public enum LinkSource
{
	TwitterPost,
	SmsInvite
}
