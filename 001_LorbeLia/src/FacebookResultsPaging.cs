/// <summary>
/// Links to the neighbouring pages of a Graph API result; empty on the last page.
/// </summary>
public class FacebookResultsPaging
{
	public string previous;

	public string next;
}
