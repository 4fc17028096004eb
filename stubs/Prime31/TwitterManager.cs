// Stand-in for the Prime31 Twitter Android plugin's event manager.
using System;

/// <summary>
/// Events fire at once from TwitterAndroid; the plugin fires them from native callbacks.
/// </summary>
public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	internal static void FireLoginSucceeded(string screenName)
	{
		if (loginSucceededEvent != null) loginSucceededEvent(screenName);
	}

	internal static void FireLoginFailed(string error)
	{
		if (loginFailedEvent != null) loginFailedEvent(error);
	}

	internal static void FireRequestFinished(object response)
	{
		if (requestDidFinishEvent != null) requestDidFinishEvent(response);
	}

	internal static void FireRequestFailed(string error)
	{
		if (requestDidFailEvent != null) requestDidFailEvent(error);
	}
}
