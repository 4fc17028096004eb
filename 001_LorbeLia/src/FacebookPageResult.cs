using System.Collections.Generic;

/// <summary>
/// The Graph API's answer to whether the player likes a page: the liked pages found, none when
/// the page is not liked.
/// </summary>
public class FacebookPageResult
{
	public List<FacebookUser> data;

	public FacebookResultsPaging paging;
}
