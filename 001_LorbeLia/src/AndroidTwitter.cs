using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Implements the Android Twitter API.
/// </summary>
public class AndroidTwitter : ITwitter
{
	/// <summary>
	/// Only one login and one request can be pending at a time: a new call overwrites these slots,
	/// so an earlier caller's callbacks are never invoked.
	/// </summary>
	private System.Action connectAction;
	private System.Action connectFailAction;
	private System.Action<object> requestSuccess;
	private System.Action<string> requestFailed;

	/// <summary>
	/// Gets a value indicating whether this instance is connected.
	/// </summary>
	/// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
	public bool IsConnected
	{
		get
		{
			// Reads the plugin's state on every call rather than caching it, so a logout is seen
			// at once.
			return TwitterAndroid.isLoggedIn();
		}
	}
	/// <summary>
	/// Gets a value indicating whether this instance is available.
	/// </summary>
	/// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
	public bool IsAvailable
	{
		get
		{
			//I think we'll always be available
			return true;
		}
	}

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void Initialize()
	{
		// Removing each handler before adding it keeps one subscription per event even if
		// Initialize runs more than once; otherwise every callback would fire once per call.
		TwitterManager.loginSucceededEvent -= OnLoginSucceeded;
		TwitterManager.loginSucceededEvent += OnLoginSucceeded;

		TwitterManager.loginFailedEvent -= OnLoginFailed;
		TwitterManager.loginFailedEvent += OnLoginFailed;
		
		TwitterManager.requestDidFinishEvent -= OnRequestDidFinish;
		TwitterManager.requestDidFinishEvent += OnRequestDidFinish;
		
		TwitterManager.requestDidFailEvent -= OnRequestDidFail;
		TwitterManager.requestDidFailEvent += OnRequestDidFail;
		
		TwitterAndroid.init ("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET", "twitterplugin");
	}

	/// <summary>
	/// Onlogins the failed.
	/// </summary>
	/// <param name="error">Error message.</param>
	private void OnLoginFailed(string error)
	{
		Singleton<TwitterService>.Instance.OnLoginFailed(Prime31.P31Error.errorFromJson(error), connectFailAction);
		// Both slots are cleared after the service is notified, so a later login event cannot
		// rerun callbacks from this attempt.
		connectAction = null;
		connectFailAction = null;
	}

	/// <summary>
	/// Onlogins the succeeded.
	/// </summary>
	/// <param name="screenName">Screen name.</param>
	private void OnLoginSucceeded(string screenName)
	{
		//There is currently no user id option from the plugin
		Singleton<TwitterService>.Instance.OnLoginSucceeded(null, screenName, connectAction);
		connectAction = null;
		connectFailAction = null;
	}
	/// <summary>
	/// Ons the request did finish.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnRequestDidFinish(object obj)
	{
		System.Action<object> success = requestSuccess;

		// Clearing runs before the callback, so a request started from inside success keeps its own
		// callbacks.
		requestSuccess = null;
		requestFailed = null;

		if(success != null)
			success(obj);
	}
	/// <summary>
	/// Ons the request did fail.
	/// </summary>
	/// <param name="error">Error.</param>
	private void OnRequestDidFail(string error)
	{
		System.Action<string> failed = requestFailed;

		requestSuccess = null;
		requestFailed = null;

		if(failed != null)
			failed(error);
	}

	/// <summary>
	/// Login the specified success and failed.
	/// </summary>
	public void Login(System.Action onConnected = null, System.Action onConnectFail = null)
	{
		connectAction = onConnected;
		connectFailAction = onConnectFail;
		// The result arrives later through the login events, not from this call.
		TwitterAndroid.showLoginDialog(false);
	}
	/// <summary>
	/// Logout. This does not return a result so there's no need for it to be async
	/// </summary>
	public void Logout()
	{
		// Raises no event and invokes no callbacks; IsConnected picks up the change from the
		// plugin.
		TwitterAndroid.logout();
	}
	/// <summary>
	/// Shows the tweet composer.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void ShowTweetComposer(string message, System.Action<object> success = null, System.Action<string> failed = null)
	{
		// Uses the game's own popup rather than a plugin composer.
		Singleton<PopupService>.Instance.ShowTwitterPopup(message, success, failed);
	}
	/// <summary>
	/// Issues a post request.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="parameters">Parameters.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void PostRequest(string path, Dictionary<string,string> parameters, System.Action<object> success = null, System.Action<string> failed = null)
	{
		Request("post", path, parameters, success, failed);
	}
	/// <summary>
	/// Issues a get request.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="parameters">Parameters.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	public void GetRequest(string path, Dictionary<string,string> parameters, System.Action<object> success = null, System.Action<string> failed = null)
	{
		Request("get", path, parameters, success, failed);
	}

	/// <summary>
	/// Issues a request.
	/// </summary>
	/// <remarks>
	/// Method and path are self explanatory (get/post), but path should leave off the .json portion. Example: "/statuses/update"
	/// </remarks>
	/// <param name="method">Method.</param>
	/// <param name="path">Path.</param>
	/// <param name="parameters">Parameters.</param>
	/// <param name="success">Success.</param>
	/// <param name="failed">Failed.</param>
	private void Request(string method, string path, Dictionary<string,string> parameters, System.Action<object> success = null, System.Action<string> failed = null)
	{
		// Overwrites the callbacks of any request still in flight.
		requestSuccess = success;
		requestFailed = failed;

		//The android version expects path to end with .json
		if(!path.EndsWith (".json")) path += ".json";

		// A path like "1.1/users/show" is sent as "1.1/users/show.json"; a path already ending in
		// ".json" is sent unchanged.
		TwitterAndroid.performRequest(method, path, parameters);
		
	}
}
