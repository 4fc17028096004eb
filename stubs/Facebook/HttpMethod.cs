// Stand-in for the Facebook SDK for Unity's Graph API request method.
namespace Facebook
{
	public enum HttpMethod
	{
		GET
	}
}
