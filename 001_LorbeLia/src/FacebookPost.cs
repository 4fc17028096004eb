using System;
using System.Collections.Generic;

/// <summary>
/// Posts to the Graph API for the logged-in player: wall posts and stories.
/// </summary>
public class FacebookPost : Singleton<FacebookPost>
{
	public void PostToWall(string message, Action success, Action<string> failed)
	{
		Analytics.LogEvent("FacebookWallPost");
		Post("me/feed", new Dictionary<string, string> { { "message", message } }, success, failed);
	}

	/// <summary>
	/// Sends the fields to the Graph path; without an access token it fails at once.
	/// </summary>
	public void Post(string path, Dictionary<string, string> fields, Action success, Action<string> failed)
	{
		if (string.IsNullOrEmpty(FacebookService.AccessToken))
		{
			Log.Warn("Facebook", ErrorCode.FacebookAccessTokenMissing, "No access token.", null, null);
			if (failed != null)
			{
				failed(ErrorCode.FacebookAccessTokenMissing.ToString());
			}
			return;
		}

		StartCoroutine(RestTools.Post<object>(FacebookThatWorks.FB_GRAPH_URL, path + "?access_token=" + FacebookService.AccessToken, fields,
			(error, response) =>
			{
				if (error == null)
				{
					if (success != null)
					{
						success();
					}
				}
				else if (failed != null)
				{
					failed(error);
				}
			}));
	}
}
