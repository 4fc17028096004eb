/*
 * Reads the user's profile, page like, app requests and friend lists from the Facebook Graph API.
 * Each public call first checks the access token; without one it logs a warning and calls the
 * handler with the error code name and a default result. Otherwise it builds a path with the token
 * and requested fields and sends it either through the official SDK or through a REST GET
 * coroutine against FB_GRAPH_URL, chosen by UseOfficialPlugin. The handler gets an error string
 * and the parsed result.
 */
using Facebook;
using UnityEngine;

public class FacebookThatWorks : Singleton<FacebookThatWorks>
{   
    public const string FB_GRAPH_URL = "https://graph.facebook.com/v2.2/";

    /// <summary>
    /// Requested as picture.width(40).height(40) for every user picture.
    /// </summary>
    static private readonly Vector2 pictureSize = new Vector2(40, 40);

    public void GetMe(System.Action<string, FacebookUser> completionHandler)
    {
        if (HasNoAccessToken(completionHandler))
        {
            return;
        }

        string path = "me?access_token=" + FacebookService.AccessToken + "&fields=id,installed,name,first_name,picture.width(" + pictureSize.x + ").height(" + pictureSize.y + "),birthday,gender";
        CallFacebookAPI(path, completionHandler);
    }

    private void CallFacebookAPI<TResponseType>(string path, System.Action<string, TResponseType> completionHandler)
    {
        if (Singleton<FacebookService>.Instance.Current.UseOfficialPlugin)
        {
            // The SDK result is parsed into the handler's type in HandleFacebookResponse.
            FB.API(path, HttpMethod.GET, result => HandleFacebookResponse(result, completionHandler));
        }
        else
        {
            // Runs as a coroutine on this component, so it stops if this object is deactivated or
            // destroyed.
            StartCoroutine(RestTools.Get(FB_GRAPH_URL, path, completionHandler));
        }
    }
    private static bool HasNoAccessToken<TResponseType>(System.Action<string, TResponseType> completionHandler)
    {
        if (!string.IsNullOrEmpty(FacebookService.AccessToken))
        {
            return false;
        }

        Log.Warn("Facebook", ErrorCode.FacebookAccessTokenMissing, "No access token.", null, null);
        if (completionHandler != null)
        {
            // The error passed is the enum member's name.
            completionHandler(ErrorCode.FacebookAccessTokenMissing.ToString(), default(TResponseType));
        }
        return true;
    }

    private static void HandleFacebookResponse<TResponseType>(FBResult result, System.Action<string, TResponseType> completionHandler)
    {   
        if (completionHandler == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(result.Error))
        {
            // The JSON is parsed only when there is no error. On an error, or a response that does
            // not parse, the handler gets a default result.
            var data = RestTools.JsonToObject<TResponseType>(result.Text);
            // On success the error passed is the SDK's null or empty error, so handlers must treat
            // an empty error as success.
            completionHandler(data == null ? "Invalid data in response" : result.Error, data);
        }
        else
        {
            completionHandler(result.Error, default(TResponseType));
        }
    }

    public void GetMeLikesPage(string appId, System.Action<string, FacebookPageResult> completionHandler)
    {
        if (HasNoAccessToken(completionHandler))
        {
            return;
        }

        string path = "me/likes/" + appId + "?access_token=" + FacebookService.AccessToken;
        CallFacebookAPI(path, completionHandler);
    }

    public void GetAppRequests(System.Action<string, FacebookAppRequestResult> completionHandler)
    {
        if (HasNoAccessToken(completionHandler))
        {
            return;
        }

        string path = "me/apprequests?access_token=" + FacebookService.AccessToken + "&fields=id,from,to,data,created_time";
        CallFacebookAPI(path, (string err, FacebookAppRequestResult result) =>
                        {
                            if (result != null)
                            {
                                // App request data is parsed before the handler sees the result; a
                                // null result is passed on unchanged.
                                result.ParseData();
                            }
                            completionHandler(err, result);
                        });
    }

    public void GetFriends(System.Action<string, FacebookUsersResult> completionHandler)
    {
        if (HasNoAccessToken(completionHandler))
        {
            return;
        }

        string path = "me/friends?access_token=" + FacebookService.AccessToken + "&fields=id,installed,name,first_name,picture.width(" + pictureSize.x + ").height(" + pictureSize.y + ")";
        CallFacebookAPI(path, completionHandler);
    }

    public void GetTaggableFriends(System.Action<string, FacebookUsersResult> completionHandler)
    {
        if (HasNoAccessToken(completionHandler))
        {
            return;
        }

        string path = "me/taggable_friends?access_token=" + FacebookService.AccessToken + "&fields=id,name,first_name,picture.width(" + pictureSize.x + ").height(" + pictureSize.y + ")";
        CallFacebookAPI(path, completionHandler);
    }

    public void GetInvitableFriends(System.Action<string, FacebookUsersResult> completionHandler)
    {
        if (HasNoAccessToken(completionHandler))
        {
            return;
        }

        string path = "me/invitable_friends?access_token=" + FacebookService.AccessToken + "&fields=id,name,first_name,picture.width(" + pictureSize.x + ").height(" + pictureSize.y + ")";
        CallFacebookAPI(path, completionHandler);
    }
}
