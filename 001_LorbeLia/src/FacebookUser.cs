using System.Collections.Generic;

/// <summary>
/// A user as the Graph API returns it; the field names are the JSON keys.
/// </summary>
public class FacebookUser
{
	public string id;

	public string name;

	public string birthday;

	public string gender;

	public PictureField picture;

	public string PictureUrl
	{
		get { return picture != null && picture.data != null ? picture.data.url : null; }
	}

	public class PictureField
	{
		public PictureData data;
	}

	public class PictureData
	{
		public string url;
	}
}
