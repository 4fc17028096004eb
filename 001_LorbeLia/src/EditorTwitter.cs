using UnityEngine;
using System.Collections.Generic;
using LorbeLia;

/// <summary>
/// Mocks the Twitter API for the unity editor.
/// </summary>
public class EditorTwitter : ITwitter
{
	/// <summary>
	/// Static toggles that push the mock into its failure paths; they are shared by every instance.
	/// </summary>
	public static bool DebugConnectWillFail = false;
	public static bool DebugRequestWillFail = false;

	/// <summary>
	/// The url desinit.
	/// </summary>
	private const string url = "https://api.twitter.com/";
	/// <summary>
	/// Availability, true by default.
	/// </summary>
	public static bool Available = true;
	/// <summary>
	/// The access token.
	/// </summary>
	public static string AccessToken = "YOUR_TWITTER_ACCESS_TOKEN";
	/// <summary>
	/// The access token secret.
	/// </summary>
	public static string AccessTokenSecret = "YOUR_TWITTER_ACCESS_TOKEN_SECRET";

	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="EditorTwitter"/> is connected.
	/// </summary>
	/// <value><c>true</c> if connected; otherwise, <c>false</c>.</value>
	public bool IsConnected {get;set;}
	
	/// <summary>
	/// Gets a value indicating whether this instance is available.
	/// </summary>
	/// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
	public bool IsAvailable
	{
		get
		{
			return EditorTwitter.Available;
		}
	}

	/// <summary>
	/// Initializes the <see cref="EditorTwitter"/> class. Sets Availability to false when the game starts.
	/// Default is true.
	/// </summary>
	public void Initialize()
	{
		// Because Available is static, IsAvailable stays false for every instance until something
		// sets it back to true.
		EditorTwitter.Available = false;
	}
	
	/// <summary>
	/// Login the specified success and failed.
	/// </summary>
	public void Login(System.Action success, System.Action failed)
	{
#pragma warning disable
		// Both outcomes complete synchronously, before Login returns.
		if(EditorTwitter.DebugConnectWillFail)
		{
			OnSessionFailedToOpen("DebugConnectWillFail", failed);
		}
		else
		{
			OnSessionOpened(new TwitterUser() { id_str = "brimedorid", screen_name = "lorbelia" }, success);
		}
#pragma warning restore
	}
	/// <summary>
	/// Ons the session failed to open.
	/// </summary>
	/// <param name="error">Error.</param>
	private void OnSessionFailedToOpen(string error, System.Action connectFailAction)
	{
		// The service's OnLoginFailed fires the ConnectionFailed state and then the caller's fail
		// callback.
		IsConnected = false; 
		Log.Error("Twitter",ErrorCode.TwitterLoginFailed, error);
		Singleton<TwitterService>.Instance.OnLoginFailed(Prime31.P31Error.errorFromJson(error), connectFailAction);
	}
	
	/// <summary>
	/// Ons the session opened.
	/// </summary>
	/// <param name="user">Object.</param>
	private void OnSessionOpened(TwitterUser user, System.Action connectAction)
	{
		// This must be set before notifying the service: OnLoginSucceeded loads the profile and
		// friends, and those requests are skipped unless IsConnected is already true.
		IsConnected = true;
		Log.Info("Twitter", "Logged in as " + user.screen_name);
		Singleton<TwitterService>.Instance.OnLoginSucceeded(user.id_str, user.screen_name, connectAction);
	}

	/// <summary>
	/// Logout.
	/// </summary>
	public void Logout()
	{
		// The service is not notified, so no state change is fired.
		IsConnected = false;
	}
	/// <summary>
	/// Shows the tweet composer.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void ShowTweetComposer(string message, System.Action<object> success = null, System.Action<string> failed = null)
	{
#pragma warning disable
		Singleton<PopupService>.Instance.ShowTwitterPopup(message, success, failed);
#pragma warning restore
	}

	/// <summary>
	/// Posts the request to Twitter.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="parameters">The parameters.</param>
	/// <param name="success">Call if response was successful.</param>
	/// <param name="failed">Call if response failed.</param>
	public void PostRequest(string path, Dictionary<string,string> parameters, System.Action<object> success = null, System.Action<string> failed = null)
	{
		// Only the number of parameters is logged, not their values.
		Log.Info ("Twitter", "Post request to " + path + " with parameters: " + (parameters != null ? parameters.Count : 0));

		//All Twitter queries will be returns with .json
		if(!path.EndsWith (".json")) path += ".json";
		
		string query = url + path;

		Log.Info("Twitter", query);

		//This is about the same procedure we're going to do on the other platforms
		#pragma warning disable
		if(EditorTwitter.DebugRequestWillFail)
		{
			if(failed != null)
				failed("DebugRequestWillFail");
		}
		else
		{
			// Success always receives null, and TwitterService.Loaded treats a null result as a
			// failure ("Object is null").
			if(success != null)
				success(null);
		}
		#pragma warning restore

	}
	
	/// <summary>
	/// Gets the request.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="parameters">Parameters.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void GetRequest(string path, Dictionary<string,string> parameters, System.Action<object> success = null, System.Action<string> failed = null)
	{
		Log.Info ("Twitter", "Get request to " + path + " with parameters: " + (parameters != null ? parameters.Count : 0));
		
		//All Twitter queries will be returns with .json
		if(!path.EndsWith (".json")) path += ".json";
		
		string query = url + path;

		Log.Info("Twitter", query);
		
		//This is about the same procedure we're going to do on the other platforms
#pragma warning disable
		if(EditorTwitter.DebugRequestWillFail)
		{
			if(failed != null)
				failed("DebugRequestWillFail");
		}
		else
		{
			if(success != null)
				success(null);
		}
#pragma warning restore
	}
		
}
