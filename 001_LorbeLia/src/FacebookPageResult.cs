/// <summary>
/// The Graph API's answer to whether the player likes a page.
/// </summary>
public class FacebookPageResult
{
}
