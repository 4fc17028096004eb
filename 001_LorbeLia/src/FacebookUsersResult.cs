using System.Collections.Generic;

/// <summary>
/// One page of users from the Graph API.
/// </summary>
public class FacebookUsersResult
{
	public List<FacebookUser> data;
}
