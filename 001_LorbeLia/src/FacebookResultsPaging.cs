/// <summary>
/// The links to the neighbouring pages of a Graph API result.
/// </summary>
public class FacebookResultsPaging
{
}
