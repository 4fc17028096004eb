/// <summary>
/// A Twitter user as the REST API returns it; the field names are the JSON keys.
/// </summary>
public class TwitterUser
{
	public string id_str;

	public string screen_name;

	public string profile_image_url;
}
